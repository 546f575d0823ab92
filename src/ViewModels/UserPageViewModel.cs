/*
 * Shows the work orders stored on the device, each with a derived state and a count of observed
 * components. It offers commands to add an order from a QR code, register one manually, continue
 * with the checked orders, and export the recorded fichas. OnAppearing reloads the header and the
 * orders every time the page is shown. Each navigation command first puts a fresh view model into
 * the matching slot of the shared MainViewModel. Both exports go through Exportar, which reads
 * every FichaTecnicaCadena and hands the list to a delegate that shapes the rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Interfaces;
using CylaNo.Models;
using CylaNo.Services;
using CylaNo.ViewModels.Gestor.Opciones;
using GalaSoft.MvvmLight.Command;
using MiniExcelLibs;
using Newtonsoft.Json;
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
        /// <summary>
        /// This is the shared instance whose slots receive the view models of the pages opened from
        /// here.
        /// </summary>
        MainViewModel mainViewModel;
        ObservableCollection<OrdenTrabajoView> _ordenTrabajos;
        string _datoInicialPar;
        #endregion
        #region Properties
        /// <summary>
        /// LoadOrdenTrabajos replaces this collection as a whole on every load.
        /// </summary>
        public ObservableCollection<OrdenTrabajoView> OrdenTrabajos
        {
            get => _ordenTrabajos;
            set => SetValue(ref _ordenTrabajos, value);
        }
        /// <summary>
        /// LoadDatoInicial fills this text. It keeps its previous value when no session is stored.
        /// </summary>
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
        /// <summary>
        /// Nothing is loaded here; the data arrives through OnAppearing.
        /// </summary>
        public UserPageViewModel()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each read of these properties builds a new RelayCommand.
        /// </summary>
        public ICommand ProcesarOTCommand => new RelayCommand(ProcesarOT);
        async void ProcesarOT()
        {
            // Only the orders whose Check flag is set are passed on.
            var seleccion = OrdenTrabajos.Where(o => o.Check).ToList();
            if (seleccion.Count == 0)
            {
                await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de las OTs.");
                return;
            }
            // This must be set before UbicarLineaViewModel is constructed, because its constructor
            // immediately reads these orders to load the vanos.
            App.globalListOrdenTrabajo = seleccion;
            mainViewModel.UbicarLinea = new UbicarLineaViewModel();
            await navigationService.Navigate("UbicarLineaPage");
        }
        public ICommand LeerQrCommand => new RelayCommand(LeerQr);
        async void LeerQr()
        {
            try
            {
                // The platform's scanner comes from DependencyService. A null result means the
                // scan was cancelled.
                var texto = await DependencyService.Get<IQrScanningService>().ScanAsync();
                // Lectura cancelada
                if (texto == null) return;

                // El QR contiene una OT en JSON con los campos de OrdenTrabajo.
                OrdenTrabajoRealm orden = null;
                // MissingMemberHandling.Error makes any JSON property that OrdenTrabajoRealm lacks
                // throw, and text that is not JSON throws too. The catch swallows these errors and
                // leaves orden null, so both cases end in the "no Orden de Trabajo" message below,
                // as does JSON with an empty NumOrdenTrabajo.
                try { orden = JsonConvert.DeserializeObject<OrdenTrabajoRealm>(texto, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Error }); }
                catch (JsonException) { }
                if (string.IsNullOrEmpty(orden?.NumOrdenTrabajo))
                {
                    await Process.ShowMessage(App.TitleApp, "El codigo QR no contiene una Orden de Trabajo.", 100);
                    return;
                }

                // The insert's message is shown whether it succeeded or not, and the list is then
                // reloaded.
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
                // A new instance is created each time, so the form opens without earlier input.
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
            // Un id sin dato guardado (0 o borrado) se exporta con el nombre vacio
            string Nombre<T>(Response r, Func<T, string> campo) => r.IsSuccess ? campo((T)r.Result) : "";
            // Each record becomes an anonymous row whose property names become the column headings
            // in MiniExcel. Its ids are replaced by names through the local Nombre helper, and any
            // id with no stored record gives "". For example, a ficha whose IdVano has no Vano
            // gets an empty Vano column. If the order itself is missing, Linea is "" without
            // GetLinea ever being called.
            await Exportar("FichaTecnica", fichas => fichas.Select(f =>
            {
                // The order is looked up once and used for both the OrdenTrabajo and the Linea
                // columns.
                var ordenTrabajo = dataAccess.GetOrdenTrabajo(f.IdOrdenTrabajoInterno);
                return new
                {
                    OrdenTrabajo = Nombre<OrdenTrabajo>(ordenTrabajo, o => o.NumOrdenTrabajo),
                    Linea = Nombre<OrdenTrabajo>(ordenTrabajo, o => Nombre<Linea>(dataAccess.GetLinea(o.IdLinea), l => l.Nombre)),
                    Vano = Nombre<Vano>(dataAccess.GetVano(f.IdVano), v => v.Matricula),
                    Componente = Nombre<Componente>(dataAccess.GetComponente(f.IdComponente), c => c.Descripcion),
                    FichaTecnica = Nombre<FichaTecnicaGeneral>(dataAccess.GetFichaTecnicaGeneral(f.IdFichaTecnicaGeneral), g => g.NombreFichaTecnica),
                    Parametro = Nombre<ParametroCadena>(dataAccess.GetParametroCadena(f.IdParametroCadena), p => p.Descripcion),
                    SubParametro = Nombre<SubParametroCadena>(dataAccess.GetSubParametroCadena(f.IdSubParametroCadena), p => p.Descripcion),
                    TipoCadena = Nombre<TipoCadena>(dataAccess.GetTipoCadena(f.IdTipoCadena), t => t.Descripcion),
                    TipoEstructura = Nombre<TipoEstructura>(dataAccess.GetTipoEstructura(f.IdTipoEstructura), t => t.Descripcion),
                    f.ConDefecto, f.Numerico, f.Lista, f.Texto, f.Archivo, f.Observaciones, f.FechaRegistro, f.HoraRegistro
                };
            }).ToList());
        }
        /// <summary>
        /// This export writes the records unchanged, so the columns are the properties of
        /// FichaTecnicaCadena, ids included.
        /// </summary>
        public ICommand ExportarXlsDev => new RelayCommand(ExportarXlsDevelop);
        async void ExportarXlsDevelop()
        {
            // Registros tal como estan guardados, con sus ids
            await Exportar("FichaTecnicaDev", fichas => fichas);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Escribe las filas que filas arma con todos los registros en un libro nombre_fecha.xlsx de
        /// GetFolderFichaTecnica(); sin registros avisa "NoDataToExport" y no escribe nada.
        /// </summary>
        async Task Exportar(string nombre, Func<List<FichaTecnicaCadena>, object> filas)
        {
            try
            {
                // The loading mask goes up first, and each path out of this method hides it: the
                // no-data return, the success path and the catch.
                UserDialogs.Instance.ShowLoading("Exportando Datos...", MaskType.Black);
                var response = dataAccess.GetFichasTecnicasCadena();
                // A failed read of the records is handled as "no data". In that case only the
                // message is sent and no file is written.
                if (!response.IsSuccess)
                {
                    UserDialogs.Instance.HideLoading();
                    MessagingCenter.Send(this, "NoDataToExport");
                    return;
                }
                // Storage permission is requested only when its current status is not Granted.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != PermissionStatus.Granted)
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);

                // All name lookups for the rows run here, before the file path is built.
                var datos = filas((List<FichaTecnicaCadena>)response.Result);
                // The folder and the file name are joined by plain concatenation, so the folder
                // string must end with a separator. The name has the form
                // FichaTecnica_dd_MM_yyyy_HH_mm_ss.xlsx on a 24-hour clock. Two exports of the
                // same kind within one second get the same path, and overwriteFile replaces the
                // earlier file.
                FilePath = DependencyService.Get<IExportFilesToLocation>().GetFolderFichaTecnica() + $"{nombre}_{DateTime.Now:dd_MM_yyyy_HH_mm_ss}.xlsx";
                MiniExcel.SaveAs(FilePath, datos, overwriteFile: true);
                UserDialogs.Instance.HideLoading();
                MessagingCenter.Send(this, "DataExportedSuccessfully");
            }
            catch (Exception ex)
            {
                // The mask is hidden before the error is shown, so the error dialog is not left
                // under the loading mask.
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        /// <summary>
        /// Al mostrarse la pagina se cargan la sesion y las ordenes de trabajo.
        /// </summary>
        public void OnAppearing()
        {
            // The header and the orders are loaded independently, so a missing session does not
            // stop the orders from loading.
            LoadDatoInicial();
            LoadOrdenTrabajos();
        }

        /// <summary>
        /// Cabecera: nombres de la Regional y del usuario de la sesion.
        /// </summary>
        void LoadDatoInicial()
        {
            // Without a stored session the method returns early and the header text is left
            // unchanged.
            Response res = dataAccess.GetDatoInicial();
            if (!res.IsSuccess) return;
            DatoInicial dato = (DatoInicial)res.Result;
            Response resReg = dataAccess.GetRegional(dato.IdRegional);
            Response resPer = dataAccess.GetPersonal(dato.IdPersonal);
            // A regional or person that cannot be found gives an empty name, but the labels stay.
            // For example: "Regional:  - Usuario: Ana".
            DatoInicialPar = "Regional: " + (resReg.IsSuccess ? ((Regional)resReg.Result).Nombre : "") + " - Usuario: " + (resPer.IsSuccess ? ((Personal)resPer.Result).Nombre : "");
        }
        /// <summary>
        /// Estado: PENDIENTE sin registros, EN CURSO con alguno, REVISADO con todos los vanos de
        /// la linea registrados. Observados: componentes registrados con defecto.
        /// </summary>
        void LoadOrdenTrabajos()
        {
            // A new empty collection is set first, so a failed read shows an empty list instead of
            // the previous orders.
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
                // This counts the vanos of the order's line that have at least one ficha for this
                // order, found with search 9 by order and vano.
                int vanosRegistrados = 0;
                foreach (var vano in vanos.IsSuccess ? (List<Vano>)vanos.Result : new List<Vano>())
                {
                    var resFicha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = item.IdOrdenTrabajoInterno, IdVano = vano.IdVano }, 9);
                    // A vano with no fichas for this order is not counted and adds nothing to the
                    // fichas list.
                    if (!resFicha.IsSuccess) continue;
                    vanosRegistrados++;
                    fichas.AddRange((List<FichaTecnicaCadena>)resFicha.Result);
                }
                // Worked example for Estado with a line of 10 vanos: 0 registered gives PENDIENTE,
                // 4 gives EN CURSO and 10 gives REVISADO. If the vano read fails, the count stays
                // 0, so PENDIENTE is chosen before vanos.Result is cast. Observados counts
                // distinct pairs of vano and component with ConDefecto "SI" and a positive
                // component id. Three defective fichas on one component of one vano therefore
                // count as 1.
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
