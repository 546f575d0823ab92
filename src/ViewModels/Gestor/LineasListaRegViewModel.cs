/*
 * Backs a form that creates or edits one Linea, with a picker of Regional records that both
 * constructors load through DataAccess. Edit mode copies the passed LineaLista into the fields and
 * positions the picker at that line's regional; new mode starts with empty fields and no
 * selection. Guardar checks id, Nombre, Matricula, Sigla and the chosen regional in that order and
 * stops at the first missing value with a message. It then inserts when ObjLinea is null or
 * updates by ObjLinea.IdLinea otherwise, upper-cases the text values, and pops the page only on
 * success.
 */
using System;
using System.Collections.Generic;

using GalaSoft.MvvmLight.Command;
using CylaNo.Models;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using System.Windows.Input;
using CylaNo.Services;
using CylaNo.Data;
using CylaNo.Helpers;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using CylaNo.Interfaces;
using Newtonsoft.Json;

namespace CylaNo.ViewModels.Gestor
{
    public class LineasListaRegViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        bool _isRunning;
        bool _isEnabled;
        /// <summary>
        /// Set true by the new-mode constructor and false by the edit one, for use by bindings.
        /// </summary>
        bool _isNew;

        //Variable de los controles
        int _txtIdLinea;
        string _txtNombre;
        string _txtMatricula;
        string _txtSigla;

        LineaLista _objLinea;
        string _txtOperacion;

        /// <summary>
        /// Backs SelectedRegionalPicker. Guardar saves this value as IdRegional and requires it to
        /// be above 0.
        /// </summary>
        int _selectedRegionalPicker;
        /// <summary>
        /// Index into RegionalList for the picker; -1 means nothing is selected.
        /// </summary>
        int _selectedIndexRegional;

        ObservableCollection<Regional> _regionalList;
        #endregion
        #region Controls

        #endregion
        #region Constructores

        /// <summary>
        /// New mode: ObjLinea stays null, so Guardar inserts. If GetRegionales fails, RegionalList
        /// stays null.
        /// </summary>
        public LineasListaRegViewModel()
        {
            dataAccess = new DataAccess();

            IsEnabled = true;
            TxtOperacion = "Proceso: NUEVO";
            IsNew = true;

            //Llenar valores del combo de regionales
            var listReg = dataAccess.GetRegionales();

            if (listReg.IsSuccess)
                RegionalList = new ObservableCollection<Regional>((List<Regional>)listReg.Result);

            //Linea text fields and pickers            
            TxtIdLinea = 0;
            TxtNombre = "";
            TxtMatricula = "";
            TxtSigla = "";
            // -1 leaves the picker with no selection, and _selectedRegionalPicker stays at 0 until
            // a regional is chosen.
            SelectedIndexRegional = -1;

        }
        /// <summary>
        /// Edit mode. If RegionalList could not be loaded, the loop below finds nothing and the
        /// picker opens empty.
        /// </summary>
        public LineasListaRegViewModel(LineaLista _linea) //Constructor para Editar
        {
            dataAccess = new DataAccess();

            IsEnabled = true;
            TxtOperacion = "Proceso: EDITAR";
            IsNew = false;

            //Llenar valores del combo de regionales
            var listReg = dataAccess.GetRegionales();

            if (listReg.IsSuccess)
                RegionalList = new ObservableCollection<Regional>((List<Regional>)listReg.Result);

            // _linea must not be null, because its fields are read in the next lines.
            ObjLinea = _linea;

            //Linea text fields and pickers
            TxtIdLinea = ObjLinea.IdLinea;
            TxtNombre = ObjLinea.Nombre;
            TxtMatricula = ObjLinea.Matricula;
            TxtSigla = ObjLinea.Sigla;

            // Starts at 0, so a regional id with no match still selects the first entry. With ids
            // [3, 7, 9] and IdRegional 7 the index is 1; with IdRegional 5 it stays 0, which is id
            // 3.
            int tempIndex = 0;
            for (int i = 0; i < (RegionalList?.Count ?? 0); i++)
            {
                if (RegionalList[i].IdRegional == _linea.IdRegional)
                {
                    tempIndex = i;
                    break;
                }
            }

            // Only the index is set here. Guardar reads _selectedRegionalPicker, which this
            // constructor leaves at 0, so a save passes the regional check only after
            // SelectedRegionalPicker receives a value.
            SelectedIndexRegional = tempIndex;

        }
        #endregion
        #region Commands
        /// <summary>
        /// Each read builds a new RelayCommand around the async void Guardar.
        /// </summary>
        public ICommand GuardarCommand => new RelayCommand(Guardar);
        async void Guardar()
        {
            try
            {
                //Datos obligatorios
                if (string.IsNullOrEmpty(TxtIdLinea.ToString()) || TxtIdLinea == 0)
                {
                    // Only an id of 0 stops the save here, since an int's ToString is never empty.
                    // A new line's id is the number the user typed.
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en el IdLinea.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(TxtNombre))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Nombre de la Linea.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(TxtMatricula))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Matricula de la Linea.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(TxtSigla))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Sigla de la Linea.", 100);
                    return;
                }

                // The backing field is checked, so 0 (nothing chosen) or a negative value stops
                // the save. IsRunning and IsEnabled are reset first so the form stays usable.
                if (_selectedRegionalPicker <= 0)
                {
                    IsRunning = false;
                    IsEnabled = true;
                    await Process.ShowMessage(App.TitleApp, "Seleccione una Regional", 100);
                    return;
                }

                // Insert path: IdLinea comes from TxtIdLinea and IdRegional from the picker value.
                if (ObjLinea == null)
                {
                    //Insertando datos de la nueva linea
                    var ins = dataAccess.InsertLinea(
                        new LineaRealm
                        {
                            IdLinea = TxtIdLinea,
                            Nombre = TxtNombre.ToUpper(),
                            Matricula = TxtMatricula.ToUpper(),
                            IdRegional = _selectedRegionalPicker,
                            Sigla = TxtSigla.ToUpper()

                        });

                    // This page is popped only when the save succeeds, so the form and the user's
                    // entries stay on failure.
                    if (!ins.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, ins.Message);
                    }
                    else
                    {
                        await App.Navigator.PopAsync();
                    }

                }
                else
                {
                    // The update keys on the original ObjLinea.IdLinea, not TxtIdLinea. An id
                    // edited in the field is therefore not sent here, because the LineaRealm
                    // carries no IdLinea.
                    var upd = dataAccess.UpdateLinea(ObjLinea.IdLinea,
                        new LineaRealm
                        {

                            Nombre = TxtNombre.ToUpper(),
                            Matricula = TxtMatricula.ToUpper(),
                            Sigla = TxtSigla.ToUpper(),
                            IdRegional = _selectedRegionalPicker
                        });

                    if (!upd.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, upd.Message);
                    }
                    else
                    {
                        await App.Navigator.PopAsync();
                    }
                }

            }
            catch (Exception err)
            {
                // Exceptions from any data call or from navigation are shown here, and the form
                // stays open.
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion
        #region Properties


        /// <summary>
        /// Null in new mode, which is how Guardar chooses to insert.
        /// </summary>
        public LineaLista ObjLinea
        {
            get => _objLinea;
            set
            {
                if (_objLinea != value)
                {
                    _objLinea = value;
                    OnPropertyChanged("ObjLinea");
                }
            }
        }
        /// <summary>
        /// Null when GetRegionales failed; the edit constructor's loop treats that as an empty
        /// list.
        /// </summary>
        public ObservableCollection<Regional> RegionalList
        {
            get => _regionalList;
            set
            {
                if (_regionalList != value)
                {
                    _regionalList = value;
                    OnPropertyChanged("RegionalList");
                }
            }
        }

        public int SelectedRegionalPicker
        {
            get => _selectedRegionalPicker;
            set
            {
                if (_selectedRegionalPicker != value)
                {
                    _selectedRegionalPicker = value;
                    OnPropertyChanged("SelectedRegionalPicker");
                }
            }
        }

        /// <summary>
        /// Only the new-mode constructor sets this to -1; the edit constructor sets the matched
        /// index.
        /// </summary>
        public int SelectedIndexRegional
        {
            get => _selectedIndexRegional;
            set
            {
                if (_selectedIndexRegional != value)
                {
                    _selectedIndexRegional = value;
                    OnPropertyChanged("SelectedIndexRegional");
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
                    OnPropertyChanged("IsRunning");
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
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        public bool IsNew
        {
            get => _isNew;
            set
            {

                if (_isNew != value)
                {
                    _isNew = value;
                    OnPropertyChanged("IsNew");
                }
            }
        }

        /// <summary>
        /// An int, so an empty entry cannot be held here; 0 is the value Guardar rejects.
        /// </summary>
        public int TxtIdLinea
        {
            get => _txtIdLinea;
            set
            {
                if (_txtIdLinea != value)
                {
                    _txtIdLinea = value;
                    OnPropertyChanged("TxtIdLinea");
                }
            }
        }

        public string TxtNombre
        {
            get => _txtNombre;
            set
            {
                if (_txtNombre != value)
                {
                    _txtNombre = value;
                    OnPropertyChanged("TxtNombre");
                }
            }
        }
        public string TxtMatricula
        {
            get => _txtMatricula;
            set
            {
                if (_txtMatricula != value)
                {
                    _txtMatricula = value;
                    OnPropertyChanged("TxtMatricula");
                }
            }
        }
        public string TxtSigla
        {
            get => _txtSigla;
            set
            {
                if (_txtSigla != value)
                {
                    _txtSigla = value;
                    OnPropertyChanged("TxtSigla");
                }
            }
        }

        public string TxtOperacion
        {
            get => _txtOperacion;
            set
            {
                if (_txtOperacion != value)
                {
                    _txtOperacion = value;
                    OnPropertyChanged("TxtOperacion");
                }
            }
        }
        #endregion
    }
}
