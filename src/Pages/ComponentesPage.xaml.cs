/*
 * Code-behind for a page that, each time it appears, passes the appearing event on to the view
 * model's Componentes object.
 */
using CylaNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComponentesPage : ContentPage
    {
        MainViewModel mainViewModel;
        public ComponentesPage()
        {
            this.InitializeComponent();
            mainViewModel = MainViewModel.GetInstance();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // If Componentes is null, the null-conditional call skips it.
            mainViewModel.Componentes?.OnAppearing();
        }

    }
}
