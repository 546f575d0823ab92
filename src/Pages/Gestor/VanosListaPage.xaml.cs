/*
 * Page that, each time it appears, passes the appearing event on to the VanosLista view model held
 * by the shared MainViewModel instance.
 */
using CylaNo.ViewModels;
using CylaNo.ViewModels.Gestor;
using Realms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VanosListaPage : ContentPage
    {
        MainViewModel mainViewModel;
        public VanosListaPage()
        {
            InitializeComponent();
            mainViewModel = MainViewModel.GetInstance();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Nothing runs while VanosLista is still null.
            mainViewModel.VanosLista?.OnAppearing();
        }
    }
}
