/*
 * Drives the component checklist for one span inspection: it fills a work-order picker and a
 * chain-type picker, then labels every component PENDIENTE or REVISADO from the chain sheet
 * records stored for the selected work order and span. The choices live in static App fields
 * (idxSelectOrdenTrabajo, idxSelectTipoCadena, globalOrdenTrabajo, globalTipoCadena), which the
 * two picker setters write and which ObtenerDatos and the save helpers read. ObtenerDatos is the
 * single refresh path; it runs at construction, in OnAppearing, after either picker changes and
 * after the bulk review. RevisarTodos walks component, general sheet, parameter and subparameter
 * and upserts a "NO" record at each level before reloading.
 */
using Acr.UserDialogs;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// View model behind the components screen; it keeps a static reference to the most recently
    /// constructed instance, and its state also lives in App-wide static fields that other screens
    /// can read.
    /// </summary>
    public class ComponentesViewModel : BaseViewModel
    {
        #region Atributos
        /// <summary>
        /// Created by each constructor; every query and upsert in this class goes through it.
        /// </summary>
        DataAccess dataAccess;
        private bool _isRunning;
        private bool _isEnabled;
        private bool _isVisibleOrdenTrabajoPicker;
        private bool _isVisibleOrdenTrabajoLabel;
        /// <summary>
        /// Label text used only when exactly one work order exists and the picker is hidden.
        /// </summary>
        private string _onlyOrdenTrabajo;
        private MainViewModel mainViewModel;
        private Vano _objVano;
        /// <summary>
        /// Rebuilt as a new collection on every ObtenerDatos call, each item carrying its computed
        /// Estado.
        /// </summary>
        private ObservableCollection<Componente> _listaComponentes;
        private ObservableCollection<TipoCadena> _listaTipoCadena;
        /// <summary>
        /// Holds an IdTipoCadena value, not a list index; the setter of SelectedTipoCadenaPicker
        /// looks it up by id.
        /// </summary>
        private int _selectedTipoCadenaPicker;
        private int _selectedIndexTipoCadena;
        private ObservableCollection<OrdenTrabajoPicker> _listaOrdenTrabajo;
        /// <summary>
        /// Holds an IdOrdenTrabajoInterno value; 0 means no work order chosen, which the chain-type
        /// setter checks.
        /// </summary>
        private int _selectedOrdenTrabajoPicker;
        private int _selectedIndexOrdenTrabajo;
        #endregion

        #region singleton
        /// <summary>
        /// Shared slot overwritten by every constructor, so GetInstance hands back whichever view
        /// model was built last.
        /// </summary>
        static ComponentesViewModel instance;

        /// <summary>
        /// Lazily builds a parameterless instance when none exists yet; that instance has no
        /// ObjVano, so its ObtenerDatos would end in the catch branch.
        /// </summary>
        public static ComponentesViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new ComponentesViewModel();
            }
            return instance;
        }
        #endregion

        #region Constructores
        public ComponentesViewModel()
        {
            this.dataAccess = new DataAccess();
            // Registering here as well as in GetInstance means a view model created directly with
            // new still becomes the shared instance.
            instance = this;
            this.IsEnabled = true;
            this.mainViewModel = MainViewModel.GetInstance();
        }

        /// <summary>
        /// Builds the screen for one span; saved=true restores the previous picker positions from
        /// the App globals, while false leaves both pickers unselected (-1).
        /// </summary>
        public ComponentesViewModel(Vano _vano, bool saved = false)
        {
            this.dataAccess = new DataAccess();
            instance = this;
            this.IsEnabled = true;
            this.mainViewModel = MainViewModel.GetInstance();

            // Set first because the chain-type filter and ObtenerDatos below both read
            // ObjVano.IdVano and ObjVano.NroCadenas.
            this.ObjVano = _vano;

            //Lista Orden Trabajo 
            ListaOrdenTrabajo = new ObservableCollection<OrdenTrabajoPicker>();
            // With a single work order the picker stays empty and hidden, and the order is chosen
            // for the user by writing the App globals directly.
            if (App.globalListOrdenTrabajo.Count == 1)
            {
                // Example: Linea "L1", TipoInspeccion "T", NumOrdenTrabajo 42 gives "Lin:L1 - T -
                // #OT:42".
                this.OnlyOrdenTrabajo = $"Lin:{App.globalListOrdenTrabajo[0].Linea} - {App.globalListOrdenTrabajo[0].TipoInspeccion} - #OT:{App.globalListOrdenTrabajo[0].NumOrdenTrabajo}";
                App.globalOrdenTrabajo = App.globalListOrdenTrabajo[0];
                // Keeps the remembered id in step with the auto-chosen order so later queries and
                // the restore loop use it.
                App.idxSelectOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajoInterno;

                IsVisibleOrdenTrabajoPicker = false;
                IsVisibleOrdenTrabajoLabel = true;
            }
            else
            {
                // Several work orders: each becomes a picker entry holding only its internal id
                // and display text.
                foreach (OrdenTrabajoView item in App.globalListOrdenTrabajo)
                {
                    ListaOrdenTrabajo.Add(new OrdenTrabajoPicker
                    {
                        IdOrdenTrabajoInterno = item.IdOrdenTrabajoInterno,
                        DetalleOrdenTrabajo = item.DetalleOrdenTrabajo
                    });
                }

                //Mostrar desde Ficha Tecnica - App Anterior
                IsVisibleOrdenTrabajoPicker = true;
                IsVisibleOrdenTrabajoLabel = false;
                // If the remembered work order is not found, indexOrdenTrabajo stays 0, so a saved
                // restore falls back to the first entry.
                int indexOrdenTrabajo = 0;
                // Maps the remembered id App.idxSelectOrdenTrabajo back to a list position, since
                // the picker binds by index.
                for (int i = 0; i < ListaOrdenTrabajo.Count; i++)
                {
                    if (ListaOrdenTrabajo[i].IdOrdenTrabajoInterno == App.idxSelectOrdenTrabajo)
                    {
                        indexOrdenTrabajo = (i);
                        break;
                    }
                }
                // Setting the index updates only this property; the App globals change only when
                // SelectedOrdenTrabajoPicker is assigned.
                if (saved) SelectedIndexOrdenTrabajo = indexOrdenTrabajo;
                else SelectedIndexOrdenTrabajo = -1;
            }

            //Lista Tipo Cadena 
            var response = this.dataAccess.GetTipoCadenas();
            // Result is cast without checking IsSuccess, then kept only for chain types whose
            // NroCadenas equals the span's, e.g. a span with NroCadenas 2 lists only two-chain
            // types.
            List<TipoCadena> listTipoCadena = ((List<TipoCadena>)response.Result)
                .Where(z => z.NroCadenas == this.ObjVano.NroCadenas).ToList();
            ListaTipoCadena = new ObservableCollection<TipoCadena>();
            foreach (TipoCadena item in listTipoCadena)
            {
                ListaTipoCadena.Add(item);
            }

            //Mostrar desde Ficha Tecnica - App Anterior
            int indexTipoCadena = 0;
            // Same restore as for the work order, keyed on App.idxSelectTipoCadena; an id not in
            // the filtered list leaves position 0.
            for (int i = 0; i < ListaTipoCadena.Count; i++)
            {
                if (ListaTipoCadena[i].IdTipoCadena == App.idxSelectTipoCadena)
                {
                    indexTipoCadena = (i);
                    break;
                }
            }
            if (saved) SelectedIndexTipoCadena = indexTipoCadena;
            else SelectedIndexTipoCadena = -1;

            // First load of component statuses; it reads App.idxSelectOrdenTrabajo, so it must
            // come after the work-order globals are set above.
            ObtenerDatos();
        }

        /// <summary>
        /// Called by the page when it appears so the statuses are recomputed from the stored
        /// records on each call.
        /// </summary>
        public void OnAppearing()
        {
            ObtenerDatos();
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Every property below raises OnPropertyChanged only when the value really changes, so
        /// assigning the same value triggers no binding update and no side effects.
        /// </summary>
        public Vano ObjVano
        {
            get => this._objVano;
            set
            {
                if (this._objVano != value)
                {
                    this._objVano = value;
                    OnPropertyChanged(nameof(ObjVano));
                }
            }
        }

        /// <summary>
        /// Collections compare by reference, so the new collection that ObtenerDatos assigns always
        /// raises a change.
        /// </summary>
        public ObservableCollection<Componente> ListaComponentes
        {
            get => this._listaComponentes;
            set
            {
                if (this._listaComponentes != value)
                {
                    this._listaComponentes = value;
                    OnPropertyChanged(nameof(ListaComponentes));
                }
            }
        }

        public ObservableCollection<TipoCadena> ListaTipoCadena
        {
            get => this._listaTipoCadena;
            set
            {
                if (this._listaTipoCadena != value)
                {
                    this._listaTipoCadena = value;
                    OnPropertyChanged(nameof(ListaTipoCadena));
                }
            }
        }

        public ObservableCollection<OrdenTrabajoPicker> ListaOrdenTrabajo
        {
            get => this._listaOrdenTrabajo;
            set
            {
                if (this._listaOrdenTrabajo != value)
                {
                    this._listaOrdenTrabajo = value;
                    OnPropertyChanged(nameof(ListaOrdenTrabajo));
                }
            }
        }

        public bool IsRunning
        {
            get => this._isRunning;
            set
            {
                if (this._isRunning != value)
                {
                    this._isRunning = value;
                    OnPropertyChanged(nameof(IsRunning));
                }
            }
        }

        public bool IsEnabled
        {
            get => this._isEnabled;
            set
            {
                if (this._isEnabled != value)
                {
                    this._isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        public bool IsVisibleOrdenTrabajoPicker
        {
            get => this._isVisibleOrdenTrabajoPicker;
            set
            {
                if (this._isVisibleOrdenTrabajoPicker != value)
                {
                    this._isVisibleOrdenTrabajoPicker = value;
                    OnPropertyChanged(nameof(IsVisibleOrdenTrabajoPicker));
                }
            }
        }

        public bool IsVisibleOrdenTrabajoLabel
        {
            get => this._isVisibleOrdenTrabajoLabel;
            set
            {
                if (this._isVisibleOrdenTrabajoLabel != value)
                {
                    this._isVisibleOrdenTrabajoLabel = value;
                    OnPropertyChanged(nameof(IsVisibleOrdenTrabajoLabel));
                }
            }
        }

        public string OnlyOrdenTrabajo
        {
            get => _onlyOrdenTrabajo;
            set
            {
                if (_onlyOrdenTrabajo != value)
                {
                    _onlyOrdenTrabajo = value;
                    OnPropertyChanged(nameof(OnlyOrdenTrabajo));
                }
            }
        }

        /// <summary>
        /// Picker position for the work-order list; writing it does not touch the App globals.
        /// </summary>
        public int SelectedIndexOrdenTrabajo
        {
            get => this._selectedIndexOrdenTrabajo;
            set
            {
                if (_selectedIndexOrdenTrabajo != value)
                {
                    _selectedIndexOrdenTrabajo = value;
                    OnPropertyChanged(nameof(SelectedIndexOrdenTrabajo));
                }
            }
        }

        public int SelectedIndexTipoCadena
        {
            get => this._selectedIndexTipoCadena;
            set
            {
                if (_selectedIndexTipoCadena != value)
                {
                    _selectedIndexTipoCadena = value;
                    OnPropertyChanged(nameof(SelectedIndexTipoCadena));
                }
            }
        }

        /// <summary>
        /// Receives a chain type id; on change it stores it globally, resolves the TipoCadena
        /// object and reloads when a work order is known.
        /// </summary>
        public int SelectedTipoCadenaPicker
        {
            get => this._selectedTipoCadenaPicker;
            set
            {
                if (this._selectedTipoCadenaPicker != value)
                {
                    this._selectedTipoCadenaPicker = value;
                    OnPropertyChanged(nameof(SelectedTipoCadenaPicker));
                    App.idxSelectTipoCadena = this._selectedTipoCadenaPicker;
                    // FirstOrDefault yields null when the id is not in the filtered list, so
                    // App.globalTipoCadena can become null.
                    App.globalTipoCadena = this.ListaTipoCadena.Where(a => a.IdTipoCadena == this.SelectedTipoCadenaPicker).FirstOrDefault();

                    //seleccionar de forma automática la orden de trabajo si solo existe 1
                    if (App.globalListOrdenTrabajo.Count == 1)
                    {
                        // If this changes the stored id, that setter already calls ObtenerDatos,
                        // and the next line calls it again, so data may load twice.
                        this.SelectedOrdenTrabajoPicker = App.globalOrdenTrabajo.IdOrdenTrabajoInterno;
                        this.ObtenerDatos();
                    }
                    else
                    {
                        // 0 is the unset work-order id, so the user is told to choose an order
                        // first and no reload happens.
                        if (this.SelectedOrdenTrabajoPicker == 0)
                        {
                            CylaNo.Helpers.Process.ToastShow("Debe seleccionar una Orden de Trabajo", 5000, 2);
                        }
                        else
                        {
                            this.ObtenerDatos();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Receives a work order id; every change is written to App.idxSelectOrdenTrabajo and
        /// triggers a reload.
        /// </summary>
        public int SelectedOrdenTrabajoPicker
        {
            get => this._selectedOrdenTrabajoPicker;
            set
            {
                if (this._selectedOrdenTrabajoPicker != value)
                {
                    this._selectedOrdenTrabajoPicker = value;
                    OnPropertyChanged(nameof(SelectedOrdenTrabajoPicker));
                    App.idxSelectOrdenTrabajo = this._selectedOrdenTrabajoPicker;

                    // Only positive ids are resolved, so 0 or a negative value keeps the previous
                    // App.globalOrdenTrabajo while idxSelectOrdenTrabajo still takes the new
                    // value.
                    if (this.SelectedOrdenTrabajoPicker > 0)
                    {
                        App.globalOrdenTrabajo = App.globalListOrdenTrabajo.Where(a => a.IdOrdenTrabajoInterno == this.SelectedOrdenTrabajoPicker).FirstOrDefault();
                    }
                    this.ObtenerDatos();
                }
            }
        }
        #endregion

        #region Funciones
        /// <summary>
        /// Rebuilds ListaComponentes and sets each Estado from the stored chain records of the
        /// current work order and span. Data calls run synchronously, so without an error the list
        /// is complete when the call returns, but callers cannot await it or catch its exceptions.
        /// ObjVano must be non-null; otherwise the exception is caught and shown as an error.
        /// </summary>
        public async void ObtenerDatos()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);

                //Ficha Tecnica Validar
                var ListaFicha = new List<FichaTecnicaCadena>();
                // Queries by work order and span only (mode 9); a failed lookup leaves ListaFicha
                // empty, which marks every component PENDIENTE.
                var ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdVano = ObjVano.IdVano
                }, 9);
                if (ficha.IsSuccess)
                {
                    ListaFicha = (List<FichaTecnicaCadena>)ficha.Result;
                }

                // Replaced before the component query, so if GetComponentes fails the screen shows
                // an empty list.
                this.ListaComponentes = new ObservableCollection<Componente>();
                var res = this.dataAccess.GetComponentes();
                if (res.IsSuccess)
                {
                    var listComponenteBD = ((List<Componente>)res.Result);
                    if (ListaFicha.Count == 0)
                    {
                        foreach (var item in listComponenteBD)
                        {
                            item.Estado = "PENDIENTE";
                            this.ListaComponentes.Add(item);
                        }
                    }
                    else
                    {
                        foreach (var item in listComponenteBD)
                        {
                            // Only the first stored record per component decides its status; any
                            // further records for the same component are ignored.
                            var fichaComponente = ListaFicha.Where(a => a.IdComponente == item.IdComponente).FirstOrDefault();
                            if (fichaComponente != null)
                            {
                                // Status rules: no record gives PENDIENTE, ConDefecto "NO" gives
                                // REVISADO, and any other ConDefecto gives PENDIENTE only when
                                // parameter, subparameter and chain type are all 0, otherwise
                                // REVISADO.
                                if (fichaComponente.ConDefecto == "NO") item.Estado = "REVISADO";
                                else
                                {
                                    //Verificar que todos tenga parametros o subparametros pendiente
                                    if (fichaComponente.IdParametroCadena > 0 && fichaComponente.IdSubParametroCadena > 0 && fichaComponente.IdComponente > 0 && fichaComponente.IdTipoCadena > 0)
                                    {
                                        // Example: ConDefecto "SI", parameter 3, subparameter 0,
                                        // chain type 2 fails this test and the all-zero test, so
                                        // it falls to the last branch and is still REVISADO.
                                        item.Estado = "REVISADO";
                                    }
                                    else if (fichaComponente.IdParametroCadena == 0 && fichaComponente.IdSubParametroCadena == 0 && fichaComponente.IdTipoCadena == 0)
                                    {
                                        item.Estado = "PENDIENTE";
                                    }
                                    else item.Estado = "REVISADO"; //Sin observacion (ConDefecto = SI) tenga Parametros y SubParametros
                                }
                            }
                            else item.Estado = "PENDIENTE";

                            this.ListaComponentes.Add(item);
                        }
                    }
                }
                else
                {
                    // The loading overlay is hidden only after this message is dismissed, since
                    // the await comes before HideLoading.
                    await Helpers.Process.ShowMessage(App.TitleApp, res.Message);
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                // Hidden before the error dialog so the overlay does not cover it.
                UserDialogs.Instance.HideLoading();
                await Helpers.Process.ShowErrorMessage(e, 500);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// The expression body creates a new RelayCommand on every read of the property.
        /// </summary>
        public ICommand TrabajosPendientesCommand => new RelayCommand(TrabajosPendientes);

        /// <summary>
        /// Leaves the screen: gives MainViewModel a fresh UserPageViewModel and replaces the
        /// application's root page with MasterPage.
        /// </summary>
        private async void TrabajosPendientes()
        {
            this.mainViewModel.UserPage = new UserPageViewModel();
            Application.Current.MainPage = new MasterPage();
        }

        public ICommand RevisarTodosCommand => new RelayCommand(RevisarTodos);

        /// <summary>
        /// Marks every listed component as reviewed without defect ("NO"): a record per component,
        /// then one per general sheet, parameter and subparameter. The whole walk runs only after the
        /// inspector confirms. It needs a selected work order (id &gt; 0), a non-empty work order
        /// list, and a current work order and span in the App globals.
        /// </summary>
        private async void RevisarTodos()
        {
            // 0 is the unset work-order id, so nothing is written until an order has been chosen.
            if (App.idxSelectOrdenTrabajo > 0)
            {
                // The save helpers dereference App.globalOrdenTrabajo and App.globalVano, so these
                // checks run before any record is written.
                if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0
                    && App.globalOrdenTrabajo != null && App.globalVano != null)
                {
                    bool answer = await CylaNo.Helpers.Process.ShowMessageQuestion(App.TitleApp, $"¿Esta seguro de marcar todos los componentes como Revisado o sin observaciones?");
                    if (answer)
                    {
                        var ListaFicha = new List<FichaTecnicaCadena>();
                        var ListaFichaTecGral = new List<FichaTecnicaGeneral>();
                        var ListaParametros = new List<ParametroCadena>();
                        var ListaSubParametros = new List<SubParametroCadena>();
                        var ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                        {
                            IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                            IdTipoCadena = 0,
                            IdVano = ObjVano.IdVano
                        }, 5);
                        if (ficha.IsSuccess)
                        {
                            ListaFicha = (List<FichaTecnicaCadena>)ficha.Result;
                        }

                        // Works on the list as last loaded by ObtenerDatos; an empty list writes
                        // nothing but still reloads.
                        if (this.ListaComponentes.Count > 0)
                        {
                            foreach (Componente itemComp in this.ListaComponentes)
                            {
                                // The component's own record makes it REVISADO, with or without
                                // parameters and subparameters.
                                GuardarFichaTecnicaCadena_Componente("NO", itemComp.IdComponente);
                                //Ficha Tecnica General
                                var fichaComp = dataAccess.GetFichasTecnicasGeneralByComponente(itemComp.IdComponente);
                                if (fichaComp.IsSuccess)
                                {
                                    // A failed lookup at any level skips that branch without a
                                    // message, so that component keeps only its component-level
                                    // record.
                                    ListaFichaTecGral = (List<FichaTecnicaGeneral>)fichaComp.Result;

                                    foreach (FichaTecnicaGeneral itemFichaTec in ListaFichaTecGral)
                                    {
                                        //Parametros
                                        var paramParam = dataAccess.GetParametroCadenasFichaGral(itemFichaTec.IdFichaTecnicaGeneral);
                                        if (paramParam.IsSuccess)
                                        {
                                            ListaParametros = (List<ParametroCadena>)paramParam.Result;

                                            foreach (ParametroCadena itemParam in ListaParametros)
                                            {
                                                //SubParametros
                                                var paramSubParam = dataAccess.GetSubParametroCadenasByParametro_List(itemParam.IdParametroCadena);
                                                if (paramSubParam.IsSuccess)
                                                {
                                                    ListaSubParametros = (List<SubParametroCadena>)paramSubParam.Result;

                                                    // A parameter with no subparameters gets no record
                                                    // of its own. Example: 2 components, each with 1
                                                    // sheet of 3 parameters holding 2 subparameters
                                                    // each, write 2 component records and 2×1×3×2 = 12
                                                    // subparameter records.
                                                    foreach (SubParametroCadena itemSubParam in ListaSubParametros)
                                                    {
                                                        // Chain and structure type are fixed at 0 here, so
                                                        // these records are keyed apart from the component
                                                        // record, which uses the selected chain type.
                                                        FichaTecnicaCadena paramInsert = new FichaTecnicaCadena
                                                        {
                                                            IdOrdenTrabajoInterno = App.globalOrdenTrabajo.IdOrdenTrabajoInterno,
                                                            IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                                                            IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                                                            IdVano = ObjVano.IdVano,
                                                            IdComponente = itemComp.IdComponente,
                                                            IdTipoCadena = 0,
                                                            IdTipoEstructura = 0,
                                                            IdFichaTecnicaGeneral = itemFichaTec.IdFichaTecnicaGeneral,
                                                            IdParametroCadena = itemParam.IdParametroCadena,
                                                            IdSubParametroCadena = itemSubParam.IdSubParametroCadena,
                                                        };
                                                        GuardarFichaTecnicaCadena_SubParCadena(paramInsert);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Reload so the new "NO" records show as REVISADO.
                        ObtenerDatos();
                    }
                }
                else await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
            }
            else await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Debe Seleccionar una Orden de Trabajo");
        }

        #region Metodos
        /// <summary>
        /// Upsert keyed on work order, span, chain type, structure type, component, parameter and
        /// subparameter. An existing match keeps its captured values (Numerico, Observaciones,
        /// Lista, Archivo, Texto), while ConDefecto is set to "NO" and the timestamp is renewed.
        /// </summary>
        private void GuardarFichaTecnicaCadena_SubParCadena(FichaTecnicaCadena fichaTecnicaCadena)
        {
            try
            {
                int idFichaTecnicaCadena = 0;
                // Mode 102 matches on all seven key fields, so at most the one record for this
                // exact sheet position is updated.
                var ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = fichaTecnicaCadena.IdOrdenTrabajoInterno,
                    IdVano = fichaTecnicaCadena.IdVano,
                    IdTipoCadena = fichaTecnicaCadena.IdTipoCadena,
                    IdTipoEstructura = fichaTecnicaCadena.IdTipoEstructura,
                    IdComponente = fichaTecnicaCadena.IdComponente,
                    IdParametroCadena = fichaTecnicaCadena.IdParametroCadena,
                    IdSubParametroCadena = fichaTecnicaCadena.IdSubParametroCadena,
                }, 102);
                if (ficha.IsSuccess)
                {
                    idFichaTecnicaCadena = ((FichaTecnicaCadena)ficha.Result).IdFichaTecnicaCadena;

                    // Every conditional below returns the stored value itself, since a zero or
                    // empty value maps to the same value, so the captured data carries over
                    // unchanged.
                    FichaTecnicaCadena fichaExiste = (FichaTecnicaCadena)ficha.Result;
                    dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena, new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = fichaExiste.IdOrdenTrabajoInterno,
                        IdOrdenTrabajo = fichaExiste.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = fichaExiste.IdOrdenTrabajoDetalle,
                        IdVano = fichaExiste.IdVano,
                        IdComponente = fichaExiste.IdComponente,
                        IdTipoCadena = fichaExiste.IdTipoCadena,
                        IdTipoEstructura = fichaExiste.IdTipoEstructura,
                        IdParametroCadena = fichaTecnicaCadena.IdParametroCadena,
                        IdFichaTecnicaGeneral = fichaExiste.IdFichaTecnicaGeneral != 0 ? fichaExiste.IdFichaTecnicaGeneral : 0,
                        IdSubParametroCadena = fichaTecnicaCadena.IdSubParametroCadena,
                        Numerico = fichaExiste.Numerico != "" ? fichaExiste.Numerico : "",
                        Observaciones = fichaExiste.Observaciones != "" ? fichaExiste.Observaciones : "",
                        Lista = fichaExiste.Lista != "" ? fichaExiste.Lista : "",
                        Archivo = fichaExiste.Archivo != "" ? fichaExiste.Archivo : "",
                        Texto = fichaExiste.Texto != "" ? fichaExiste.Texto : "",
                        ConDefecto = "NO",
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    });
                }
                else
                {
                    // New records get only keys, ConDefecto and timestamp; the captured value
                    // fields are left unset, and the date and time are stored as culture-formatted
                    // strings.
                    dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm
                    {
                        IdFichaTecnicaCadena = 0,
                        IdOrdenTrabajoInterno = fichaTecnicaCadena.IdOrdenTrabajoInterno,
                        IdOrdenTrabajo = fichaTecnicaCadena.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = fichaTecnicaCadena.IdOrdenTrabajoDetalle,
                        IdVano = fichaTecnicaCadena.IdVano,
                        IdComponente = fichaTecnicaCadena.IdComponente,
                        IdTipoCadena = fichaTecnicaCadena.IdTipoCadena,
                        IdParametroCadena = fichaTecnicaCadena.IdParametroCadena,
                        IdSubParametroCadena = fichaTecnicaCadena.IdSubParametroCadena,
                        ConDefecto = "NO",
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString(),
                        IdFichaTecnicaGeneral = fichaTecnicaCadena.IdFichaTecnicaGeneral,
                        IdTipoEstructura = fichaTecnicaCadena.IdTipoEstructura
                    }, 4);
                }
            }
            catch (Exception ex)
            {
                // Wrapping keeps only the message, so callers lose the original exception type and
                // stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Upsert for a component-level record keyed on work order, span and component, all
        /// taken from the App globals. It requires App.globalOrdenTrabajo and App.globalVano to be
        /// non-null. On update the existing structure type, sheet, parameter, subparameter and
        /// captured values are kept, and only ConDefecto and the timestamp change.
        /// </summary>
        private void GuardarFichaTecnicaCadena_Componente(string conDefecto, int idComponente)
        {
            try
            {
                int idFichaTecnicaCadena = 0;
                // Lookup mode 2 matches on work order, span, selected chain type and component,
                // all but the component taken from App globals rather than from this view model.
                var ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdVano = App.globalVano.IdVano,
                    IdTipoCadena = App.idxSelectTipoCadena,
                    IdComponente = idComponente
                }, 2);
                if (ficha.IsSuccess)
                {
                    idFichaTecnicaCadena = ((FichaTecnicaCadena)ficha.Result).IdFichaTecnicaCadena;

                    FichaTecnicaCadena fichaExiste = (FichaTecnicaCadena)ficha.Result;
                    // Keys are rewritten from the current globals, while structure type, sheet,
                    // parameter, subparameter and captured values pass through unchanged.
                    dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena, new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = idComponente,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdTipoEstructura = fichaExiste.IdTipoEstructura != 0 ? fichaExiste.IdTipoEstructura : 0,
                        IdFichaTecnicaGeneral = fichaExiste.IdFichaTecnicaGeneral != 0 ? fichaExiste.IdFichaTecnicaGeneral : 0,
                        IdParametroCadena = fichaExiste.IdParametroCadena != 0 ? fichaExiste.IdParametroCadena : 0,
                        IdSubParametroCadena = fichaExiste.IdSubParametroCadena != 0 ? fichaExiste.IdSubParametroCadena : 0,
                        Numerico = fichaExiste.Numerico != "" ? fichaExiste.Numerico : "",
                        Observaciones = fichaExiste.Observaciones != "" ? fichaExiste.Observaciones : "",
                        Lista = fichaExiste.Lista != "" ? fichaExiste.Lista : "",
                        Archivo = fichaExiste.Archivo != "" ? fichaExiste.Archivo : "",
                        Texto = fichaExiste.Texto != "" ? fichaExiste.Texto : "",
                        ConDefecto = conDefecto,
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    });
                }
                else
                {
                    // A fresh component record carries no sheet, parameter or subparameter id,
                    // which matches the all-zero case that ObtenerDatos treats as PENDIENTE unless
                    // ConDefecto is "NO".
                    dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm
                    {
                        IdFichaTecnicaCadena = 0,
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = idComponente,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        ConDefecto = conDefecto,
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    }, 2);
                }
            }
            catch (Exception ex)
            {
                // Same rethrow as the subparameter helper: only the message reaches the caller.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
