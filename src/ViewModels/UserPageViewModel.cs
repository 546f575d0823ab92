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
            var seleccion = OrdenTrabajos?.Where(o => o.Check).ToList();
            if (seleccion == null || seleccion.Count == 0)
            {
                await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de las OTs.");
                return;
            }
            App.globalListOrdenTrabajo = seleccion;
            mainViewModel.UbicarLinea = new UbicarLineaViewModel();
            await navigationService.Navigate("UbicarLineaPage");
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
        }
        #endregion
    }
}
