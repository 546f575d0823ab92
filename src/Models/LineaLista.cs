/*
 * Represents one row of a line list and carries its own edit and delete commands. Editar hands the
 * row to a new LineasListaRegViewModel on the main view model and then navigates to its page.
 * Eliminar asks for confirmation, removes the line and its vanos, and reloads the list. Both act
 * only when IdLinea is above zero and report any exception through
 * Helpers.Process.ShowErrorMessage.
 */
namespace CylaNo.Models
{
    using System;
    using System.Windows.Input;
    using CylaNo.Data;
    using CylaNo.Pages;
    using CylaNo.Services;
    using CylaNo.ViewModels;
    using CylaNo.ViewModels.Gestor;
    using GalaSoft.MvvmLight.Command;
    using Xamarin.Forms;

    public class LineaLista
    {
        /// <summary>
        /// Each row builds its own NavigationService and DataAccess in the constructor, while
        /// mainViewModel is whatever MainViewModel.GetInstance() returns.
        /// </summary>
        NavigationService navigationService;
        MainViewModel mainViewModel;
        DataAccess dataAccess;

        public int IdLinea { get; set; }
        public string Nombre { get; set; }
        public string Matricula { get; set; }
        public int IdRegional { get; set; }
        public string RegionalResponsable { get; set; }
        public string Sigla { get; set; }

        public LineaLista()
        {
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
            this.dataAccess = new DataAccess();
        }

        /// <summary>
        /// Each read of this property returns a new RelayCommand bound to Editar.
        /// </summary>
        public ICommand EditarCommand
        {
            get
            {
                return new RelayCommand(Editar);
            }
        }

        async void Editar()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Cargando Datos...", Acr.UserDialogs.MaskType.Black);

                // A zero IdLinea, the int default, counts as no row selected and only shows a
                // message.
                if (this.IdLinea > 0)
                {
                    // The edit view model is stored on the main view model before navigation is
                    // awaited, so it is already set when LineasListaRegPage is opened.
                    this.mainViewModel.LineasListaReg = new LineasListaRegViewModel(this);
                    await navigationService.Navigate("LineasListaRegPage");
                }
                else
                {
                    await Helpers.Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de las Lineas.");
                }

                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // The loading mask is hidden here too, because an exception skips the HideLoading
                // call in the try block.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Helpers.Process.ShowErrorMessage(ex);
            }
        }

        public ICommand EliminarCommand
        {
            get
            {
                return new RelayCommand(Eliminar);
            }
        }

        async void Eliminar()
        {
            try
            {
                if (this.IdLinea > 0)
                {
                    // Unlike Editar, no loading mask is shown, and nothing is deleted unless the
                    // user answers yes.
                    var eliminar = await Helpers.Process.ShowMessageQuestion(App.TitleApp, "Confirme el registro de eliminar la Linea seleccionada. Aclaración: También se eliminarán los registros de vanos asociados a la linea. ¿Esta seguro de continuar?");
                    if (eliminar)
                    {
                        // Se elimina la linea
                        this.dataAccess.DeleteLinea(this.IdLinea);

                        // Se eliminan los vanos de la linea eliminada
                        this.dataAccess.DeleteVanoByLinea(this.IdLinea);

                        // Se Recarga la página
                        LineasListaViewModel lineasListaViewModel = LineasListaViewModel.GetInstance();
                        // The list view model from GetInstance is reloaded after both deletes, so
                        // the removed line no longer appears.
                        lineasListaViewModel.LoadLineas();
                    }
                }
                else
                {
                    await Helpers.Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de la Linea.");
                }
            }
            catch (Exception ex)
            {
                await Helpers.Process.ShowErrorMessage(ex);
            }
        }
    }
}
