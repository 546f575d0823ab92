/*
 * A row model for Vano records that carries its own edit and delete commands, so each listed item
 * acts on itself. The constructor creates a NavigationService and a DataAccess for each instance
 * and takes the shared MainViewModel through GetInstance. Editing builds a registration view model
 * from this row and then navigates to its page. Deleting asks the user to confirm, removes the
 * record by IdVano, and reloads the shared list view model.
 */
using System;
using CylaNo.Data;
using CylaNo.Models;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using CylaNo.ViewModels.Gestor;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Acr.UserDialogs;

namespace CylaNo.Models
{
    public class VanoLista
    {
        #region Services
        NavigationService navigationService;
        #endregion
        #region ViewModels
        MainViewModel mainViewModel;
        #endregion
        #region DataAccess
        private DataAccess dataAccess;
        #endregion
        #region Properties
        public int IdVano { get; set; }
        public string Matricula { get; set; }
        public int IdLinea { get; set; }
        public string Longitud { get; set; }
        public int Orden { get; set; }
        public string CoordenadasS { get; set; }
        public string CoordenadasW { get; set; }
        public string TipoTerna { get; set; }
        public string TipoEstructura { get; set; }
        public string ModeloEstructura { get; set; }
        public int NroCadenas { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Altitude { get; set; }
        //lista
        public string NombreLinea { get; set; }
        public string MatriculaLinea { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Every row builds its own service objects, so a list of n rows constructs n DataAccess
        /// instances.
        /// </summary>
        public VanoLista()
        {
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            dataAccess = new DataAccess();
        }
        #endregion
        #region Commands
        public ICommand EditarCommand
        {
            get
            {
                // Each read of the property returns a new RelayCommand bound to Editar.
                return new RelayCommand(Editar);
            }
        }
        private async void Editar()
        {
            // Editar is async void, so its caller cannot observe its exceptions; they are caught
            // here and shown to the user.
            try
            {
                // The loading overlay is hidden on both the normal path and the catch path, so a
                // failure does not leave it on screen.
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);
                // An IdVano of zero or below is treated as no record selected.
                if (this.IdVano > 0)
                {
                    // The view model is built from this row and stored on the shared MainViewModel
                    // before navigating to the page by name.
                    mainViewModel.VanosListaReg = new VanosListaRegViewModel(this);
                    await navigationService.Navigate("VanosListaRegPage");
                }
                else
                {
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de los Vanos.");
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // The error alert comes with a 500 ms vibration.
                await Process.ShowErrorMessage(ex,500);
            }
        }

        public ICommand EliminarCommand
        {
            get
            {
                return new RelayCommand(Eliminar);
            }
        }
        private async void Eliminar()
        {
            try
            {
                if (this.IdVano > 0)
                {
                    var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro de Vano seleccionado?");
                    // Nothing is deleted unless the user answers "SI".
                    if (answer)
                    {
                        this.dataAccess.DeleteVano(this.IdVano);
                        VanosListaViewModel vanosListaViewModel = VanosListaViewModel.GetInstance();
                        // After the delete, the singleton list view model is reloaded by calling
                        // LoadVanos with an empty string.
                        vanosListaViewModel.LoadVanos("");
                    }
                }
                else
                {
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Vanos.");
                }
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex,500);
            }
        }
        #endregion
    }
}
