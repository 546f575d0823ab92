using CylaNo.ViewModels;
using Xamarin.Forms;

namespace CylaNo.Pages.Gestor
{
    public partial class RegionalesListaPage : ContentPage
    {
        private MainViewModel mainViewModel;

        public RegionalesListaPage()
        {
            InitializeComponent();
            mainViewModel = MainViewModel.GetInstance();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the list on every appearance; does nothing while RegionalesLista is still
            // null.
            mainViewModel.RegionalesLista?.OnAppearing();
        }
    }
}
