/*
 * Lets the user enter a quantity and observations for one FichaTecnicaCadena record, keyed by the
 * current work order, vano, component, parameter and sub-parameter held in App globals. Each
 * constructor that takes an argument copies header text from those globals, chooses which of the
 * chain-type or structure-type labels is visible, and then calls ObtenerDatos, which looks up an
 * existing record and pre-fills the two inputs. GuardarCommand runs Guardar, which repeats the
 * same lookup to decide whether to update that record or insert a new one. Guardar then adjusts
 * the shared App selection state and pops back to the previous page. IrComponenteCommand instead
 * opens the components page for the current vano.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// The parameterless constructor only creates services and leaves every display field null. The
    /// other two constructors fill the header from App globals and load any saved values straight
    /// away.
    /// </summary>
    public class NumericoViewModel : BaseViewModel
    {
        //------------------------------------
        // Atributes
        //------------------------------------
        DataAccess dataAccess;
        //------------------------------------
        // Properties
        //------------------------------------
        private bool _isRunning;
        /// <summary>
        /// _isEnabled starts true in the parameterless and SubParametroCadena constructors. The
        /// ParametroCadena constructor does not assign it, so there it keeps the bool default,
        /// false.
        /// </summary>
        private bool _isEnabled;
        private string _txtCantidad;
        private string _txtObservaciones;
        /// <summary>
        /// Matricula, OrdenTrabajoPar, TipoCadenaPar, TipoEstructuraPar, ComponentePar and
        /// ParCadena are header values copied from App globals in the constructors. Guardar does
        /// not read them back.
        /// </summary>
        private string _matricula;
        private string _ordenTrabajoPar;
        private string _tipoCadenaPar;
        private string _tipoEstructuraPar;
        private string _componentePar;
        private string _parCadena;
        private string _auxSubParametro;
        private string _tituloOperacion;
        private bool _isVisibleTipoCadenaPar;
        private bool _isVisibleTipoEstructuraPar;
        /// <summary>
        /// Each instance creates its own NavigationService, while mainViewModel is the shared
        /// object returned by MainViewModel.GetInstance().
        /// </summary>
        NavigationService navigationService;
        MainViewModel mainViewModel;
        /// <summary>
        /// Only the SubParametroCadena constructor sets _objSubParametroCadena. While it is null,
        /// the lookup and the insert use 0 as IdSubParametroCadena.
        /// </summary>
        SubParametroCadena _objSubParametroCadena;
        ParametroCadena _objParametroCadena;

        public NumericoViewModel()
        {
            this.dataAccess = new DataAccess();
            navigationService = new NavigationService();
            IsEnabled = true;
            mainViewModel = MainViewModel.GetInstance();
        }

        /// <summary>
        /// Builds the page for a sub-parameter. It reads App.globalVano, App.globalOrdenTrabajo,
        /// App.globalComponente and App.globalParametroCadena without null checks, so all of them
        /// must be set before this runs.
        /// </summary>
        public NumericoViewModel(SubParametroCadena _subParametroCadena)
        {
            this.dataAccess = new DataAccess();
            navigationService = new NavigationService();
            IsEnabled = true;
            mainViewModel = MainViewModel.GetInstance();
            // Set before ObtenerDatos runs, so the lookup includes this sub-parameter's
            // IdSubParametroCadena.
            this.ObjSubParametroCadena = _subParametroCadena;
            this.Matricula = App.globalVano.Matricula;
            this.OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;
            // Only IdComponente 2 or 4 shows an extra type label. 2 shows TipoCadenaPar, 4 shows
            // TipoEstructuraPar, and any other value, for example 1, hides both and sets neither
            // text.
            if (App.globalComponente.IdComponente == 2 || App.globalComponente.IdComponente == 4)
            {
                if (App.globalComponente.IdComponente == 2)
                {
                    // Reads App.globalTipoCadena, which must be non-null whenever IdComponente is
                    // 2.
                    this.TipoCadenaPar = (App.globalTipoCadena.Descripcion == "" ? "" : App.globalTipoCadena.Descripcion);
                    this.IsVisibleTipoCadenaPar = true;
                    this.IsVisibleTipoEstructuraPar = false;
                }
                else
                {
                    // Reads App.globalTipoEstructura, which must be non-null whenever IdComponente
                    // is 4.
                    this.TipoEstructuraPar = (App.globalTipoEstructura.Descripcion == "" ? "" : App.globalTipoEstructura.Descripcion);
                    this.IsVisibleTipoCadenaPar = false;
                    this.IsVisibleTipoEstructuraPar = true;
                }
            }
            else
            {
                this.IsVisibleTipoCadenaPar = false;
                this.IsVisibleTipoEstructuraPar = false;
            }
            this.ComponentePar = App.globalComponente.Descripcion;
            this.ParCadena = App.globalParametroCadena.Descripcion;
            // ObtenerDatos has no await before its catch, so the lookup and pre-fill finish before
            // the constructor returns. The loading dialog is shown and hidden inside that call.
            ObtenerDatos();
        }

        /// <summary>
        /// Builds the page for a parameter with no sub-parameter. ObjSubParametroCadena stays null,
        /// so the lookup and any insert use IdSubParametroCadena 0. The parameter's description
        /// becomes TituloOperacion, and AuxSubParametro is set to an empty string.
        /// </summary>
        public NumericoViewModel(ParametroCadena _parametroCadena)
        {
            this.dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            this.ObjParametroCadena = _parametroCadena;
            this.AuxSubParametro = "";
            this.TituloOperacion = _parametroCadena.Descripcion;
            this.Matricula = App.globalVano.Matricula;
            this.OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;
            if (App.globalComponente.IdComponente == 2 || App.globalComponente.IdComponente == 4)
            {
                if (App.globalComponente.IdComponente == 2)
                {
                    this.TipoCadenaPar = (App.globalTipoCadena.Descripcion == "" ? "" : App.globalTipoCadena.Descripcion);
                    this.IsVisibleTipoCadenaPar = true;
                    this.IsVisibleTipoEstructuraPar = false;
                }
                else
                {
                    this.TipoEstructuraPar = (App.globalTipoEstructura.Descripcion == "" ? "" : App.globalTipoEstructura.Descripcion);
                    this.IsVisibleTipoCadenaPar = false;
                    this.IsVisibleTipoEstructuraPar = true;
                }
            }
            else
            {
                this.IsVisibleTipoCadenaPar = false;
                this.IsVisibleTipoEstructuraPar = false;
            }
            this.ComponentePar = App.globalComponente.Descripcion;
            this.ParCadena = App.globalParametroCadena.Descripcion;
            ObtenerDatos();
        }

        /// <summary>
        /// Each read of this property returns a new RelayCommand wrapping Guardar.
        /// </summary>
        public ICommand GuardarCommand
        {
            get
            {
                return new RelayCommand(Guardar);
            }
        }

        /// <summary>
        /// Saves the two inputs into the FichaTecnicaCadena record that matches the current
        /// selection, then goes back one page. It uses the same lookup key as ObtenerDatos, so a
        /// record loaded when the page opened is the one updated here. Because the method is async
        /// void, its exceptions are seen only through the catch below.
        /// </summary>
        async void Guardar()
        {
            try
            {
                // Both inputs are required. A null or empty TxtCantidad or TxtObservaciones shows
                // a message and returns without touching data or navigation. TxtCantidad is stored
                // exactly as the text entered.
                if (String.IsNullOrEmpty(this.TxtCantidad))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Cantidad.");
                    return;
                }
                if (String.IsNullOrEmpty(this.TxtObservaciones))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Observaciones.");
                    return;
                }

                // The lookup below dereferences App.globalComponente, App.globalParametroCadena
                // and App.globalVano. The insert branch also reads App.globalFichaTecnicaGeneral.
                // All of them must be non-null on any path that reaches those lines.
                if ((App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0 && App.globalOrdenTrabajo != null && App.globalVano != null && App.globalComponente != null && App.globalParametroCadena != null) || App.globalSubParametroCadena!=null)
                {
                    // Stays 0 unless the lookup finds a record.
                    int auxIdFichaTecnicaCadena = 0;
                    // The key is App.idxSelectOrdenTrabajo as IdOrdenTrabajoInterno, the
                    // chain-type and structure-type indices, component, parameter, sub-parameter
                    // and vano. Example: a page opened through the ParametroCadena constructor has
                    // a null ObjSubParametroCadena, so IdSubParametroCadena is 0 and only a record
                    // saved with 0 matches.
                    Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm()
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                        IdComponente = App.globalComponente.IdComponente,
                        IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                        IdSubParametroCadena = (ObjSubParametroCadena == null ? 0 : ObjSubParametroCadena.IdSubParametroCadena),
                        IdVano = App.globalVano.IdVano
                    }, 102);
                    // On success, Result is cast to FichaTecnicaCadena and that record is updated.
                    // On failure, the else branch inserts a new record instead.
                    if (ficha.IsSuccess)
                    {
                        auxIdFichaTecnicaCadena = ((FichaTecnicaCadena)ficha.Result).IdFichaTecnicaCadena;
                        FichaTecnicaCadena miFicha = (FichaTecnicaCadena)ficha.Result;
                        // The update keeps the found record's ids, Archivo and Texto unchanged. It
                        // sets ConDefecto to "SI", the registration date and time to now, and
                        // Numerico and Observaciones to the inputs. Example: a found record with
                        // IdFichaTecnicaCadena 15 is rewritten under id 15.
                        dataAccess.UpdateFichaTecnicaCadena(auxIdFichaTecnicaCadena,
                        new FichaTecnicaCadenaRealm()
                        {
                            IdOrdenTrabajoInterno = miFicha.IdOrdenTrabajoInterno,
                            IdOrdenTrabajo = miFicha.IdOrdenTrabajo,
                            IdOrdenTrabajoDetalle = miFicha.IdOrdenTrabajoDetalle,
                            IdVano = miFicha.IdVano,
                            IdComponente = miFicha.IdComponente,
                            IdTipoCadena = miFicha.IdTipoCadena,
                            IdTipoEstructura = miFicha.IdTipoEstructura,
                            IdParametroCadena = (miFicha.IdParametroCadena != 0 ? miFicha.IdParametroCadena : 0),
                            IdFichaTecnicaGeneral = (miFicha.IdFichaTecnicaGeneral != 0 ? miFicha.IdFichaTecnicaGeneral : 0),
                            IdSubParametroCadena = (miFicha.IdSubParametroCadena != 0 ? miFicha.IdSubParametroCadena : 0),
                            Archivo = (miFicha.Archivo != "" ? miFicha.Archivo : ""),
                            Texto = (miFicha.Texto != "" ? miFicha.Texto : ""),
                            ConDefecto = "SI",
                            FechaRegistro = DateTime.Now.ToShortDateString(),
                            HoraRegistro = DateTime.Now.ToLongTimeString(),
                            Numerico = this.TxtCantidad,
                            Observaciones = this.TxtObservaciones
                        });
                    }
                    else
                    {
                        // IdFichaTecnicaCadena is 0 on insert. IdSubParametroCadena is the one
                        // used in the lookup, so the next save finds this record.
                        dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm()
                        {
                            IdFichaTecnicaCadena = 0,
                            IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                            IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                            IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                            IdVano = App.globalVano.IdVano,
                            IdComponente = App.globalComponente.IdComponente,
                            IdTipoCadena = App.idxSelectTipoCadena,
                            IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                            IdSubParametroCadena = (ObjSubParametroCadena == null ? 0 : ObjSubParametroCadena.IdSubParametroCadena),
                            ConDefecto = "SI",
                            FechaRegistro = DateTime.Now.ToShortDateString(),
                            HoraRegistro = DateTime.Now.ToLongTimeString(),
                            Numerico = this.TxtCantidad,
                            Observaciones = this.TxtObservaciones,
                            IdFichaTecnicaGeneral = App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral,
                            IdTipoEstructura = App.idxSelectTipoEstructura
                        }, 7);
                    }
                    // After saving, the shared selection is adjusted for the next screen. For an
                    // IdComponente other than 2 or 4, for example 3, the sub-parameter, chain-type
                    // and structure-type globals become new empty objects, both indices go to 0
                    // and App.globalPasaPorCadenaEstructura becomes false. For 2 or 4, those
                    // selections stay and the flag becomes true.
                    if (App.globalComponente.IdComponente != 2 && App.globalComponente.IdComponente != 4)
                    {
                        App.globalSubParametroCadena = new SubParametroCadena();
                        App.globalTipoCadena = new TipoCadena();
                        App.globalTipoEstructura = new TipoEstructura();
                        App.idxSelectTipoCadena = 0;
                        App.idxSelectTipoEstructura = 0;
                        App.globalPasaPorCadenaEstructura = false;
                    }
                    else
                        App.globalPasaPorCadenaEstructura = true;
                    //Asumiendo que se ha guardado correctamente
                    //Es necesario refrescar la página anterior
                    await App.Navigator.PopAsync();
                }
                else
                { 
                    // Reached only when the order list is null or empty, or one of the listed
                    // globals is null, and App.globalSubParametroCadena is also null. Nothing is
                    // saved and the page stays open.
                    await Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
                }
            }
            catch (Exception err)
            {
                // Exceptions from the lookup, the save or the navigation all end here. If PopAsync
                // throws, the record is already written but the page stays open.
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand IrComponenteCommand
        {
            get
            {
                return new RelayCommand(IrComponente);
            }
        }

        /// <summary>
        /// Assigns a new ComponentesViewModel, built from App.globalVano with the flag true, to the
        /// shared MainViewModel before navigating, so it is already in place when ComponentesPage
        /// opens.
        /// </summary>
        async void IrComponente()
        {
            try
            {
                mainViewModel.Componentes = new ComponentesViewModel(App.globalVano, true);
                await navigationService.Navigate("ComponentesPage");
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

        /// <summary>
        /// Setters in this class raise OnPropertyChanged with the property's own name only when the
        /// new value differs from the stored one. Assigning the same value again sends no
        /// notification.
        /// </summary>
        public SubParametroCadena ObjSubParametroCadena
        {
            get
            {
                return this._objSubParametroCadena;
            }
            set
            {
                if (this._objSubParametroCadena != value)
                {
                    this._objSubParametroCadena = value;
                    OnPropertyChanged("ObjSubParametroCadena");
                }
            }
        }

        public ParametroCadena ObjParametroCadena
        {
            get
            {
                return this._objParametroCadena;
            }
            set
            {
                if (this._objParametroCadena != value)
                {
                    this._objParametroCadena = value;
                    OnPropertyChanged("ObjParametroCadena");
                }
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                    OnPropertyChanged("IsRunning");
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Text of the quantity input. ObtenerDatos pre-fills it from the record's Numerico, and
        /// Guardar writes it back as Numerico.
        /// </summary>
        public string TxtCantidad
        {
            get { return _txtCantidad; }
            set
            {
                if (_txtCantidad != value)
                {
                    _txtCantidad = value;
                    OnPropertyChanged("TxtCantidad");
                }
            }
        }

        /// <summary>
        /// Text of the observations input. ObtenerDatos pre-fills it from the record's
        /// Observaciones, and Guardar writes it back unchanged.
        /// </summary>
        public string TxtObservaciones
        {
            get { return _txtObservaciones; }
            set
            {
                if (_txtObservaciones != value)
                {
                    _txtObservaciones = value;
                    OnPropertyChanged("TxtObservaciones");
                }
            }
        }

        public string Matricula
        {
            get { return _matricula; }
            set
            {
                if (_matricula != value)
                {
                    _matricula = value;
                    OnPropertyChanged("Matricula");
                }
            }
        }

        public string OrdenTrabajoPar
        {
            get { return _ordenTrabajoPar; }
            set
            {
                if (_ordenTrabajoPar != value)
                {
                    _ordenTrabajoPar = value;
                    OnPropertyChanged("OrdenTrabajoPar");
                }
            }
        }

        public string TipoCadenaPar
        {
            get { return _tipoCadenaPar; }
            set
            {
                if (_tipoCadenaPar != value)
                {
                    _tipoCadenaPar = value;
                    OnPropertyChanged("TipoCadenaPar");
                }
            }
        }

        public string TipoEstructuraPar
        {
            get { return _tipoEstructuraPar; }
            set
            {
                if (_tipoEstructuraPar != value)
                {
                    _tipoEstructuraPar = value;
                    OnPropertyChanged("TipoEstructuraPar");
                }
            }
        }

        public string ComponentePar
        {
            get { return _componentePar; }
            set
            {
                if (_componentePar != value)
                {
                    _componentePar = value;
                    OnPropertyChanged("ComponentePar");
                }
            }
        }

        public string ParCadena
        {
            get { return _parCadena; }
            set
            {
                if (_parCadena != value)
                {
                    _parCadena = value;
                    OnPropertyChanged("ParCadena");
                }
            }
        }

        /// <summary>
        /// Set only by the constructors, based on IdComponente. In every constructor, at most one
        /// of this and IsVisibleTipoEstructuraPar is true.
        /// </summary>
        public bool IsVisibleTipoCadenaPar
        {
            get { return _isVisibleTipoCadenaPar; }
            set
            {
                if (_isVisibleTipoCadenaPar != value)
                {
                    _isVisibleTipoCadenaPar = value;
                    OnPropertyChanged("IsVisibleTipoCadenaPar");
                }
            }
        }

        public bool IsVisibleTipoEstructuraPar
        {
            get { return _isVisibleTipoEstructuraPar; }
            set
            {
                if (_isVisibleTipoEstructuraPar != value)
                {
                    _isVisibleTipoEstructuraPar = value;
                    OnPropertyChanged("IsVisibleTipoEstructuraPar");
                }
            }
        }

        public string AuxSubParametro
        {
            get { return _auxSubParametro; }
            set
            {
                if (_auxSubParametro != value)
                {
                    _auxSubParametro = value;
                    OnPropertyChanged("AuxSubParametro");
                }
            }
        }

        /// <summary>
        /// Holds the ParametroCadena description when the page is opened through that constructor;
        /// otherwise it stays null.
        /// </summary>
        public string TituloOperacion
        {
            get { return _tituloOperacion; }
            set
            {
                if (_tituloOperacion != value)
                {
                    _tituloOperacion = value;
                    OnPropertyChanged("TituloOperacion");
                }
            }
        }

        //---------------------------------------------
        // Methods
        //---------------------------------------------
        async void ObtenerDatos()
        {
            // Loads any saved record for the current key and copies its Numerico and Observaciones
            // into the inputs. With no match, the inputs keep their current values, which are null
            // on a new instance.
            try
            {
                // The loading dialog is hidden both after the lookup and in the catch, so a
                // failing lookup does not leave it showing.
                UserDialogs.Instance.ShowLoading("Cargando datos...", MaskType.Black);
                // Same key as the lookup in Guardar, with IdSubParametroCadena 0 when
                // ObjSubParametroCadena is null. It dereferences App.globalComponente,
                // App.globalParametroCadena and App.globalVano, and a null in any of them is
                // caught below.
                Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm()
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdTipoCadena = App.idxSelectTipoCadena,
                    IdTipoEstructura = App.idxSelectTipoEstructura,
                    IdComponente = App.globalComponente.IdComponente,
                    IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                    IdSubParametroCadena = (ObjSubParametroCadena == null ? 0 : ObjSubParametroCadena.IdSubParametroCadena),
                    IdVano = App.globalVano.IdVano
                }, 102);
                // A failed Response leaves both inputs untouched. Guardar gets the same failed
                // Response for this key and inserts a new record.
                if (ficha.IsSuccess)
                {
                    this.TxtCantidad = ((FichaTecnicaCadena)ficha.Result).Numerico;
                    this.TxtObservaciones = ((FichaTecnicaCadena)ficha.Result).Observaciones;
                }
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
