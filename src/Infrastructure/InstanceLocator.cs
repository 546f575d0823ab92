using CylaNo.ViewModels;

namespace CylaNo.Infrastructure
{
    /// <summary>
    /// Resource "Locator" of App.xaml: every page binds its view models through Main.
    /// </summary>
    public class InstanceLocator
    {
        public MainViewModel Main => MainViewModel.GetInstance();
    }
}
