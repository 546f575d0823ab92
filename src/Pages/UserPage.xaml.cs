using CylaNo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserPage : ContentPage
    {
        private MainViewModel mainViewModel;

        public UserPage()
        {
            this.InitializeComponent();
            mainViewModel = MainViewModel.GetInstance();
            // Subscribed once per page instance, in the constructor. Only messages sent by a
            // UserPageViewModel reach these handlers.
            RegisterMesssages();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Al estar activa la pantalla de usuario, cargamos los datos en el listado
            mainViewModel.UserPage?.OnAppearing();
        }

        private void RegisterMesssages()
        {
            // Registro de mensaje para exportar
            MessagingCenter.Subscribe<UserPageViewModel>(this, "DataExportedSuccessfully", (m) =>
            {
                /*** Exportar con éxito ***/
                if (m != null)
                    DisplayAlert(App.TitleApp, $"Datos exportados con éxito. Puede acceder en la ruta:{ m.FilePath }", "Aceptar");
            });

            MessagingCenter.Subscribe<UserPageViewModel>(this, "NoDataToExport", (m) =>
            {
                /*** Mensaje de que no hay datos para exportar ***/
                if(m != null)
                    DisplayAlert(App.TitleApp, "Error: No fué posible exportar los datos.", "Aceptar");
            });
        }

        /*** Recibe el evento click del boton Ayuda***/
        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {

            Pages.Help.TrabajosPendientesHelp OTHelp = new Pages.Help.TrabajosPendientesHelp();
            // Lets the user close the help by tapping outside it.
            OTHelp.CloseWhenBackgroundIsClicked = true;
            // The toolbar item also binds AyudaCommand, so one tap runs that command as well as
            // opening this popup.
            await PopupNavigation.PushAsync(OTHelp);

        }
    }
}
