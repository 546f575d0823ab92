/*
 * Backs a form that creates or edits one sub-parameter record. The parameterless constructor
 * starts a blank record, and the constructor taking a SubParametroCadenaLista fills the fields
 * from that record for editing. Both constructors load the technical-sheet list, the parameters of
 * the current sheet and a fixed list of five types. Choosing a sheet through
 * SelectedFichaTecnicaPicker writes its id into the shared App.idxSelectFichaTecnicaGeneral_Gestor
 * and reloads the parameters, because FillParametros reads that shared value. Guardar validates
 * the form, then inserts when ObjSubParametro is null or updates by its id, and closes the page on
 * success.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace CylaNo.ViewModels.Gestor
{
    public class SubParametrosListaRegViewModel : BaseViewModel
    {
        #region Attributes        
        DataAccess dataAccess;
        bool _isRunning;
        bool _isEnabled;
        bool _isNew;

        int _txtIdSubParametro;
        int _txtIdParametro;
        string _txtDescripcion;
        int _txtOrden;
        /// <summary>
        /// Null for a new record and set only by the edit constructor. Guardar uses it to choose
        /// between insert and update.
        /// </summary>
        SubParametroCadenaLista _objSubParametro;
        string _txtOperacion;
        /// <summary>
        /// The ...Picker fields hold selected ids: sheet id, IdParametroCadena and idTipo. The
        /// ...Index fields hold positions in the matching lists. The constructors find each
        /// position by searching the list for the id.
        /// </summary>
        int _selectedFichaTecnicaPicker;
        int _selectedIndexFichaTecnica;
        ObservableCollection<FichaTecnicaGeneral> _fichaTecnicaList;
        int _selectedTipoPicker;
        int _selectedIndexTipo;
        ObservableCollection<TipoParametro> _tipoList;
        int _selectedParametroPicker;
        int _selectedIndexParametro;
        ObservableCollection<ParametroCadena> _parametroList;
        #endregion
        #region Contructors
        public SubParametrosListaRegViewModel()
        {
            dataAccess = new DataAccess();
            IsEnabled = true;
            this.TxtOperacion = "Proceso: NUEVO";
            IsNew = true;
            this.TxtIdSubParametro = 0;
            this.TxtIdParametro = 0;
            this.TxtDescripcion = "";
            this.TxtOrden = 0;

            #region Ficha Tecnica list
            // When this query fails, FichaTecnicaList stays null and the selected index falls back
            // to 0.
            var rsFichaTecnica = dataAccess.GetFichasTecnicasGeneral();
            if (rsFichaTecnica.IsSuccess)
                FichaTecnicaList = new ObservableCollection<FichaTecnicaGeneral>((List<FichaTecnicaGeneral>)rsFichaTecnica.Result);
            // Finds the position of the sheet whose id equals the shared App value, or uses 0 when
            // none matches. For example, sheet ids [3, 7, 9] with the shared value 7 give index 1.
            int idx = 0;
            if (FichaTecnicaList != null)
            {
                for (int i = 0; i < FichaTecnicaList.Count; i++)
                {
                    if (FichaTecnicaList[i].IdFichaTecnicaGeneral == App.idxSelectFichaTecnicaGeneral_Gestor)
                    {
                        idx = i;
                        break;
                    }
                }
            }
            this.SelectedIndexFichaTecnica = idx;
            #endregion
            #region Parametro list            
            // SelectedParametroPicker is still 0 at this point, so the index becomes 0 unless some
            // parameter has id 0.
            FillParametros();            
            #endregion
            #region Tipo lista
            FillTipoLista();
            // Index 0 is the SIN TIPO entry in the list FillTipoLista builds.
            this.SelectedIndexTipo = 0;
            #endregion         
        }
        /// <summary>
        /// Replaces ParametroList with the parameters of the sheet held in the shared App value. It
        /// then sets SelectedIndexParametro to the position of SelectedParametroPicker, or 0 when
        /// that id is absent. The list is first reset to an empty collection, so a failed query
        /// leaves no entries rather than the previous sheet's parameters.
        /// </summary>
        private void FillParametros()
        {
            try
            {
                #region Parametro list
                this.ParametroList = new ObservableCollection<ParametroCadena>();
                var rsParametros = this.dataAccess.GetParametroCadenasFichaGral(App.idxSelectFichaTecnicaGeneral_Gestor);
                if (rsParametros.IsSuccess)
                    this.ParametroList = new ObservableCollection<ParametroCadena>((List<ParametroCadena>)rsParametros.Result);
                int idx = 0;
                if (this.ParametroList != null)
                {
                    for (int i = 0; i < this.ParametroList.Count; i++)
                    {
                        if (this.ParametroList[i].IdParametroCadena == this.SelectedParametroPicker)
                        {
                            idx = i;
                            break;
                        }
                    }
                }
                this.SelectedIndexParametro = idx;                                         
                #endregion
            }
            catch (Exception e)
            {                
                // The new exception carries only the message. Neither constructor nor the
                // SelectedFichaTecnicaPicker setter catches it, so it reaches whoever triggered
                // the load.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Fills the form from an existing record. Each picker is positioned on that record's
        /// sheet, parameter and type.
        /// </summary>
        public SubParametrosListaRegViewModel(SubParametroCadenaLista _subParametro)
        {
            dataAccess = new DataAccess();
            IsEnabled = true;
            this.TxtOperacion = "Proceso: EDITAR";
            IsNew = false;
            ObjSubParametro = _subParametro;

            this.TxtIdSubParametro = ObjSubParametro.IdSubParametroCadena;
            this.TxtIdParametro = ObjSubParametro.IdParametroCadena;
            this.TxtDescripcion = ObjSubParametro.Descripcion;
            this.TxtOrden = ObjSubParametro.Orden;
            #region Ficha Tecnica list
            var rsFichaTecnica = dataAccess.GetFichasTecnicasGeneral();                    
            if (rsFichaTecnica.IsSuccess)
                FichaTecnicaList = new ObservableCollection<FichaTecnicaGeneral>((List<FichaTecnicaGeneral>)rsFichaTecnica.Result);
            int idx = 0;
            if (FichaTecnicaList != null)
            {
                for (int i = 0; i < FichaTecnicaList.Count; i++)
                {
                    // Matches against the record's own sheet id rather than the shared App value.
                    // FillParametros below still filters by the shared App value.
                    if (FichaTecnicaList[i].IdFichaTecnicaGeneral == _subParametro.IdFichaTecnicaGeneral)
                    {
                        idx = i;
                        break;
                    }
                }
            }
            this.SelectedIndexFichaTecnica = idx;
            #endregion

            #region Parametro list
            // Set through the field before FillParametros runs, so the record's parameter is found
            // and its position becomes SelectedIndexParametro.
            this._selectedParametroPicker = ObjSubParametro.IdParametroCadena;
            FillParametros();
            #endregion

            #region Tipo lista
            FillTipoLista();
            int idt = 0;
            // Matches by type text, so a stored Tipo that is not one of the five names leaves
            // index 0 (SIN TIPO). An empty string is one example.
            for (int i = 0; i < this.TipoList.Count; i++)
            {
                if (this.TipoList[i].Tipo == this.ObjSubParametro.Tipo)
                {
                    idt = i;
                    break;
                }
            }
            // Assigned through the field, so no property change is raised for the type index here.
            this._selectedIndexTipo = idt;
            #endregion
        }
        #endregion
        #region Commands
        public ICommand GuardarCommand
        {
            get { return new RelayCommand(Guardar); }
        }
        /// <summary>
        /// Checks the id, description, order, sheet and parameter in that order. It stops at the
        /// first failure and shows that failure's message.
        /// </summary>
        private async void Guardar()
        {
            try
            {                
                // An int's ToString is never empty, so only the zero check matters here. Zero
                // counts as missing, as it does for Orden below.
                if (string.IsNullOrEmpty(TxtIdSubParametro.ToString()) || TxtIdSubParametro == 0)
                {
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Es necesario un valor en el IdSubParametro.", 100);
                    return;
                }                               
                if (string.IsNullOrEmpty(TxtDescripcion))
                {
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Es necesario un valor en Descripción del Sub Parametro.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(TxtOrden.ToString()) || TxtOrden == 0)
                {
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Es necesario un valor en Orden del Sub Parametro.", 100);
                    return;
                }              
                // A sheet id of zero or below counts as no sheet chosen.
                if (this._selectedFichaTecnicaPicker <= 0)
                {
                    this.IsRunning = false;
                    this.IsEnabled = true;
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Seleccione una Ficha tecnica", 100);
                    return;
                }
                if (this.SelectedParametroPicker <= 0)
                {
                    this.IsRunning = false;
                    this.IsEnabled = true;
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Seleccione un Parámetro", 100);
                    return;
                }
                if (this.ObjSubParametro == null)
                {
                    // A new record takes the id typed into the form. The description is stored in
                    // upper case, and the type is stored as its text, looked up from the selected
                    // idTipo.
                    Response ins = dataAccess.InsertSubParametroCadena(new SubParametroCadenaRealm
                    {                        
                        IdSubParametroCadena = this.TxtIdSubParametro,
                        IdParametroCadena = this.SelectedParametroPicker,
                        Descripcion = this.TxtDescripcion.ToUpper(),
                        Orden = this.TxtOrden,
                        Tipo = GetTipoParametro(this.SelectedTipoPicker)
                    });

                    if (!ins.IsSuccess)
                    {
                        await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, ins.Message);
                    }
                    else
                    {
                        // The page is popped only after a successful insert. On failure, the
                        // storage message is shown and the form stays open.
                        await App.Navigator.PopAsync();
                    }                   
                }
                else
                {
                    // The update is keyed by the original record's id. The new values omit
                    // IdSubParametroCadena, so a changed id in the form is not applied.
                    Response upd = dataAccess.UpdateSubParametroCadena(this.ObjSubParametro.IdSubParametroCadena, new SubParametroCadenaRealm
                    {                        
                        IdParametroCadena = this.SelectedParametroPicker,
                        Descripcion = this.TxtDescripcion.ToUpper(),
                        Orden = this.TxtOrden,
                        Tipo = GetTipoParametro(this.SelectedTipoPicker)
                    });
                    
                    if (!upd.IsSuccess)
                    {
                        await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, upd.Message);
                    }
                    else
                    {                        
                        // As with an insert, the page closes only when the update succeeds.
                        await App.Navigator.PopAsync();                        
                    }
                }
            }
            catch (Exception err)
            {
                await CylaNo.Helpers.Process.ShowErrorMessage(err, 500);
            }
        } 
        #endregion
        #region Properties
        public SubParametroCadenaLista ObjSubParametro
        {
            get { return _objSubParametro; }
            set
            {
                if (_objSubParametro != value)
                {
                    this._objSubParametro = value;
                    OnPropertyChanged(nameof(ObjSubParametro));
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
                    this._tipoList = value;
                    OnPropertyChanged(nameof(TipoList));
                }
            }
        }
        public ObservableCollection<ParametroCadena> ParametroList
        {
            get { return this._parametroList; }
            set
            {
                if (this._parametroList != value)
                {
                    this._parametroList = value;
                    OnPropertyChanged(nameof(ParametroList));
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
                    this._fichaTecnicaList = value;
                    OnPropertyChanged(nameof(FichaTecnicaList));
                }
            }
        }
        /// <summary>
        /// Besides notifying, a change stores the id in the shared App value and reloads the
        /// parameters for that sheet. The reload keeps SelectedParametroPicker and selects its
        /// position when it belongs to the new sheet, otherwise index 0.
        /// </summary>
        public int SelectedFichaTecnicaPicker
        {
            get { return _selectedFichaTecnicaPicker; }
            set
            {
                if (_selectedFichaTecnicaPicker != value)
                {
                    this._selectedFichaTecnicaPicker = value;
                    OnPropertyChanged(nameof(SelectedFichaTecnicaPicker));
                    App.idxSelectFichaTecnicaGeneral_Gestor = _selectedFichaTecnicaPicker;                    
                    FillParametros();
                }
            }
        }
        public int SelectedIndexFichaTecnica
        {
            get { return _selectedIndexFichaTecnica; }
            set
            {
                if (_selectedIndexFichaTecnica != value)
                {
                    this._selectedIndexFichaTecnica = value;
                    OnPropertyChanged(nameof(SelectedIndexFichaTecnica));
                }
            }
        }
        /// <summary>
        /// Changing the id does not move SelectedIndexParametro. Only FillParametros recomputes
        /// that index.
        /// </summary>
        public int SelectedParametroPicker
        {
            get { return _selectedParametroPicker; }
            set
            {
                if (_selectedParametroPicker != value)
                {
                    this._selectedParametroPicker = value;
                    OnPropertyChanged(nameof(SelectedParametroPicker));
                }
            }
        }
        public int SelectedIndexParametro
        {
            get { return _selectedIndexParametro; }
            set
            {
                if (_selectedIndexParametro != value)
                {
                    this._selectedIndexParametro = value;
                    OnPropertyChanged(nameof(SelectedIndexParametro));
                }
            }
        }
        /// <summary>
        /// Holds an idTipo value from 0 to 4, which Guardar turns into the type text through
        /// GetTipoParametro.
        /// </summary>
        public int SelectedTipoPicker
        {
            get { return _selectedTipoPicker; }
            set
            {
                if (_selectedTipoPicker != value)
                {
                    this._selectedTipoPicker = value;
                    OnPropertyChanged(nameof(SelectedTipoPicker));                    
                }
            }
        }
        public int SelectedIndexTipo
        {
            get { return _selectedIndexTipo; }
            set
            {
                if (_selectedIndexTipo != value)
                {
                    this._selectedIndexTipo = value;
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
                    this._isRunning = value;
                    OnPropertyChanged(nameof(IsRunning));
                }
            }
        }
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (this._isEnabled != value)
                {
                    this._isEnabled = value;
                    this.OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (this._isNew != value)
                {
                    this._isNew = value;
                    this.OnPropertyChanged(nameof(IsNew));
                }
            }
        }
        public int TxtIdSubParametro
        {
            get { return _txtIdSubParametro; }
            set
            {
                if (_txtIdSubParametro != value)
                {
                    this._txtIdSubParametro = value;
                    OnPropertyChanged(nameof(TxtIdSubParametro));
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
                    this._txtIdParametro = value;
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
                    this._txtDescripcion = value;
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
                    this._txtOrden = value;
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
                    this._txtOperacion = value;
                    OnPropertyChanged(nameof(TxtOperacion));
                }
            }
        }
        #endregion
        #region TipoParametro
        /// <summary>
        /// Builds the fixed type list, where each idTipo equals the entry's position (0 to 4), and
        /// assigns it to TipoList. The list is also returned, but the constructors ignore the
        /// return value.
        /// </summary>
        ObservableCollection<TipoParametro> FillTipoLista()
        {
            TipoList = new ObservableCollection<TipoParametro>();
            TipoList.Add(new TipoParametro() { idTipo = 0, Tipo = "SIN TIPO" });
            TipoList.Add(new TipoParametro() { idTipo = 1, Tipo = "NUMERICO" });
            TipoList.Add(new TipoParametro() { idTipo = 2, Tipo = "TEXTO" });
            TipoList.Add(new TipoParametro() { idTipo = 3, Tipo = "LISTA" });
            TipoList.Add(new TipoParametro() { idTipo = 4, Tipo = "ARCHIVO" });
            return TipoList;
        }
        /// <summary>
        /// Get TipoParametro selected param is idTipoParametro
        /// </summary>
        string GetTipoParametro(int idTipo)
        {
            // Scans the whole list and returns the text of the entry with this id, or an empty
            // string when none matches. For example, 2 gives TEXTO and 7 gives an empty string.
            string res = "";
            foreach (TipoParametro tipo in TipoList)
            {
                if (tipo.idTipo == idTipo)
                {
                    res = tipo.Tipo;
                }
            }
            return res;
        }
        #endregion
    }    
}
