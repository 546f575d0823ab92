/*
 * Base for the pages that enter one value of a ficha. The constructor fills the header from the
 * current selection held in App's globals, and it looks up the record already saved under the same
 * key so that observations start from it. Subclasses save through GuardarValor, passing a delegate
 * that writes their own field. GuardarValor updates or inserts the record, resets or keeps the
 * global selection depending on the component, and closes the page. Clave builds the key from the
 * globals and the sub-parameter given to the constructor, so the globals that the key reads must
 * be the same at construction and at save time.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Base de ListaViewModel y ArchivoViewModel: la cabecera (vano, orden de trabajo, tipo de
    /// cadena o estructura, componente, parametro y sub-parametro), las observaciones y el
    /// guardado del valor con la busqueda 102 y la insercion 7 de NumericoViewModel.
    /// </summary>
    public abstract class ValorFichaViewModel : BaseViewModel
    {
        #region Attributes
        protected DataAccess dataAccess;
        NavigationService navigationService;
        MainViewModel mainViewModel;
        /// <summary>
        /// This may be null. In that case AuxSubParametro is "" and the key uses sub-parameter 0.
        /// </summary>
        SubParametroCadena objSubParametroCadena;
        string _txtObservaciones;
        string _matricula, _ordenTrabajoPar, _tipoCadenaPar, _tipoEstructuraPar, _componentePar, _parCadena, _auxSubParametro;
        /// <summary>
        /// These flags decide which of the two type rows the header shows.
        /// </summary>
        bool _isVisibleTipoCadenaPar, _isVisibleTipoEstructuraPar;
        #endregion
        #region Properties
        public string TxtObservaciones
        {
            set { SetValue(ref _txtObservaciones, value); }
            get { return _txtObservaciones; }
        }

        public string Matricula
        {
            set { SetValue(ref _matricula, value); }
            get { return _matricula; }
        }

        public string OrdenTrabajoPar
        {
            set { SetValue(ref _ordenTrabajoPar, value); }
            get { return _ordenTrabajoPar; }
        }

        public string TipoCadenaPar
        {
            set { SetValue(ref _tipoCadenaPar, value); }
            get { return _tipoCadenaPar; }
        }

        public string TipoEstructuraPar
        {
            set { SetValue(ref _tipoEstructuraPar, value); }
            get { return _tipoEstructuraPar; }
        }

        public string ComponentePar
        {
            set { SetValue(ref _componentePar, value); }
            get { return _componentePar; }
        }

        public string ParCadena
        {
            set { SetValue(ref _parCadena, value); }
            get { return _parCadena; }
        }

        public string AuxSubParametro
        {
            set { SetValue(ref _auxSubParametro, value); }
            get { return _auxSubParametro; }
        }

        public bool IsVisibleTipoCadenaPar
        {
            set { SetValue(ref _isVisibleTipoCadenaPar, value); }
            get { return _isVisibleTipoCadenaPar; }
        }

        public bool IsVisibleTipoEstructuraPar
        {
            set { SetValue(ref _isVisibleTipoEstructuraPar, value); }
            get { return _isVisibleTipoEstructuraPar; }
        }

        /// <summary>
        /// El registro ya guardado con la clave 102, o null.
        /// </summary>
        protected FichaTecnicaCadena FichaGuardada { get; }
        #endregion
        #region Constructores
        /// <summary>
        /// Sin sub-parametro (null) la clave usa el sub-parametro 0.
        /// </summary>
        protected ValorFichaViewModel(SubParametroCadena subParametroCadena)
        {
            objSubParametroCadena = subParametroCadena;
            // A null sub-parameter shows an empty name instead of throwing.
            AuxSubParametro = subParametroCadena == null ? "" : subParametroCadena.Descripcion;
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            // App.globalVano, App.globalOrdenTrabajo, App.globalComponente and
            // App.globalParametroCadena are dereferenced here, so they must be set before a
            // derived page is built.
            Matricula = App.globalVano.Matricula;
            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;
            // Component 2 shows the tipo de cadena and component 4 the tipo de estructura. At most
            // one of them is visible, and only the visible one's description is read.
            IsVisibleTipoCadenaPar = App.globalComponente.IdComponente == 2;
            IsVisibleTipoEstructuraPar = App.globalComponente.IdComponente == 4;
            if (IsVisibleTipoCadenaPar) TipoCadenaPar = App.globalTipoCadena.Descripcion;
            if (IsVisibleTipoEstructuraPar) TipoEstructuraPar = App.globalTipoEstructura.Descripcion;
            ComponentePar = App.globalComponente.Descripcion;
            ParCadena = App.globalParametroCadena.Descripcion;

            // FichaGuardada is assigned only here and stays null when no record matches the key.
            Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(Clave(), 102);
            if (ficha.IsSuccess)
            {
                FichaGuardada = (FichaTecnicaCadena)ficha.Result;
                TxtObservaciones = FichaGuardada.Observaciones;
            }
        }
        #endregion
        #region Commands
        public ICommand IrComponenteCommand => new RelayCommand(IrComponente);
        async void IrComponente()
        {
            // This opens the components of the same vano in a new ComponentesViewModel held by the
            // shared MainViewModel.
            mainViewModel.Componentes = new ComponentesViewModel(App.globalVano, true);
            await navigationService.Navigate("ComponentesPage");
        }
        #endregion
        #region Methods
        /// <summary>
        /// Actualiza el registro de la clave 102 (conservando los otros valores) o inserta uno
        /// nuevo; valor escribe el campo propio de la pagina. Luego regresa.
        /// </summary>
        protected async Task GuardarValor(Action<FichaTecnicaCadenaRealm> valor)
        {
            // The key is rebuilt and looked up again at save time instead of reusing
            // FichaGuardada, so the choice between update and insert follows the store as it is
            // now.
            FichaTecnicaCadenaRealm clave = Clave();
            Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(clave, 102);
            if (ficha.IsSuccess)
            {
                FichaTecnicaCadena miFicha = (FichaTecnicaCadena)ficha.Result;
                // All ids and the other value fields are copied from the stored record, so only
                // the field written by valor changes. ConDefecto is forced to "SI", the date and
                // time are refreshed, and Observaciones takes the current text even when that text
                // is null or empty.
                var upd = new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = miFicha.IdOrdenTrabajoInterno,
                    IdOrdenTrabajo = miFicha.IdOrdenTrabajo,
                    IdOrdenTrabajoDetalle = miFicha.IdOrdenTrabajoDetalle,
                    IdVano = miFicha.IdVano,
                    IdComponente = miFicha.IdComponente,
                    IdTipoCadena = miFicha.IdTipoCadena,
                    IdTipoEstructura = miFicha.IdTipoEstructura,
                    IdParametroCadena = miFicha.IdParametroCadena,
                    IdFichaTecnicaGeneral = miFicha.IdFichaTecnicaGeneral,
                    IdSubParametroCadena = miFicha.IdSubParametroCadena,
                    Numerico = miFicha.Numerico,
                    Lista = miFicha.Lista,
                    Archivo = miFicha.Archivo,
                    Texto = miFicha.Texto,
                    ConDefecto = "SI",
                    FechaRegistro = DateTime.Now.ToShortDateString(),
                    HoraRegistro = DateTime.Now.ToLongTimeString(),
                    Observaciones = TxtObservaciones
                };
                // valor runs after the copy, so a subclass can overwrite any field here, including
                // ConDefecto.
                valor(upd);
                dataAccess.UpdateFichaTecnicaCadena(miFicha.IdFichaTecnicaCadena, upd);
            }
            else
            {
                // For a new record, the key's ids are completed with the order's two ids and the
                // general ficha from the globals, and the record is inserted with mode 7.
                clave.IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo;
                clave.IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle;
                clave.IdFichaTecnicaGeneral = App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral;
                clave.ConDefecto = "SI";
                clave.FechaRegistro = DateTime.Now.ToShortDateString();
                clave.HoraRegistro = DateTime.Now.ToLongTimeString();
                clave.Observaciones = TxtObservaciones;
                valor(clave);
                dataAccess.InsertFichaTecnicaCadena(clave, 7);
            }
            // Como en NumericoViewModel: fuera de los componentes 2 y 4 se limpia la seleccion
            if (App.globalComponente.IdComponente != 2 && App.globalComponente.IdComponente != 4)
            {
                // For components other than 2 and 4, the sub-parameter and both types are replaced
                // with empty objects (not null), the indexes go back to 0 and the flag is cleared.
                // For 2 and 4 the selection is kept and the flag is set.
                App.globalSubParametroCadena = new SubParametroCadena();
                App.globalTipoCadena = new TipoCadena();
                App.globalTipoEstructura = new TipoEstructura();
                App.idxSelectTipoCadena = 0;
                App.idxSelectTipoEstructura = 0;
                App.globalPasaPorCadenaEstructura = false;
            }
            else
                App.globalPasaPorCadenaEstructura = true;
            // The page closes only after the record has been written and the globals adjusted.
            await App.Navigator.PopAsync();
        }
        /// <summary>
        /// Clave de la busqueda 102, la misma de NumericoViewModel.
        /// </summary>
        FichaTecnicaCadenaRealm Clave()
        {
            // The order and the two types come from the App.idx... indexes, not from the global
            // objects. A null sub-parameter gives IdSubParametroCadena 0, so a record saved
            // without one is found again under that key.
            return new FichaTecnicaCadenaRealm
            {
                IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                IdTipoCadena = App.idxSelectTipoCadena,
                IdTipoEstructura = App.idxSelectTipoEstructura,
                IdComponente = App.globalComponente.IdComponente,
                IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                IdSubParametroCadena = objSubParametroCadena == null ? 0 : objSubParametroCadena.IdSubParametroCadena,
                IdVano = App.globalVano.IdVano
            };
        }
        #endregion
    }
}
