using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Interfaces;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;
using MiniExcelLibs;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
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
            try
            {
                UserDialogs.Instance.ShowLoading("Exportando Datos...", MaskType.Black);
                var response = dataAccess.GetFichasTecnicasCadena();
                if (!response.IsSuccess)
                {
                    UserDialogs.Instance.HideLoading();
                    MessagingCenter.Send(this, "NoDataToExport");
                    return;
                }
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != PermissionStatus.Granted)
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);

                // Un id sin dato guardado (0 o borrado) se exporta con el nombre vacio
                string Nombre<T>(Response r, Func<T, string> campo) => r.IsSuccess ? campo((T)r.Result) : "";
                var filas = ((List<FichaTecnicaCadena>)response.Result).Select(f => new
                {
                    OrdenTrabajo = Nombre<OrdenTrabajo>(dataAccess.GetOrdenTrabajo(f.IdOrdenTrabajoInterno), o => o.NumOrdenTrabajo),
                    Linea = Nombre<OrdenTrabajo>(dataAccess.GetOrdenTrabajo(f.IdOrdenTrabajoInterno), o => Nombre<Linea>(dataAccess.GetLinea(o.IdLinea), l => l.Nombre)),
                    Vano = Nombre<Vano>(dataAccess.GetVano(f.IdVano), v => v.Matricula),
                    Componente = Nombre<Componente>(dataAccess.GetComponente(f.IdComponente), c => c.Descripcion),
                    FichaTecnica = Nombre<FichaTecnicaGeneral>(dataAccess.GetFichaTecnicaGeneral(f.IdFichaTecnicaGeneral), g => g.NombreFichaTecnica),
                    Parametro = Nombre<ParametroCadena>(dataAccess.GetParametroCadena(f.IdParametroCadena), p => p.Descripcion),
                    SubParametro = Nombre<SubParametroCadena>(dataAccess.GetSubParametroCadena(f.IdSubParametroCadena), p => p.Descripcion),
                    TipoCadena = Nombre<TipoCadena>(dataAccess.GetTipoCadena(f.IdTipoCadena), t => t.Descripcion),
                    TipoEstructura = Nombre<TipoEstructura>(dataAccess.GetTipoEstructura(f.IdTipoEstructura), t => t.Descripcion),
                    f.ConDefecto, f.Numerico, f.Lista, f.Texto, f.Archivo, f.Observaciones, f.FechaRegistro, f.HoraRegistro
                }).ToList();

                FilePath = DependencyService.Get<IExportFilesToLocation>().GetFolderFichaTecnica() + $"FichaTecnica_{DateTime.Now:dd_MM_yyyy_HH_mm_ss}.xlsx";
                MiniExcel.SaveAs(FilePath, filas, overwriteFile: true);
                UserDialogs.Instance.HideLoading();
                MessagingCenter.Send(this, "DataExportedSuccessfully");
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ExportarXlsDev => new RelayCommand(ExportarXlsDevelop);
        async void ExportarXlsDevelop()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Exportando Datos...", MaskType.Black);
                var response = dataAccess.GetFichasTecnicasCadena();
                if (!response.IsSuccess)
                {
                    UserDialogs.Instance.HideLoading();
                    MessagingCenter.Send(this, "NoDataToExport");
                    return;
                }
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != PermissionStatus.Granted)
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);

                // Registros tal como estan guardados, con sus ids
                FilePath = DependencyService.Get<IExportFilesToLocation>().GetFolderFichaTecnica() + $"FichaTecnicaDev_{DateTime.Now:dd_MM_yyyy_HH_mm_ss}.xlsx";
                MiniExcel.SaveAs(FilePath, response.Result, overwriteFile: true);
                UserDialogs.Instance.HideLoading();
                MessagingCenter.Send(this, "DataExportedSuccessfully");
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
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
