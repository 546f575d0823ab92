/*
 * Code-behind for a Xamarin.Forms page that relays each appearance to the shared view model's
 * UsuariosLista.
 */
using CylaNo.ViewModels;
using Xamarin.Forms;

namespace CylaNo.Pages.Gestor
{
    public partial class UsuariosListaPage : ContentPage
    {
        private MainViewModel mainViewModel;

        public UsuariosListaPage()
        {
            InitializeComponent();
            mainViewModel = MainViewModel.GetInstance();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Skipped silently while UsuariosLista is null.
            mainViewModel.UsuariosLista?.OnAppearing();
        }
    }
}
