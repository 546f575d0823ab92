/*
 * Maps a page or action name to one navigation step for the app's menu. Navigate first closes the
 * flyout menu. It then either pushes a new page on App.Navigator, often after placing a fresh view
 * model on the shared MainViewModel singleton, or runs an action: emptying work orders, resetting
 * the database, closing the session or ending the process. Destructive actions ask for
 * confirmation through Process.ShowMessageQuestion. When they finish, they replace
 * Application.Current.MainPage, which discards the earlier navigation stack. DataAccess performs
 * the deletes and reloads synchronously, without await.
 */
using CylaNo.Helpers;
using CylaNo.Models;
using Acr.UserDialogs;
using CylaNo.Pages;
using CylaNo.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CylaNo.Pages.Gestor;
using CylaNo.Pages.Gestor.Opciones;
using CylaNo.Data;
using CylaNo.ViewModels.Gestor;
using CylaNo.ViewModels.Gestor.Opciones;

namespace CylaNo.Services
{
    /// <summary>
    /// Holds the MainViewModel singleton and one DataAccess for the lifetime of the service;
    /// Navigate is the method that uses them.
    /// </summary>
    public class NavigationService
    {
        private MainViewModel mainViewModel;
        private DataAccess dataAccess;
        bool showPage;
        Response resGet;
        string strAux = "";

        public NavigationService()
        {
            // GetInstance returns the shared MainViewModel, so a view model assigned below
            // replaces the one held there for every other reader of that instance.
            mainViewModel = MainViewModel.GetInstance();
            dataAccess = new DataAccess();
            showPage = false;
            resGet = new Response();
        }

        /// <summary>
        /// Handles one name per call. A name that matches no case does nothing beyond closing the
        /// menu. Since the method returns no result, the caller only learns of a failure through
        /// the exception raised in the catch block.
        /// </summary>
        public async Task Navigate(string pageName)
        {
            // Closes the flyout pane first, so it is hidden both for pushed pages and for the
            // confirmation dialogs below.
            App.Master.IsPresented = false;
            try
            {
                switch (pageName)
                {
                    case "RegionalesListaPage":
                        // List pages get a new view model before the push, so each visit starts
                        // from freshly built state rather than what the last visit left behind.
                        // The view model is assigned before the page is constructed.
                        mainViewModel.RegionalesLista = new RegionalesListaViewModel();
                        await App.Navigator.PushAsync(new RegionalesListaPage(), true);
                        break;
                    case "RegionalesListaRegPage":
                        // Registration pages are pushed without setting a view model here, so
                        // whatever MainViewModel already holds stays in place.
                        await App.Navigator.PushAsync(new RegionalesListaRegPage(), true);
                        break;
                    case "UsuariosListaPage":
                        mainViewModel.UsuariosLista = new UsuariosListaViewModel();
                        await App.Navigator.PushAsync(new UsuariosListaPage(), true);
                        break;
                    case "UsuariosListaRegPage":
                        await App.Navigator.PushAsync(new UsuariosListaRegPage(), true);
                        break;
                    case "ComponentesListaPage":
                        mainViewModel.ComponentesLista = new ComponentesListaViewModel();
                        await App.Navigator.PushAsync(new ComponentesListaPage(), true);
                        break;
                    case "ComponentesListaRegPage":
                        await App.Navigator.PushAsync(new ComponentesListaRegPage(), true);
                        break;
                    case "LineasListaPage":
                        mainViewModel.LineasLista = new LineasListaViewModel();
                        await App.Navigator.PushAsync(new LineasListaPage(), true);
                        break;
                    case "LineasListaRegPage":
                        await App.Navigator.PushAsync(new LineasListaRegPage(), true);
                        break;
                    case "VanosListaPage":
                        mainViewModel.VanosLista = new VanosListaViewModel();
                        await App.Navigator.PushAsync(new VanosListaPage(), true);
                        break;
                    case "VanosListaRegPage":
                        await App.Navigator.PushAsync(new VanosListaRegPage(), true);
                        break;
                    case "ParametrosListaPage":
                        mainViewModel.ParametrosLista = new ParametrosListaViewModel();
                        await App.Navigator.PushAsync(new ParametrosListaPage(), true);
                        break;
                    case "ParametrosListaRegPage":
                        await App.Navigator.PushAsync(new ParametrosListaRegPage(), true);
                        break;
                    case "SubParametrosListaPage":
                        mainViewModel.SubParametrosLista = new SubParametrosListaViewModel();
                        await App.Navigator.PushAsync(new SubParametrosListaPage(), true);
                        break;
                    case "SubParametrosListaRegPage":
                        await App.Navigator.PushAsync(new SubParametrosListaRegPage(), true);
                        break;
                    // These pages are likewise pushed without this method assigning any view
                    // model.
                    case "UbicarLineaPage":
                        await App.Navigator.PushAsync(new UbicarLineaPage(), true);
                        break;
                    case "ComponentesPage":
                        await App.Navigator.PushAsync(new ComponentesPage(), true);
                        break;
                    case "FichaTecnicaGeneralPage":
                        await App.Navigator.PushAsync(new FichaTecnicaGeneralPage(), true);
                        break;
                    case "RegManualOTPage":
                        await App.Navigator.PushAsync(new RegManualOTPage(), true);
                        break;
                    case "ComponentesObsPage":
                        // Like the list pages, the observations page and the admin login page each
                        // receive a fresh view model before they are pushed.
                        mainViewModel.ComponentesObs = new ComponentesObsViewModel();
                        await App.Navigator.PushAsync(new ComponentesObsPage(), true);
                        break;                    
                    case "LoginAdminPage":
                        mainViewModel.LoginAdmin = new LoginAdminViewModel();
                        await App.Navigator.PushAsync(new LoginAdminPage(), true);
                        break;
                    // The cadena, numeric, list, file and text pages are plain pushes with no view
                    // model set here.
                    case "ParametroCadenaPage":
                        await App.Navigator.PushAsync(new ParametroCadenaPage(), true);
                        break;
                    case "SubParametroCadenaPage":
                        await App.Navigator.PushAsync(new SubParametroCadenaPage(), true);
                        break;
                    case "NumericoPage":
                        await App.Navigator.PushAsync(new NumericoPage(), true);
                        break;
                    case "ListaPage":
                        await App.Navigator.PushAsync(new ListaPage(), true);
                        break;
                    case "ArchivoPage":
                        await App.Navigator.PushAsync(new ArchivoPage(), true);
                        break;
                    case "TextoPage":
                        await App.Navigator.PushAsync(new TextoPage(), true);
                        break;
                    case "ResetOT":
                        // Emptying work orders needs two confirmations. Declining either one
                        // leaves the data and the current page untouched.
                        var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta seguro de vaciar todas las órdenes de trabajo?");

                        if (answer)
                        {
                            var answer2 = await Process.ShowMessageQuestion(App.TitleApp, "Confirme Nuevamente el proceso para vaciar todas las órdenes de trabajo ¿Esta Seguro de continuar?");
                            if (answer2)
                            {
                                UserDialogs.Instance.ShowLoading("Procesando...", MaskType.Black);
                                // Both deletes run even if the first fails, and they run
                                // synchronously while the loading mask is shown.
                                var resetOT = dataAccess.DeleteOrdenTrabajos();
                                var resetFicha = dataAccess.DeleteFichaTecnicaCadenas();

                                // The success message needs both deletes to succeed; otherwise
                                // the message of the delete that failed is shown.
                                if (resetOT.IsSuccess && resetFicha.IsSuccess) await Process.ShowMessage(App.TitleApp, "Se vació todos los registros de Órdenes de Trabajos");
                                else await Process.ShowMessage(App.TitleApp, resetOT.IsSuccess ? resetFicha.Message : resetOT.Message);
                                // The mask is hidden only after the user dismisses the result
                                // message, because ShowMessage is awaited first.
                                UserDialogs.Instance.HideLoading();
                                // A fresh UserPageViewModel is set before MasterPage is built.
                                // Replacing MainPage drops the whole navigation stack, whether or
                                // not the deletes succeeded.
                                mainViewModel.UserPage = new UserPageViewModel();
                                Application.Current.MainPage = new MasterPage();
                            }
                        }
                        break;
                    case "ResetDB":
                        // A database reset asks for confirmation only once, unlike ResetOT.
                        var answer3 = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta seguro de resetear toda la Base de Datos, y cargar con datos iniciales?");
                        if (answer3)
                        {
                            UserDialogs.Instance.ShowLoading("Procesando...", MaskType.Black);
                            // Deletes everything, the stored session included, and then loads
                            // the starting data; a failed delete loads nothing and its message
                            // reaches the user instead of the reload's.
                            Response resDel = dataAccess.DeleteAllDataBase();
                            dataAccess.DeleteDatoInicial();
                            Response resIni = resDel.IsSuccess ? dataAccess.InitialDataBase() : resDel;
                            // The message is shown while the loading mask is still up. The app
                            // returns to Inicio only after the user dismisses it.
                            await Process.ShowMessage(App.TitleApp, resIni.Message);
                            // Inicio becomes the root page with a new view model, so the user
                            // starts again from the first screen whatever the outcome of the
                            // reset.
                            mainViewModel.Inicio = new InicioViewModel();
                            Application.Current.MainPage = new Inicio();
                            UserDialogs.Instance.HideLoading();
                        }
                        break;                    
                    case "CloseSession":
                        var answer4 = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta seguro de Cambiar de Usuario y Regional?");
                        if (answer4)
                        {
                            // Unlike ResetDB, only DeleteDatoInicial runs here before the app
                            // returns to Inicio with a fresh view model. No loading mask or result
                            // message is shown.
                            dataAccess.DeleteDatoInicial();
                            mainViewModel.Inicio = new InicioViewModel();
                            Application.Current.MainPage = new Inicio();
                        }
                        break;
                    case "Salir":
                        var answer5 = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta seguro en Salir de la Aplicación Voltaria Redes?");

                        if (answer5)
                        {
                            // Ends the process at once instead of popping pages, so nothing after
                            // this call in the method runs.
                            System.Diagnostics.Process.GetCurrentProcess().Kill();
                        }
                        break;
                }
            }
            catch (Exception err)
            {
                // Any exception raised by a case reaches the caller as a new Exception carrying
                // the same message.
                throw new Exception(err.Message);
            }          

        }

       
    }
}
