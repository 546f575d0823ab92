using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    public class UserPageViewModel : BaseViewModel
    {
        public string FilePath { get; set; }
        public UserPageViewModel() { }
        public void OnAppearing() { }
    }
}
