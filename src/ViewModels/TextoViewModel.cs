/*
 * Loads, edits and saves the free text and observations of one technical-sheet record. The record
 * is identified by the app's current selections (work order, chain type, structure type,
 * component, chain parameter, optional sub-parameter and span), all read from static fields on
 * App. Either data constructor copies header labels from those fields, chooses which type label is
 * visible from the component id, then calls ObtenerDatos to fill the text boxes from any stored
 * record. GuardarCommand repeats the same lookup, updates the record it finds or inserts a new
 * one, rewrites part of the global selection state and pops the navigation stack.
 * IrComponenteCommand swaps the main view model's component list and navigates to its page.
 */
using System;
using System.Windows.Input;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Services;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Every bindable property below raises OnPropertyChanged only when the new value differs from
    /// the stored one, so assigning the same value twice notifies once.
    /// </summary>
    public class TextoViewModel : BaseViewModel
    {
        #region Atributos

        /// <summary>
        /// Used both by ObtenerDatos and by Guardar for the lookup, update and insert of the
        /// record.
        /// </summary>
        DataAccess dataAccess;
        bool _isRunning;
        string _txtTexto;
        string _txtObservaciones;
        string _matricula;
        string _ordenTrabajoPar;
        string _tipoCadenaPar;
        string _tipoEstructuraPar;
        string _componentePar;
        string _parCadena;
        /// <summary>
        /// Holds the sub-parameter description when built from a SubParametroCadena, and an empty
        /// string when built from a ParametroCadena.
        /// </summary>
        string _auxSubParametro;
        string _tituloOperacion;
        /// <summary>
        /// Set together in the constructors so that at most one of the two type labels is visible.
        /// </summary>
        bool _isVisibleTipoCadenaPar;
        bool _isVisibleTipoEstructuraPar;

        #endregion

        #region Navegacion
        NavigationService navigationService;
        MainViewModel mainViewModel;
        #endregion

        /// <summary>
        /// The constructor used decides which of these two is set; the other stays null. A null
        /// ObjSubParametroCadena makes every lookup and insert use sub-parameter id 0.
        /// </summary>
        SubParametroCadena _objSubParametroCadena;
        ParametroCadena _objParametroCadena;

        #region Constructores

        /// <summary>
        /// Creates the services only; no labels are filled and no data is loaded.
        /// </summary>
        public TextoViewModel()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
        }

        /// <summary>
        /// Called for a sub-parameter; its description becomes both the title and AuxSubParametro,
        /// and its id becomes part of the record key.
        /// </summary>
        public TextoViewModel(SubParametroCadena _subParametroCadena)
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();

            // Parametros
            ObjSubParametroCadena = _subParametroCadena;

            AuxSubParametro = _subParametroCadena.Descripcion;

            TituloOperacion = _subParametroCadena.Descripcion;

            Matricula = App.globalVano.Matricula;

            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;

            // Component id 2 shows the chain-type label, id 4 shows the structure-type label, and
            // any other id hides both. For example, id 4 copies the structure type description and
            // leaves TipoCadenaPar unset.
            if (App.globalComponente.IdComponente == 2 || App.globalComponente.IdComponente == 4)
            {
                if (App.globalComponente.IdComponente == 2)
                {
                    TipoCadenaPar = App.globalTipoCadena.Descripcion == "" ? "" : App.globalTipoCadena.Descripcion;

                    IsVisibleTipoCadenaPar = true;

                    IsVisibleTipoEstructuraPar = false;
                }
                else
                {
                    TipoEstructuraPar = App.globalTipoEstructura.Descripcion == "" ? "" : App.globalTipoEstructura.Descripcion;

                    IsVisibleTipoCadenaPar = false;

                    IsVisibleTipoEstructuraPar = true;
                }
            }
            else
            {
                IsVisibleTipoCadenaPar = false;

                IsVisibleTipoEstructuraPar = false;
            }

            ComponentePar = App.globalComponente.Descripcion;

            ParCadena = App.globalParametroCadena.Descripcion;

            // On success ObtenerDatos completes before the constructor returns, since its only
            // await sits in the error path and the data access call is synchronous.
            ObtenerDatos();
        }

        /// <summary>
        /// Called for a parameter without a sub-parameter; ObjSubParametroCadena stays null, so the
        /// record key uses sub-parameter id 0 and AuxSubParametro is blank.
        /// </summary>
        public TextoViewModel(ParametroCadena _parametroCadena)
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();

            // Parametros
            ObjParametroCadena = _parametroCadena;

            AuxSubParametro = "";

            TituloOperacion = _parametroCadena.Descripcion;

            Matricula = App.globalVano.Matricula;

            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;

            if (App.globalComponente.IdComponente == 2 || App.globalComponente.IdComponente == 4)
            {
                if (App.globalComponente.IdComponente == 2)
                {
                    TipoCadenaPar = App.globalTipoCadena.Descripcion == ""? "" : App.globalTipoCadena.Descripcion;

                    IsVisibleTipoCadenaPar = true;

                    IsVisibleTipoEstructuraPar = false;
                }
                else
                {
                    TipoEstructuraPar = App.globalTipoEstructura.Descripcion == "" ? "" : App.globalTipoEstructura.Descripcion;

                    IsVisibleTipoCadenaPar = false;

                    IsVisibleTipoEstructuraPar = true;
                }
            }
            else
            {
                IsVisibleTipoCadenaPar = false;

                IsVisibleTipoEstructuraPar = false;
            }

            ComponentePar = App.globalComponente.Descripcion;

            ParCadena = App.globalParametroCadena.Descripcion;

            // Loads any stored text for the parameter-level record (sub-parameter id 0).
            ObtenerDatos();
        }

        public SubParametroCadena ObjSubParametroCadena
        {
            get { return _objSubParametroCadena; }
            set
            {
                if (_objSubParametroCadena != value)
                {
                    _objSubParametroCadena = value;
                    OnPropertyChanged("ObjSubParametroCadena");
                }
            }

        }
        public ParametroCadena ObjParametroCadena
        {
            get { return _objParametroCadena; }
            set
            {
                if (_objParametroCadena != value)
                {
                    _objParametroCadena = value;
                    OnPropertyChanged("ObjParametroCadena");
                }
            }
        }

        #endregion

        #region Propiedades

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

        /// <summary>
        /// Bound to the text entry; Guardar refuses to save while it is null or only whitespace.
        /// </summary>
        public string TxtTexto
        {
            get { return _txtTexto; }
            set
            {
                if (_txtTexto != value)
                {
                    _txtTexto = value;
                    OnPropertyChanged("TxtTexto");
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
        /// <summary>
        /// Saved as entered, with no validation, in both the update and the insert.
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
        #endregion

        /// <summary>
        /// Builds the record key from the App selections and the optional sub-parameter, and passes
        /// 102 as the second argument. Guardar uses the same key and value, so it looks up the same
        /// record.
        /// </summary>
        async void ObtenerDatos()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Cargando datos...", Acr.UserDialogs.MaskType.None);
                Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdTipoCadena = App.idxSelectTipoCadena,
                    IdTipoEstructura = App.idxSelectTipoEstructura,
                    IdComponente = App.globalComponente.IdComponente,
                    IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                    IdSubParametroCadena = ObjSubParametroCadena == null ? 0 : ObjSubParametroCadena.IdSubParametroCadena,
                    IdVano = App.globalVano.IdVano
                }, 102);

                // When no record is found, TxtTexto and TxtObservaciones keep their current
                // values, which are null on a freshly built view model, so the form starts empty.
                if (ficha.IsSuccess)
                {
                    TxtTexto = ((FichaTecnicaCadena)ficha.Result).Texto;
                    TxtObservaciones = ((FichaTecnicaCadena)ficha.Result).Observaciones;
                }
                // The loading dialog is hidden on both the success and the exception path, so it
                // is never left on screen.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                // Exceptions from the lookup or from the cast of Result are shown to the user and
                // not rethrown; the view model stays usable with empty fields.
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        #region Command

        public ICommand GuardarCommand
        {
            // Each read creates a new RelayCommand bound to Guardar.
            get { return new RelayCommand(Guardar); }
        }

        /// <summary>
        /// The text is validated first, then the record is found and updated or inserted, the
        /// global selection state is adjusted, and finally the page is popped.
        /// </summary>
        async void Guardar()
        {
            try
            {
                // Validar campos
                if (TxtTexto == null || TxtTexto.Trim() == "")
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Texto");
                    return;
                }
                // Because && binds tighter than ||, this passes either when all the &&-joined
                // checks hold or when App.globalSubParametroCadena alone is non-null.
                if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0 &&
                    App.globalOrdenTrabajo != null &&
                    App.globalVano != null &&
                    App.globalTipoCadena != null &&
                    App.globalComponente != null &&
                    App.globalParametroCadena != null ||
                    App.globalSubParametroCadena != null)
                {
                    // Validar fichatecnicacada
                    int auxIdFichaTecnicaCadena = 0;
                    // Repeats the lookup from ObtenerDatos with the same key and the value 102, so
                    // a record loaded into the form is the one that gets updated.
                    Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                        IdComponente = App.globalComponente.IdComponente,
                        IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                        IdSubParametroCadena = ObjSubParametroCadena == null ? 0 : ObjSubParametroCadena.IdSubParametroCadena,
                        IdVano = App.globalVano.IdVano
                    }, 102);

                    // A found record is updated in place; otherwise a new one is inserted with id
                    // 0 and the value 7, its ids taken from the App selections and
                    // App.globalFichaTecnicaGeneral.
                    if (ficha.IsSuccess)
                    {
                        // Actualizar fichatecnicacadena
                        auxIdFichaTecnicaCadena = ((FichaTecnicaCadena)ficha.Result).IdFichaTecnicaCadena;

                        // The stored record supplies every id field of the update, so only Texto,
                        // Observaciones, ConDefecto and the registration date and time change.
                        FichaTecnicaCadena miFicha = (FichaTecnicaCadena)ficha.Result;

                        // The date and time are written as strings in the device's current culture
                        // format, from ToShortDateString and ToLongTimeString.
                        dataAccess.UpdateFichaTecnicaCadena(
                            auxIdFichaTecnicaCadena,
                            new FichaTecnicaCadenaRealm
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
                                Archivo = miFicha.Archivo != "" ? miFicha.Archivo : "",
                                ConDefecto = "SI",
                                FechaRegistro = DateTime.Now.ToShortDateString(),
                                HoraRegistro = DateTime.Now.ToLongTimeString(),
                                Texto = TxtTexto,
                                Observaciones = TxtObservaciones
                            }
                        );
                    }
                    else
                    {
                        // Insertar fichatecnicacadena
                        dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm
                        {
                            IdFichaTecnicaCadena = 0,
                            IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                            IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                            IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                            IdVano = App.globalVano.IdVano,
                            IdComponente = App.globalComponente.IdComponente,
                            IdTipoCadena = App.idxSelectTipoCadena,
                            IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                            IdSubParametroCadena = ObjSubParametroCadena == null ? 0 : ObjSubParametroCadena.IdSubParametroCadena,
                            ConDefecto = "SI",
                            FechaRegistro = DateTime.Now.ToShortDateString(),
                            HoraRegistro = DateTime.Now.ToLongTimeString(),
                            Texto = TxtTexto,
                            IdFichaTecnicaGeneral = App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral,
                            IdTipoEstructura = App.idxSelectTipoEstructura,
                            Observaciones = TxtObservaciones
                        },
                        7);
                    }

                    // For components other than 2 and 4, the sub-parameter, chain type and
                    // structure type selections are reset to new empty objects, their indexes to
                    // 0, and App.globalPasaPorCadenaEstructura to false. For 2 or 4 they are kept
                    // and the flag is set to true.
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
                        // Pasar a paginas de Cadena y Estructura
                        App.globalPasaPorCadenaEstructura = true;
                    
                    // Only reached after a successful update or insert, and returns to the
                    // previous page.
                    await App.Navigator.PopAsync();
                }
                else
                {
                    // Shown when the global selection check fails; nothing is saved and the page
                    // stays open.
                    await Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
                    return;
                }
            }
            catch (Exception err)
            {
                // Exceptions from the validation messages, the data access calls or the navigation
                // are shown with the same handler and value as in ObtenerDatos.
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand IrComponenteCommand
        {
            // Each read creates a new RelayCommand bound to IrComponente.
            get { return new RelayCommand(IrComponente); }
        }

        async void IrComponente()
        {
            try
            {
                // The new ComponentesViewModel, built for the current span with true, is assigned
                // before navigating so that ComponentesPage finds it on mainViewModel.
                mainViewModel.Componentes = new ComponentesViewModel(App.globalVano, true);
                await navigationService.Navigate("ComponentesPage");
            }
            catch (Exception err)
            {
                // Navigation or construction errors are shown to the user, and the current page
                // remains.
                await Process.ShowErrorMessage(err, 500);
            }
        }

        #endregion
    }
}
