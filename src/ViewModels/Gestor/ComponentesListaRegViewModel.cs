/*
 * Backs a form that creates or edits one Componente. The parameterless constructor starts a new
 * record, and the other constructor loads an existing record's description for editing. Guardar
 * requires a non-empty description and upper-cases it. It then inserts when ObjComponente is null
 * or updates the record with ObjComponente's id otherwise, and it pops the page only after the
 * data call reports success.
 */
using System;

using GalaSoft.MvvmLight.Command;
using CylaNo.Models;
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
    public class ComponentesListaRegViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Created by each constructor; every insert and update in Guardar goes through it.
        /// </summary>
        DataAccess dataAccess;
        bool _isRunning;
        bool _isEnabled;
        string _txtDescripcion;
        Componente _objComponente;
        string _txtOperacion;
        #endregion
        #region Controls

        #endregion
        #region Constructores
        /// <summary>
        /// New mode: ObjComponente stays null, and that null is what makes Guardar insert instead
        /// of update.
        /// </summary>
        public ComponentesListaRegViewModel()
        {
            dataAccess = new DataAccess();

            //componente text fields and pickers
            IsEnabled = true;
            TxtOperacion = "Proceso: NUEVO";
            TxtDescripcion = "";
        }
        /// <summary>
        /// Edit mode: _componente must not be null, because its Descripcion is read right away, and
        /// its IdComponente later picks the record to update.
        /// </summary>
        public ComponentesListaRegViewModel(Componente _componente) //Constructor para Editar
        {
            dataAccess = new DataAccess();

            IsEnabled = true;
            TxtOperacion = "Proceso: EDITAR";

            ObjComponente = _componente;

            TxtDescripcion = ObjComponente.Descripcion;
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each read of the property builds a new RelayCommand. Guardar is async void, so its
        /// errors are handled by its own catch, not by the caller.
        /// </summary>
        public ICommand GuardarCommand => new RelayCommand(Guardar);
        async void Guardar()
        {
            try
            {
                //Datos obligatorios
                if (string.IsNullOrEmpty(TxtDescripcion))
                {
                    // A null or empty description ends the save before any data call.
                    // Whitespace-only text passes IsNullOrEmpty and is saved as is.
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en descripcion del Componente.");
                    return;
                }

                
                // Null means new mode. The insert sends IdComponente 0 and an upper-cased
                // description, so "tornillo" is stored as "TORNILLO".
                if (ObjComponente == null)
                {
                    //Insertando datos del nuevo componente
                    var ins = dataAccess.InsertComponente(
                        new ComponenteRealm
                        {
                            IdComponente = 0,
                            Descripcion = TxtDescripcion.ToUpper()
                        });

                    if (!ins.IsSuccess)
                    {
                        // A failed insert or update shows its message and keeps the page open, so
                        // the user's input stays for another try.
                        await Process.ShowMessage(App.TitleApp, ins.Message);
                        return;
                    }

                }
                else
                {
                    // The ComponenteRealm carries only Descripcion. The record to change is chosen
                    // by the id passed as the first argument.
                    var upd = dataAccess.UpdateComponente(
                        ObjComponente.IdComponente,
                        new ComponenteRealm
                        {
                            Descripcion = TxtDescripcion.ToUpper()
                        });

                    if (!upd.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, upd.Message);
                        return;
                    }
                }

                // Reached only after a successful insert or update; it returns to the previous
                // page.
                await App.Navigator.PopAsync();

            }
            catch (Exception err)
            {
                // Exceptions from the data calls, the dialogs or navigation all end here, and the
                // form stays open.
                await Process.ShowErrorMessage(err, 500);
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Set only by the edit constructor. Its null or non-null state selects insert or update in
        /// Guardar.
        /// </summary>
        public Componente ObjComponente
        {
            get => _objComponente;
            // The equality check skips redundant PropertyChanged events; the other properties use
            // the same pattern.
            set
            {
                if (_objComponente != value)
                {
                    _objComponente = value;
                    OnPropertyChanged("ObjComponente");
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

        public string TxtDescripcion
        {
            get => _txtDescripcion;
            set
            {
                if (_txtDescripcion != value)
                {
                    _txtDescripcion = value;
                    OnPropertyChanged("TxtDescripcion");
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
