using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Main page: the work orders stored on the device, and the commands that register, process
    /// and export them.
    /// </summary>
    public class UserPageViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        NavigationService navigationService;
        MainViewModel mainViewModel;
        ObservableCollection<OrdenTrabajoView> _ordenTrabajos;
        string _datoInicialPar;
        #endregion
        #region Properties
        public ObservableCollection<OrdenTrabajoView> OrdenTrabajos
        {
            get => _ordenTrabajos;
            set => SetValue(ref _ordenTrabajos, value);
        }
        public string DatoInicialPar
        {
            get => _datoInicialPar;
            set => SetValue(ref _datoInicialPar, value);
        }
        /// <summary>
        /// Ruta del ultimo archivo exportado.
        /// </summary>
        public string FilePath { get; set; }
        #endregion
        #region Constructores
        public UserPageViewModel()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
        }
        #endregion
        #region Commands
        public ICommand ProcesarOTCommand => new RelayCommand(ProcesarOT);
        async void ProcesarOT()
        {
        }
        public ICommand LeerQrCommand => new RelayCommand(LeerQr);
        async void LeerQr()
        {
        }
        public ICommand RegManualCommand => new RelayCommand(RegManual);
        async void RegManual()
        {
        }
        public ICommand ExportarXlsCommand => new RelayCommand(ExportarXls);
        async void ExportarXls()
        {
        }
        public ICommand ExportarXlsDev => new RelayCommand(ExportarXlsDevelop);
        async void ExportarXlsDevelop()
        {
        }
        #endregion
        #region Methods
        /// <summary>
        /// Al mostrarse la pagina se cargan la sesion y las ordenes de trabajo.
        /// </summary>
        public void OnAppearing()
        {
            LoadDatoInicial();
        }

        /// <summary>
        /// Cabecera: nombres de la Regional y del usuario de la sesion.
        /// </summary>
        void LoadDatoInicial()
        {
            Response res = dataAccess.GetDatoInicial();
            if (!res.IsSuccess) return;
            DatoInicial dato = (DatoInicial)res.Result;
            Response resReg = dataAccess.GetRegional(dato.IdRegional);
            Response resPer = dataAccess.GetPersonal(dato.IdPersonal);
            DatoInicialPar = "Regional: " + (resReg.IsSuccess ? ((Regional)resReg.Result).Nombre : "") + " - Usuario: " + (resPer.IsSuccess ? ((Personal)resPer.Result).Nombre : "");
        }
        #endregion
    }
}
