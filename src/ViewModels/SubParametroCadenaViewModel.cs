/*
 * Shows the sub-parameters that belong to one chain parameter chosen on the previous screen. The
 * constructor fills the header from App globals. It shows the chain type or the structure type,
 * depending on whether the current component is 2 or 4, and then loads the list through
 * ObtenerDatos. The list comes from reading every sub-parameter and keeping those whose
 * IdParametroCadena matches the parameter passed in.
 */
using Acr.UserDialogs;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CylaNo.ViewModels
{
    public class SubParametroCadenaViewModel : BaseViewModel
    {
        #region Atributos
        private DataAccess dataAccess;
        private bool _isRunning;
        private bool _isEnabled;
        private string _matricula, _ordenTrabajoPar, _tipoCadenaPar, _tipoEstructuraPar;
        private string _componentePar;
        private bool _isVisibleTipoCadenaPar, _isVisibleTipoEstructuraPar;
        private string _auxParametro;
        private MainViewModel mainViewModel;
        private ParametroCadena _objParCadena;
        private ObservableCollection<SubParametroCadena> _listaSubParCadena;
        #endregion
        #region Constructores
        /// <summary>
        /// Sets no parameter and loads nothing, so ListaSubParCadena stays null on this instance.
        /// </summary>
        public SubParametroCadenaViewModel()
        {
            dataAccess = new DataAccess();
            IsEnabled = true;
            mainViewModel = MainViewModel.GetInstance();
        }

        /// <summary>
        /// Expects App.globalVano, App.globalOrdenTrabajo and App.globalComponente to be set. For
        /// component 2 it also needs App.globalTipoCadena, and for 4 App.globalTipoEstructura; the
        /// pickers in ParametroCadenaViewModel fill those.
        /// </summary>
        public SubParametroCadenaViewModel(ParametroCadena _parCadena)
        {
            dataAccess = new DataAccess();
            IsEnabled = true;
            mainViewModel = MainViewModel.GetInstance();
            ObjParCadena = _parCadena;
            // The chosen parameter is kept whole because ObtenerDatos filters by its
            // IdParametroCadena and names its Descripcion in the empty-result message.
            AuxParametro = _parCadena.Descripcion;
            #region Datos de Ficha Parametro
            Matricula = App.globalVano.Matricula;
            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;

            // Only one type label is shown: the chain type for component 2, the structure type for
            // 4, and neither for any other component.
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
            #endregion
            // Runs last, so the header and ObjParCadena are set before the list is filtered
            // against them.
            ObtenerDatos();
        }
        #endregion
        #region Propiedades
        public ParametroCadena ObjParCadena
        {
            get => _objParCadena;
            set
            {
                if (_objParCadena != value)
                {
                    _objParCadena = value;
                    OnPropertyChanged();
                }
            }
        }

        public ObservableCollection<SubParametroCadena> ListaSubParCadena
        {
            get => _listaSubParCadena;
            set
            {
                if (_listaSubParCadena != value)
                {
                    _listaSubParCadena = value;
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

        #endregion

        #region Propiedades - FichaParametro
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

        public string TipoEstructuraPar
        {
            get => _tipoEstructuraPar;
            set
            {
                if (_tipoEstructuraPar != value)
                {
                    _tipoEstructuraPar = value;
                    OnPropertyChanged();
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

        public bool IsVisibleTipoCadenaPar
        {
            get => _isVisibleTipoCadenaPar;
            set
            {
                if (_isVisibleTipoCadenaPar != value)
                {
                    _isVisibleTipoCadenaPar = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsVisibleTipoEstructuraPar
        {
            get => _isVisibleTipoEstructuraPar;
            set
            {
                if (_isVisibleTipoEstructuraPar != value)
                {
                    _isVisibleTipoEstructuraPar = value;
                    OnPropertyChanged();
                }
            }
        }
        public string AuxParametro
        {
            get { return _auxParametro; }
            set
            {
                if (_auxParametro != value)
                {
                    _auxParametro = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads all sub-parameters and keeps those of ObjParCadena. An empty result shows a
        /// message naming the parameter, a failed read shows the data layer's message, and an
        /// exception is shown with code 500.
        /// </summary>
        private async void ObtenerDatos()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando datos...");
                // Reset before the read, so a failed or empty load leaves an empty list rather
                // than the previous one.
                ListaSubParCadena = new ObservableCollection<SubParametroCadena>();
                Response res = dataAccess.GetSubParametroCadenas();
                // Hidden before either message below, so no mask stays over it while it waits.
                UserDialogs.Instance.HideLoading();
                if (res.IsSuccess)
                {
                    // Filtering happens in memory after every sub-parameter is fetched; for a
                    // parameter with id 4, only rows with IdParametroCadena 4 are kept.
                    List<SubParametroCadena> listParCadBD = ((List<SubParametroCadena>)res.Result).Where(z => z.IdParametroCadena == ObjParCadena.IdParametroCadena).ToList();
                    if (listParCadBD.Count > 0)
                    {
                        foreach (SubParametroCadena item in listParCadBD)
                        {
                            ListaSubParCadena.Add(item);
                        }
                    }
                    else
                        await Process.ShowMessage(App.TitleApp, $"No se encontraron registros de SubParametros con el Parametro: {ObjParCadena.Descripcion}");
                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message);
            }
            catch (Exception ex)
            {
                // Hidden again here because the exception may be thrown before the hide that
                // follows the read.
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);

            }
        }
    }
}
