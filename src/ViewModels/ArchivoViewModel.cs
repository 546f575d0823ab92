using System;
using System.Windows.Input;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Foto (tomada en ArchivoPage) y observaciones de un parametro o sub-parametro en el vano,
    /// la orden de trabajo y el componente actuales.
    /// </summary>
    public class ArchivoViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        NavigationService navigationService;
        MainViewModel mainViewModel;
        SubParametroCadena objSubParametroCadena;
        string _txtObservaciones;
        string _matricula, _ordenTrabajoPar, _tipoCadenaPar, _tipoEstructuraPar, _componentePar, _parCadena, _auxSubParametro;
        bool _isVisibleTipoCadenaPar, _isVisibleTipoEstructuraPar;
        #endregion
        #region Properties
        public string TxtObservaciones { get => _txtObservaciones; set => SetValue(ref _txtObservaciones, value); }
        public string Matricula { get => _matricula; set => SetValue(ref _matricula, value); }
        public string OrdenTrabajoPar { get => _ordenTrabajoPar; set => SetValue(ref _ordenTrabajoPar, value); }
        public string TipoCadenaPar { get => _tipoCadenaPar; set => SetValue(ref _tipoCadenaPar, value); }
        public string TipoEstructuraPar { get => _tipoEstructuraPar; set => SetValue(ref _tipoEstructuraPar, value); }
        public string ComponentePar { get => _componentePar; set => SetValue(ref _componentePar, value); }
        public string ParCadena { get => _parCadena; set => SetValue(ref _parCadena, value); }
        public string AuxSubParametro { get => _auxSubParametro; set => SetValue(ref _auxSubParametro, value); }
        public bool IsVisibleTipoCadenaPar { get => _isVisibleTipoCadenaPar; set => SetValue(ref _isVisibleTipoCadenaPar, value); }
        public bool IsVisibleTipoEstructuraPar { get => _isVisibleTipoEstructuraPar; set => SetValue(ref _isVisibleTipoEstructuraPar, value); }
        #endregion
        #region Constructores
        /// <summary>
        /// Parametro sin sub-parametros: la clave usa el sub-parametro 0.
        /// </summary>
        public ArchivoViewModel(ParametroCadena parametroCadena)
        {
            AuxSubParametro = "";
            Cargar();
        }
        public ArchivoViewModel(SubParametroCadena subParametroCadena)
        {
            objSubParametroCadena = subParametroCadena;
            AuxSubParametro = subParametroCadena.Descripcion;
            Cargar();
        }
        #endregion
        #region Commands
        public ICommand GuardarCommand => new RelayCommand(Guardar);
        async void Guardar()
        {
            if (!App.globalSavedArchivo)
            {
                await Process.ShowMessage(App.TitleApp, "Es necesario tomar una Foto.");
                return;
            }
            // El mismo nombre con el que ArchivoPage guardo la foto en GetFolderTemp()
            string archivo = string.Format("F_{0:dd_MM_yyyy}_{1}_{2}{3}{4}.jpg", DateTime.Now, App.globalVano.Matricula.Replace(" ", ""),
                App.globalComponente.IdComponente, App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral, App.globalParametroCadena.IdParametroCadena);
            FichaTecnicaCadenaRealm clave = Clave();
            Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(clave, 102);
            if (ficha.IsSuccess)
            {
                FichaTecnicaCadena miFicha = (FichaTecnicaCadena)ficha.Result;
                dataAccess.UpdateFichaTecnicaCadena(miFicha.IdFichaTecnicaCadena, new FichaTecnicaCadenaRealm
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
                    Texto = miFicha.Texto,
                    ConDefecto = "SI",
                    FechaRegistro = DateTime.Now.ToShortDateString(),
                    HoraRegistro = DateTime.Now.ToLongTimeString(),
                    Archivo = archivo,
                    Observaciones = TxtObservaciones
                });
            }
            else
            {
                clave.IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo;
                clave.IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle;
                clave.IdFichaTecnicaGeneral = App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral;
                clave.ConDefecto = "SI";
                clave.FechaRegistro = DateTime.Now.ToShortDateString();
                clave.HoraRegistro = DateTime.Now.ToLongTimeString();
                clave.Archivo = archivo;
                clave.Observaciones = TxtObservaciones;
                dataAccess.InsertFichaTecnicaCadena(clave, 7);
            }
            // Como en NumericoViewModel: fuera de los componentes 2 y 4 se limpia la seleccion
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
            App.globalSavedArchivo = false;
            await App.Navigator.PopAsync();
        }
        public ICommand IrComponenteCommand => new RelayCommand(IrComponente);
        async void IrComponente()
        {
            mainViewModel.Componentes = new ComponentesViewModel(App.globalVano, true);
            await navigationService.Navigate("ComponentesPage");
        }
        #endregion
        #region Methods
        void Cargar()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            Matricula = App.globalVano.Matricula;
            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;
            IsVisibleTipoCadenaPar = App.globalComponente.IdComponente == 2;
            IsVisibleTipoEstructuraPar = App.globalComponente.IdComponente == 4;
            if (IsVisibleTipoCadenaPar) TipoCadenaPar = App.globalTipoCadena.Descripcion;
            if (IsVisibleTipoEstructuraPar) TipoEstructuraPar = App.globalTipoEstructura.Descripcion;
            ComponentePar = App.globalComponente.Descripcion;
            ParCadena = App.globalParametroCadena.Descripcion;
            App.globalSavedArchivo = false;
            Response ficha = dataAccess.GetFichaTecnicaCadenaByParametros(Clave(), 102);
            if (ficha.IsSuccess)
            {
                TxtObservaciones = ((FichaTecnicaCadena)ficha.Result).Observaciones;
            }
        }
        /// <summary>
        /// Clave de la busqueda 102, la misma de NumericoViewModel.
        /// </summary>
        FichaTecnicaCadenaRealm Clave()
        {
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
