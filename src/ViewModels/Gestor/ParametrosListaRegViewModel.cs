/*
 * Backs the form that creates or edits one string parameter tied to a general technical sheet. The
 * parameterless constructor prepares an empty "NUEVO" form, and the constructor taking a
 * ParametroCadenaLista fills an "EDITAR" form from it. Both constructors load the sheet list and
 * the fixed type list, then set the starting picker positions. GuardarCommand runs Guardar, which
 * validates the fields, inserts when ObjParametro is null or updates by its id otherwise, and pops
 * the page only after the store reports success. FillTipoLista must run before GetTipoParametro,
 * which looks up type names in TipoList.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CylaNo.ViewModels.Gestor
{
    public class ParametrosListaRegViewModel : BaseViewModel
    {
        #region Atributos/Propriedades

        /// <summary>
        /// Created in each constructor; every read and write of sheets and parameters in this class
        /// goes through it.
        /// </summary>
        private DataAccess dataAccess;
        private bool _isRunning;
        private bool _isEnabled;
        /// <summary>
        /// True only from the parameterless constructor; Guardar decides between insert and update
        /// from ObjParametro, not from this flag.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// Entered by the user and sent as the key on insert; on update the key comes from
        /// ObjParametro instead.
        /// </summary>
        private int _txtIdParametro;
        private string _txtDescripcion;
        private int _txtOrden;
        /// <summary>
        /// Stays null for a new parameter; Guardar treats a non-null value as the record to update.
        /// </summary>
        private ParametroCadenaLista _objParametro;
        private string _txtOperacion;

        /// <summary>
        /// The sheet id that Guardar saves. This class never assigns it and only reads it; a value
        /// of zero or less stops the save.
        /// </summary>
        private int _selectedFichaTecnicaPicker;
        /// <summary>
        /// Position in FichaTecnicaList chosen by the constructors so the picker opens on the
        /// expected sheet.
        /// </summary>
        private int _selectedIndexFichaTecnica;
        private ObservableCollection<FichaTecnicaGeneral> _fichaTecnicaList;

        /// <summary>
        /// Matched against TipoParametro.idTipo by GetTipoParametro to get the type name saved with
        /// the record; this class only reads it.
        /// </summary>
        private int _selectedTipoPicker;
        /// <summary>
        /// Position in TipoList: 0 ("SIN TIPO") for a new parameter, or the stored type's position
        /// when editing.
        /// </summary>
        private int _selectedIndexTipo;
        private ObservableCollection<TipoParametro> _tipoList;

        public ParametroCadenaLista ObjParametro
        {
            get { return _objParametro; }
            set
            {
                if (_objParametro != value)
                {
                    _objParametro = value;
                    OnPropertyChanged(nameof(ObjParametro));
                }
            }
        }

        public ObservableCollection<TipoParametro> TipoList
        {
            get { return _tipoList; }
            set
            {
                if (_tipoList != value)
                {
                    _tipoList = value;
                    OnPropertyChanged(nameof(TipoList));
                }
            }
        }

        public ObservableCollection<FichaTecnicaGeneral> FichaTecnicaList
        {
            get { return _fichaTecnicaList; }
            set
            {
                if (_fichaTecnicaList != value)
                {
                    _fichaTecnicaList = value;
                    OnPropertyChanged(nameof(FichaTecnicaList));
                }
            }
        }

        public int SelectedFichaTecnicaPicker
        {
            get
            {
                return _selectedFichaTecnicaPicker;
            }
            set
            {
                if (_selectedFichaTecnicaPicker != value)
                {
                    _selectedFichaTecnicaPicker = value;
                    OnPropertyChanged(nameof(SelectedFichaTecnicaPicker));
                }
            }
        }

        public int SelectedIndexFichaTecnica
        {
            get
            {
                return _selectedIndexFichaTecnica;
            }
            set
            {
                if (_selectedIndexFichaTecnica != value)
                {
                    _selectedIndexFichaTecnica = value;
                    OnPropertyChanged(nameof(SelectedIndexFichaTecnica));
                }
            }
        }

        public int SelectedTipoPicker
        {
            get
            {
                return _selectedTipoPicker;
            }
            set
            {
                if (_selectedTipoPicker != value)
                {
                    _selectedTipoPicker = value;
                    OnPropertyChanged(nameof(SelectedTipoPicker));
                }
            }
        }

        public int SelectedIndexTipo
        {
            get
            {
                return _selectedIndexTipo;
            }
            set
            {
                if (_selectedIndexTipo != value)
                {
                    _selectedIndexTipo = value;
                    OnPropertyChanged(nameof(SelectedIndexTipo));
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
                    OnPropertyChanged(nameof(IsRunning));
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
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (_isNew != value)
                {
                    _isNew = value;
                    OnPropertyChanged(nameof(IsNew));
                }
            }
        }

        public int TxtIdParametro
        {
            get { return _txtIdParametro; }
            set
            {
                if (_txtIdParametro != value)
                {
                    _txtIdParametro = value;
                    OnPropertyChanged(nameof(TxtIdParametro));
                }
            }
        }

        public string TxtDescripcion
        {
            get { return _txtDescripcion; }
            set
            {
                if (_txtDescripcion != value)
                {
                    _txtDescripcion = value;
                    OnPropertyChanged(nameof(TxtDescripcion));
                }
            }
        }

        public int TxtOrden
        {
            get { return _txtOrden; }
            set
            {
                if (_txtOrden != value)
                {
                    _txtOrden = value;
                    OnPropertyChanged(nameof(TxtOrden));
                }
            }
        }

        public string TxtOperacion
        {
            get { return _txtOperacion; }
            set
            {
                if (_txtOperacion != value)
                {
                    _txtOperacion = value;
                    OnPropertyChanged(nameof(TxtOperacion));
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts the new-parameter form with an empty description, a zero id and order, and the
        /// type at position 0.
        /// </summary>
        public ParametrosListaRegViewModel()
        {
            dataAccess = new DataAccess();

            IsEnabled = true;
            TxtOperacion = "Proceso: NUEVO";
            IsNew = true;
            TxtIdParametro = 0;
            TxtDescripcion = "";
            TxtOrden = 0;

            // If the query fails FichaTecnicaList stays null, the loop below finds nothing and the
            // picker opens empty.
            var responseFichasTecnicas = dataAccess.GetFichasTecnicasGeneral();
            if (responseFichasTecnicas.IsSuccess)
                FichaTecnicaList = new ObservableCollection<FichaTecnicaGeneral>((List<FichaTecnicaGeneral>)responseFichasTecnicas.Result);

            // Preselects the sheet whose id matches App.idxSelectFichaTecnicaGeneral_Gestor, which
            // ParametrosListaViewModel sets from its picker. With no match, idx stays 0 and the
            // first sheet is shown. Example: sheet ids [3, 7, 9] with a global of 7 give index 1.
            var idx = 0;
            for (int i = 0; i < (FichaTecnicaList?.Count ?? 0); i++)
            {
                if (FichaTecnicaList[i].IdFichaTecnicaGeneral == App.idxSelectFichaTecnicaGeneral_Gestor)
                {
                    idx = i; break;
                }
            }

            SelectedIndexFichaTecnica = idx;

            // Builds TipoList before the index is set, so that index 0 refers to an existing item.
            FillTipoLista();

            SelectedIndexTipo = 0;
        }

        /// <summary>
        /// Starts the edit form from an existing parameter; _parametro must not be null, because
        /// its fields are read straight away.
        /// </summary>
        public ParametrosListaRegViewModel(ParametroCadenaLista _parametro)
        {
            dataAccess = new DataAccess();

            IsEnabled = true;
            TxtOperacion = "Proceso: EDITAR";
            IsNew = false;

            ObjParametro = _parametro;

            TxtIdParametro = ObjParametro.IdParametroCadena;
            TxtDescripcion = ObjParametro.Descripcion;
            TxtOrden = ObjParametro.Orden;

            var responseFichasTecnicas = dataAccess.GetFichasTecnicasGeneral();
            if (responseFichasTecnicas.IsSuccess)
                FichaTecnicaList = new ObservableCollection<FichaTecnicaGeneral>((List<FichaTecnicaGeneral>)responseFichasTecnicas.Result);

            // Same lookup as in the new form, but keyed on the parameter's own sheet id instead of
            // the global selection.
            var idx = 0;
            for (int i = 0; i < (FichaTecnicaList?.Count ?? 0); i++)
            {
                if (FichaTecnicaList[i].IdFichaTecnicaGeneral == _parametro.IdFichaTecnicaGeneral)
                {
                    idx = i; break;
                }
            }

            SelectedIndexFichaTecnica = idx;

            // Must run before the loop below, which reads TipoList.Count.
            FillTipoLista();

            // Exact, case-sensitive text match on the stored type. A type that is not one of the
            // five names, or is stored in other casing, selects position 0. Example: Tipo "LISTA"
            // gives idxTipo 3.
            var idxTipo = 0;
            for (int i = 0; i < TipoList.Count; i++)
            {
                if (TipoList[i].Tipo == ObjParametro.Tipo)
                {
                    idxTipo = i; break;
                }
            }

            SelectedIndexTipo = idxTipo;
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new RelayCommand wrapping Guardar is built on each get.
        /// </summary>
        public System.Windows.Input.ICommand GuardarCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Guardar); }
        }

        /// <summary>
        /// async void, so exceptions surface only in the catch below, which shows them as a
        /// message. The checks run in order, and the first one that fails shows its message and
        /// stops the save.
        /// </summary>
        private async void Guardar()
        {
            try
            {
                // A zero id counts as missing; negative ids pass this check.
                if (string.IsNullOrEmpty(TxtIdParametro.ToString()) || TxtIdParametro == 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en el IdParametro.", 100);
                    return;
                }

                if (string.IsNullOrEmpty(TxtDescripcion))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Descripción del parametro.", 100);
                    return;
                }

                // Same rule for the order: zero is refused and negatives pass.
                if (string.IsNullOrEmpty(TxtOrden.ToString()) || TxtOrden == 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Orden del parametro.", 100);
                    return;
                }

                // Reads the backing field of the picker value; zero or less means no sheet is
                // chosen. IsRunning and IsEnabled are reset here so the form stays usable.
                if (_selectedFichaTecnicaPicker <= 0)
                {
                    IsRunning = false;
                    IsEnabled = true;
                    await Process.ShowMessage(App.TitleApp, "Seleccione una Ficha tecnica", 100);
                    return;
                }

                if (ObjParametro == null)
                {
                    #region Insert

                    // The description is stored upper-cased. The type name comes from
                    // SelectedTipoPicker through GetTipoParametro, and an id with no match stores
                    // an empty string.
                    var response = dataAccess.InsertParametroCadena(
                        new ParametroCadenaRealm
                        {
                            IdParametroCadena = TxtIdParametro,
                            Descripcion = TxtDescripcion.ToUpper(),
                            Orden = TxtOrden,
                            IdFichaTecnicaGeneral = SelectedFichaTecnicaPicker,
                            Tipo = GetTipoParametro(SelectedTipoPicker)
                        }
                    );
                    if (!response.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, response.Message);
                    }
                    else
                    {
                        // Closes the form only on success, so after a failure the user keeps the
                        // entered values.
                        await App.Navigator.PopAsync();
                    }
                    #endregion
                }
                else
                {
                    #region Update

                    // The key is taken from ObjParametro and passed separately, so the id typed
                    // into TxtIdParametro is not applied on update.
                    var response = dataAccess.UpdateParametroCadena(
                        ObjParametro.IdParametroCadena,
                        new ParametroCadenaRealm
                        {
                            Descripcion = TxtDescripcion.ToUpper(),
                            Orden = TxtOrden,
                            IdFichaTecnicaGeneral = SelectedFichaTecnicaPicker,
                            Tipo = GetTipoParametro(SelectedTipoPicker)
                        }
                    );
                    if (!response.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, response.Message);
                    }
                    else
                    {
                        await App.Navigator.PopAsync();
                    }
                    #endregion
                }
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

        #endregion

        #region Metodos y Funciones

        /// <summary>
        /// Builds a new collection of five fixed types whose idTipo equals their position,
        /// replacing any previous list and raising the change; returns that same list.
        /// </summary>
        private ObservableCollection<TipoParametro> FillTipoLista()
        {
            TipoList = new ObservableCollection<TipoParametro>();

            TipoList.Add(new TipoParametro { idTipo = 0, Tipo = "SIN TIPO" });
            TipoList.Add(new TipoParametro { idTipo = 1, Tipo = "NUMERICO" });
            TipoList.Add(new TipoParametro { idTipo = 2, Tipo = "TEXTO" });
            TipoList.Add(new TipoParametro { idTipo = 3, Tipo = "LISTA" });
            TipoList.Add(new TipoParametro { idTipo = 4, Tipo = "ARCHIVO" });

            return TipoList;
        }

        /// <summary>
        /// Scans all of TipoList without stopping early; because the ids are unique, at most one
        /// entry matches. Example: idTipo 2 returns "TEXTO" and idTipo 7 returns "".
        /// </summary>
        private string GetTipoParametro(int idTipo)
        {
            var retorno = "";

            foreach (var itemTp in TipoList)
            {
                if (itemTp.idTipo == idTipo)
                {
                    retorno = itemTp.Tipo;
                }
            }
            return retorno;
        }

        #endregion
    }
}
