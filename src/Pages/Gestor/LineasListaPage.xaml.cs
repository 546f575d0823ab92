/*
 * Page that, each time it appears, tells the shared main view model's LineasLista to refresh
 * through its own OnAppearing.
 */
using CylaNo.ViewModels;
using Xamarin.Forms;
using CylaNo.ViewModels.Gestor;

namespace CylaNo.Pages.Gestor
{
    public partial class LineasListaPage : ContentPage
    {
        MainViewModel mainViewModel;
        public LineasListaPage()
        {
            InitializeComponent();
            this.mainViewModel = MainViewModel.GetInstance();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Skipped silently while LineasLista is still null.
            mainViewModel.LineasLista?.OnAppearing();
        }
    }
}
