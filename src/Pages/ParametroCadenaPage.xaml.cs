/*
 * Xamarin.Forms page that, each time it is shown, passes the appearing event on to the
 * ParametroCadena object held by the shared main view model.
 */
using CylaNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParametroCadenaPage : ContentPage
    {
        MainViewModel mainViewModel;
        public ParametroCadenaPage()
        {
            InitializeComponent();
            mainViewModel = MainViewModel.GetInstance();
       
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Null-conditional call: nothing happens if ParametroCadena is null when the page
            // appears.
            mainViewModel.ParametroCadena?.OnAppearing();
        }
    }
}
