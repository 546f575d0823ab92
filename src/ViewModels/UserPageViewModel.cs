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
using CylaNo.ViewModels.Gestor.Opciones;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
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
            try
            {
                var texto = await DependencyService.Get<IQrScanningService>().ScanAsync();
                // Lectura cancelada
                if (texto == null) return;

                // El QR contiene una OT en JSON con los campos de OrdenTrabajo.
                OrdenTrabajoRealm orden = null;
                try { orden = JsonConvert.DeserializeObject<OrdenTrabajoRealm>(texto, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Error }); }
                catch (JsonException) { }
                if (string.IsNullOrEmpty(orden?.NumOrdenTrabajo))
                {
                    await Process.ShowMessage(App.TitleApp, "El codigo QR no contiene una Orden de Trabajo.", 100);
                    return;
                }

                var ins = dataAccess.InsertOrdenTrabajo(orden);
                await Process.ShowMessage(App.TitleApp, ins.Message);
                LoadOrdenTrabajos();
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex);
            }
        }
        public ICommand RegManualCommand => new RelayCommand(RegManual);
        async void RegManual()
        {
            try
            {
                mainViewModel.RegManualOT = new RegManualOTViewModel(); //Nuevo
                await navigationService.Navigate("RegManualOTPage");
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex);
            }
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
            LoadOrdenTrabajos();
        }
        /// <summary>
        /// Estado: PENDIENTE sin registros, EN CURSO con alguno, REVISADO con todos los vanos de
        /// la linea registrados. Observados: componentes registrados con defecto.
        /// </summary>
        void LoadOrdenTrabajos()
        {
            OrdenTrabajos = new ObservableCollection<OrdenTrabajoView>();
            // Sin ordenes GetOrdenTrabajos no tiene exito y la lista queda vacia.
            var res = dataAccess.GetOrdenTrabajos();
            if (!res.IsSuccess) return;
            foreach (var item in (List<OrdenTrabajo>)res.Result)
            {
                var linea = dataAccess.GetLinea(item.IdLinea);
                var tipo = dataAccess.GetTipoInspeccion(item.IdTipoInspeccion);
                var personal = dataAccess.GetPersonal(item.IdPersonal);
                var vanos = dataAccess.GetVanosLinea(item.IdLinea);
                var fichas = new List<FichaTecnicaCadena>();
                int vanosRegistrados = 0;
                foreach (var vano in vanos.IsSuccess ? (List<Vano>)vanos.Result : new List<Vano>())
                {
                    var resFicha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = item.IdOrdenTrabajoInterno, IdVano = vano.IdVano }, 9);
                    if (!resFicha.IsSuccess) continue;
                    vanosRegistrados++;
                    fichas.AddRange((List<FichaTecnicaCadena>)resFicha.Result);
                }
                OrdenTrabajos.Add(new OrdenTrabajoView
                {
                    IdOrdenTrabajoInterno = item.IdOrdenTrabajoInterno,
                    IdOrdenTrabajoDetalle = item.IdOrdenTrabajoDetalle,
                    IdOrdenTrabajo = item.IdOrdenTrabajo,
                    IdTipoInspeccion = item.IdTipoInspeccion,
                    IdLinea = item.IdLinea,
                    IdPersonal = item.IdPersonal,
                    FechaInicio = item.FechaInicio,
                    FechaFin = item.FechaFin,
                    NumOrdenTrabajo = item.NumOrdenTrabajo,
                    Linea = linea.IsSuccess ? ((Linea)linea.Result).Nombre : "",
                    LineaMatricula = linea.IsSuccess ? ((Linea)linea.Result).Matricula : "",
                    TipoInspeccion = tipo.IsSuccess ? ((TipoInspeccion)tipo.Result).Nombre : "",
                    NombrePersonal = personal.IsSuccess ? ((Personal)personal.Result).Nombre : "",
                    Estado = vanosRegistrados == 0 ? "PENDIENTE" : vanosRegistrados < ((List<Vano>)vanos.Result).Count ? "EN CURSO" : "REVISADO",
                    Observados = fichas.Where(f => f.ConDefecto == "SI" && f.IdComponente > 0).Select(f => new { f.IdVano, f.IdComponente }).Distinct().Count().ToString()
                });
            }
        }
        #endregion
    }
}
