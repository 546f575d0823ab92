/*
 * Drives the screen that lists the chain parameters of one general technical sheet and marks each
 * one REVISADO or PENDIENTE. The second constructor copies header data from App globals. For
 * component 2 (Cadena) or 4 (Estructura), it fills a type picker and waits for a choice; for any
 * other component it loads at once. Picking a type writes the chosen id into App globals and
 * reloads through ObtenerDatos, which builds its query filter from those same globals. OnAppearing
 * reloads when the page shows again, and IrComponente puts a new components view model on
 * MainViewModel before navigating.
 */
using Acr.UserDialogs;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CylaNo.ViewModels
{
    public class ParametroCadenaViewModel : BaseViewModel
    {
        #region Atributos - ParametroCadena

        private DataAccess dataAccess;
        private bool _isRunning;
        private bool _isEnabled;
        private string _txtCombo;
        private bool _isVisibleTxtCombo;
        private string _auxComponente;
        private NavigationService navigationService;
        private MainViewModel mainViewModel;
        private FichaTecnicaGeneralLista _objFichaTecnicaGeneral;
        private ObservableCollection<ParametroCadena> _listaParCadena;
        private ObservableCollection<TipoCadena> _listaTipoCadena;
        /// <summary>
        /// Holds the IdTipoCadena value of the picked type, not its position;
        /// SelectedIndexTipoCadena holds the position in ListaTipoCadena.
        /// </summary>
        private int _selectedTipoCadenaPicker;
        private int _selectedIndexTipoCadena;
        private bool _isVisibleComboTipoCadena;
        private ObservableCollection<TipoEstructura> _listaTipoEstructura;
        /// <summary>
        /// Holds the IdTipoEstructura value of the picked structure type;
        /// SelectedIndexTipoEstructura holds its position in ListaTipoEstructura.
        /// </summary>
        private int _selectedTipoEstructuraPicker;
        private int _selectedIndexTipoEstructura;
        private bool _isVisibleComboTipoEstructura;

        #endregion

        #region Atributos - FichaParametroCadena

        private string _matricula, _ordenTrabajoPar, _tipoCadenaPar;
        private string _componentePar;
        private int _idComponentePar;

        #endregion

        #region Constructores

        /// <summary>
        /// Leaves ObjFichaTecnicaGeneral and the header fields unset, so ObtenerDatos cannot
        /// succeed on this instance until ObjFichaTecnicaGeneral is assigned, because it reads its
        /// IdFichaTecnicaGeneral.
        /// </summary>
        public ParametroCadenaViewModel()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            IsEnabled = true;
            mainViewModel = MainViewModel.GetInstance();
        }

        /// <summary>
        /// saved tells whether a type was already picked: when true the picker is preselected from
        /// the id kept in App, when false it starts with no selection. Reads App.globalVano,
        /// App.globalOrdenTrabajo and App.globalComponente, which must already be set.
        /// </summary>
        public ParametroCadenaViewModel(FichaTecnicaGeneralLista _fichaTecGral, bool saved = false)
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            IsEnabled = true;
            mainViewModel = MainViewModel.GetInstance();
            ObjFichaTecnicaGeneral = _fichaTecGral;
            #region Datos de Ficha Parametro
            Matricula = App.globalVano.Matricula;
            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;
            ComponentePar = App.globalComponente.Descripcion;
            IdComponentePar = App.globalComponente.IdComponente;
            AuxComponente = App.globalComponente.Descripcion;
            #endregion

            #region TipoCadena y TipoEstructura
            // All three flags start hidden, so a component other than 2 or 4 shows no picker and
            // no label.
            IsVisibleComboTipoCadena = false;
            IsVisibleComboTipoEstructura = false;
            IsVisibleTxtCombo = false;
            if (IdComponentePar == 2) //Cadena
            {
                IsVisibleComboTipoCadena = true;
                IsVisibleComboTipoEstructura = false;
                TxtCombo = "Tipo de Cadena";
                IsVisibleTxtCombo = true;
                Response res = dataAccess.GetTipoCadenas();
                // Only chain types whose NroCadenas equals the span's count are offered; with a
                // span of 2 chains, a type with NroCadenas 3 is dropped.
                var listTipoCadena = ((List<TipoCadena>)res.Result).Where(z => z.NroCadenas == App.globalVano.NroCadenas).ToList();

                ListaTipoCadena = new ObservableCollection<TipoCadena>();

                foreach (TipoCadena item in listTipoCadena)
                {
                    ListaTipoCadena.Add(item);
                }

                // Finds the position of the type last stored in App.idxSelectTipoCadena; if none
                // matches, the index stays 0 and a saved view shows the first entry.
                int indexTipoCadena = 0;
                for (int i = 0; i < ListaTipoCadena.Count; i++)
                {
                    if (ListaTipoCadena[i].IdTipoCadena == App.idxSelectTipoCadena)
                    {
                        indexTipoCadena = i;
                        break;
                    }
                }
                // Neither branch loads the parameter list here: it is loaded when the picker value
                // changes or by OnAppearing. -1 leaves nothing preselected.
                if (saved)
                    SelectedIndexTipoCadena = indexTipoCadena;
                else
                    SelectedIndexTipoCadena = -1;
            }
            else if (IdComponentePar == 4)//Estructura
            {
                IsVisibleComboTipoCadena = false;
                IsVisibleComboTipoEstructura = true;
                TxtCombo = "Tipo de Estructura";
                IsVisibleTxtCombo = true;
                // Unlike the chain types, the structure types are offered without filtering.
                var listaTipoEstructuras = (List<TipoEstructura>)dataAccess.GetTipoEstructuras().Result;

                ListaTipoEstructura = new ObservableCollection<TipoEstructura>();
                foreach (TipoEstructura item in listaTipoEstructuras)
                {
                    ListaTipoEstructura.Add(item);
                }

                // Same lookup as for chain types: no match keeps index 0, the first entry.
                int indexTipoEstructura = 0;
                for (int i = 0; i < ListaTipoEstructura.Count; i++)
                {
                    if (ListaTipoEstructura[i].IdTipoEstructura == App.idxSelectTipoEstructura)
                    {
                        indexTipoEstructura = i;
                        break;
                    }
                }
                if (saved)
                    SelectedIndexTipoEstructura = indexTipoEstructura;
                else
                    SelectedIndexTipoEstructura = -1;
            }
            else
            {
                // Other components have no type to pick, so the list loads straight away.
                ObtenerDatos();
            }
            #endregion
        }
        #endregion
        #region Comandos - FichaParametro

        //IrComponente
        public ICommand IrComponenteCommand => new RelayCommand(IrComponente);
        /// <summary>
        /// The new ComponentesViewModel is stored on MainViewModel before navigating, so
        /// ComponentesPage finds it already built; a failure is rethrown as a new Exception
        /// carrying only the message.
        /// </summary>
        private async void IrComponente()
        {
            try
            {
                mainViewModel.Componentes = new ComponentesViewModel(App.globalVano, true);
                await navigationService.Navigate("ComponentesPage");
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        #endregion

        /// <summary>
        /// For components 2 and 4 a reload runs only when App.globalPasaPorCadenaEstructura is set,
        /// because their list depends on the picked type. Other components reload every time, so a
        /// list built in the constructor is fetched again.
        /// </summary>
        public void OnAppearing()
        {
            if ((IdComponentePar != 2 && IdComponentePar != 4) || App.globalPasaPorCadenaEstructura)
            {
                ObtenerDatos();
            }

        }

        #region Propiedades - FichaParametroCadena

        public string AuxComponente
        {
            get { return _auxComponente; }
            set
            {
                if (_auxComponente != value)
                {
                    _auxComponente = value;
                    OnPropertyChanged();
                }
            }
        }
        public FichaTecnicaGeneralLista ObjFichaTecnicaGeneral
        {
            get => _objFichaTecnicaGeneral;
            set
            {
                if (_objFichaTecnicaGeneral != value)
                {
                    _objFichaTecnicaGeneral = value;
                    OnPropertyChanged();
                }
            }
        }
        public ObservableCollection<ParametroCadena> ListaParCadena
        {
            get => _listaParCadena;
            set
            {
                if (_listaParCadena != value)
                {
                    _listaParCadena = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsVisibleComboTipoCadena
        {
            get => _isVisibleComboTipoCadena;
            set
            {
                if (_isVisibleComboTipoCadena != value)
                {
                    _isVisibleComboTipoCadena = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsVisibleComboTipoEstructura
        {
            get => _isVisibleComboTipoEstructura;
            set
            {
                if (_isVisibleComboTipoEstructura != value)
                {
                    _isVisibleComboTipoEstructura = value;
                    OnPropertyChanged();
                }
            }
        }

        public string TxtCombo
        {
            get { return _txtCombo; }
            set
            {
                if (_txtCombo != value)
                {
                    _txtCombo = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool IsVisibleTxtCombo
        {
            get => _isVisibleTxtCombo;
            set
            {
                if (_isVisibleTxtCombo != value)
                {
                    _isVisibleTxtCombo = value;
                    OnPropertyChanged();
                }
            }
        }


        #endregion
        #region Propiedades - FichaParametroCadena

        public string Matricula
        {
            get => _matricula;
            set
            {
                if (_matricula != value)
                {
                    _matricula = value;
                    OnPropertyChanged();
                }
            }
        }
        public string OrdenTrabajoPar
        {
            get => _ordenTrabajoPar;
            set
            {
                if (_ordenTrabajoPar != value)
                {
                    _ordenTrabajoPar = value;
                    OnPropertyChanged();
                }
            }
        }
        public string TipoCadenaPar
        {
            get => _tipoCadenaPar;
            set
            {
                if (_tipoCadenaPar != value)
                {
                    _tipoCadenaPar = value;
                    OnPropertyChanged();
                }
            }
        }
        public ObservableCollection<TipoCadena> ListaTipoCadena
        {
            get => _listaTipoCadena;
            set
            {
                if (_listaTipoCadena != value)
                {
                    _listaTipoCadena = value;
                    OnPropertyChanged();
                }
            }
        }
        public int SelectedIndexTipoCadena
        {
            get => _selectedIndexTipoCadena;
            set
            {
                if (_selectedIndexTipoCadena != value)
                {
                    _selectedIndexTipoCadena = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Takes the IdTipoCadena value of the chosen type; a new value stores the choice in App
        /// globals and reloads the parameter list.
        /// </summary>
        public int SelectedTipoCadenaPicker
        {
            get => _selectedTipoCadenaPicker;
            set
            {
                if (_selectedTipoCadenaPicker != value)
                {
                    _selectedTipoCadenaPicker = value;
                    OnPropertyChanged();
                    // Order matters: App.idxSelectTipoCadena is written before ObtenerDatos
                    // because the reload builds its filter from it. App.globalTipoCadena becomes
                    // null when no listed type has that id.
                    App.idxSelectTipoCadena = _selectedTipoCadenaPicker;
                    App.globalTipoCadena = ListaTipoCadena.Where(a => a.IdTipoCadena == SelectedTipoCadenaPicker).FirstOrDefault();
                    ObtenerDatos();
                }
            }
        }

        public ObservableCollection<TipoEstructura> ListaTipoEstructura
        {
            get => _listaTipoEstructura;
            set
            {
                if (_listaTipoEstructura != value)
                {
                    _listaTipoEstructura = value;
                    OnPropertyChanged();
                }
            }
        }
        public int SelectedIndexTipoEstructura
        {
            get => _selectedIndexTipoEstructura;
            set
            {
                if (_selectedIndexTipoEstructura != value)
                {
                    _selectedIndexTipoEstructura = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same flow as SelectedTipoCadenaPicker: the structure type id goes to
        /// App.idxSelectTipoEstructura before the reload reads it, and App.globalTipoEstructura is
        /// null when no listed type matches.
        /// </summary>
        public int SelectedTipoEstructuraPicker
        {
            get => _selectedTipoEstructuraPicker;
            set
            {
                if (_selectedTipoEstructuraPicker != value)
                {
                    _selectedTipoEstructuraPicker = value;
                    OnPropertyChanged();
                    App.idxSelectTipoEstructura = _selectedTipoEstructuraPicker;
                    App.globalTipoEstructura = ListaTipoEstructura.Where(a => a.IdTipoEstructura == SelectedTipoEstructuraPicker).FirstOrDefault();
                    ObtenerDatos();
                }
            }
        }


        public string ComponentePar
        {
            get => _componentePar;
            set
            {
                if (_componentePar != value)
                {
                    _componentePar = value;
                    OnPropertyChanged();
                }
            }
        }

        public int IdComponentePar
        {
            get => _idComponentePar;
            set
            {
                if (_idComponentePar != value)
                {
                    _idComponentePar = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds ListaParCadena from two reads: the chain parameters of the general sheet, and
        /// the filled sheet entries for the current order and span. The second read is narrowed by
        /// the picked type or by the component. Each parameter is then marked from its matching
        /// entry. Being async void, it cannot be awaited; errors are caught here and shown with
        /// code 500.
        /// </summary>
        private async void ObtenerDatos()
        {
            try
            {

                UserDialogs.Instance.ShowLoading("Cargando datos...");
                List<FichaTecnicaCadena> ListaFicha = new List<FichaTecnicaCadena>();

                // Each branch sets a different filter field and passes a different last argument
                // to the same query; keep each filter with its own argument.
                if (IdComponentePar == 2)//Cadenas
                {

                    var filtro = new FichaTecnicaCadenaRealm()
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdVano = App.globalVano.IdVano
                    };
                    Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(filtro, 5);
                    // A failed read leaves ListaFicha empty, so every parameter below ends up
                    // PENDIENTE.
                    if (ficha.IsSuccess)
                        ListaFicha = (List<FichaTecnicaCadena>)ficha.Result;
                }
                else if (IdComponentePar == 4)//Estructura
                {
                    var filtro = new FichaTecnicaCadenaRealm()
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                        IdVano = App.globalVano.IdVano
                    };
                    Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(filtro, 7);
                    if (ficha.IsSuccess)
                        ListaFicha = (List<FichaTecnicaCadena>)ficha.Result;

                }
                else //RestoComponente
                {
                    var filtro = new FichaTecnicaCadenaRealm()
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = App.globalComponente.IdComponente
                    };
                    Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(filtro, 8);

                    if (ficha.IsSuccess)
                        ListaFicha = (List<FichaTecnicaCadena>)ficha.Result;
                }

                // A new collection is assigned before filling, so the view learns of the swap once
                // and then sees each Add.
                ListaParCadena = new ObservableCollection<ParametroCadena>();
                // Needs ObjFichaTecnicaGeneral set; if it is null this throws, and the catch
                // reports it.
                Response res = dataAccess.GetParametroCadenasFichaGral(ObjFichaTecnicaGeneral.IdFichaTecnicaGeneral);
                if (res.IsSuccess)
                {
                    List<ParametroCadena> listParCadBD = (List<ParametroCadena>)res.Result;
                    if (listParCadBD.Count == 0)
                    {
                        foreach (ParametroCadena item in listParCadBD)
                        {
                            item.Estado = "PENDIENTE";
                            ListaParCadena.Add(item);
                        }
                    }
                    else
                    {
                        foreach (ParametroCadena item in listParCadBD)
                        {
                            // An empty or null Tipo is replaced by the text SIN TIPO and hidden
                            // through IsVisibleTipo.
                            if (string.IsNullOrEmpty(item.Tipo))
                            {
                                item.Tipo = "SIN TIPO";
                                item.IsVisibleTipo = false;
                            }
                            else
                                item.IsVisibleTipo = true;
                            // Only the first sheet entry with the same IdParametroCadena counts;
                            // no entry at all means PENDIENTE.
                            var fichaParametro = ListaFicha.Where(a => a.IdParametroCadena == item.IdParametroCadena).FirstOrDefault();
                            if (fichaParametro != null)
                            {
                                // Status rule: ConDefecto NO means REVISADO. Otherwise the
                                // parameter is PENDIENTE only when all four ids are 0, and
                                // REVISADO in every other case. For ids 3, 0, 2, 1 the entry is
                                // neither all positive nor all zero, so it falls to the last else
                                // and is REVISADO.
                                if (fichaParametro.ConDefecto == "NO")
                                {
                                    item.Estado = "REVISADO";
                                }
                                else
                                {
                                    if (fichaParametro.IdParametroCadena > 0 && fichaParametro.IdSubParametroCadena > 0 && fichaParametro.IdComponente > 0 && fichaParametro.IdTipoCadena > 0)
                                    {
                                        item.Estado = "REVISADO";
                                    }
                                    else
                                        if (fichaParametro.IdParametroCadena == 0 && fichaParametro.IdSubParametroCadena == 0 && fichaParametro.IdComponente == 0 && fichaParametro.IdTipoCadena == 0)
                                    {
                                        item.Estado = "PENDIENTE";
                                    }
                                    else
                                        item.Estado = "REVISADO";
                                }
                            }
                            else
                                item.Estado = "PENDIENTE";

                            ListaParCadena.Add(item);
                        }
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message);
                // Reached on success and after a failed parameter read, once any message has been
                // closed.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);

            }
        }
    }
}
