/*
 * Xamarin.Forms page that, each time it appears, forwards the appearance to the sub-parameter list
 * view model held by the shared main view model.
 */
using CylaNo.ViewModels;
using CylaNo.ViewModels.Gestor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubParametrosListaPage : ContentPage
    {
        private MainViewModel mainViewModel;
        public SubParametrosListaPage()
        {
            InitializeComponent();
            // Only the main view model is kept here; SubParametrosLista is read on each
            // appearance, so it can be assigned after this page is built.
            mainViewModel = MainViewModel.GetInstance();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Skipped while SubParametrosLista is still null.
            mainViewModel.SubParametrosLista?.OnAppearing();
        }
    }
}
