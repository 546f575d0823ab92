/*
 * Backs the form that creates or edits a regional with a Nombre and a Sigla. The parameterless
 * constructor starts a "NUEVO" form, and the other constructor copies an existing Regional into an
 * "EDITAR" form. Guardar checks that both fields are filled, upper-cases them, and inserts when
 * ObjRegional is null or updates by its IdRegional otherwise. It then pops the page.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using System;

namespace CylaNo.ViewModels.Gestor
{
    public class RegionalesListaRegViewModel : BaseViewModel
    {
        #region Atributos/Propriedades

        private DataAccess dataAccess;
        private bool _isRunning;
        private bool _isEnabled;
        private string _txtNombre;
        private string _txtSigla;
        /// <summary>
        /// Null for a new regional; Guardar uses it to choose between insert and update.
        /// </summary>
        private Regional _objRegional;
        private string _txtOperacion;

        public Regional ObjRegional
        {
            get { return _objRegional; }
            set
            {
                if (_objRegional != value)
                {
                    _objRegional = value;
                    OnPropertyChanged(nameof(ObjRegional));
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

        public string TxtNombre
        {
            get { return _txtNombre; }
            set
            {
                if (_txtNombre != value)
                {
                    _txtNombre = value;
                    OnPropertyChanged(nameof(TxtNombre));
                }
            }
        }

        public string TxtSigla
        {
            get { return _txtSigla; }
            set
            {
                if (_txtSigla != value)
                {
                    _txtSigla = value;
                    OnPropertyChanged(nameof(TxtSigla));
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
        /// Starts with empty strings rather than null, so the entry fields begin blank.
        /// </summary>
        public RegionalesListaRegViewModel()
        {
            dataAccess = new DataAccess();

            IsEnabled = true;
            TxtOperacion = "Proceso: NUEVO";
            TxtNombre = "";
            TxtSigla = "";
        }

        /// <summary>
        /// _regional must not be null, because its Nombre and Sigla are read straight away.
        /// </summary>
        public RegionalesListaRegViewModel(Regional _regional)
        {
            dataAccess = new DataAccess();

            IsEnabled = true;

            ObjRegional = _regional;

            TxtOperacion = "Proceso: EDITAR";

            TxtNombre = ObjRegional.Nombre;
            TxtSigla = ObjRegional.Sigla;
        }

        #endregion


        #region Commands

        public System.Windows.Input.ICommand GuardarCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Guardar); }
        }

        /// <summary>
        /// async void, so errors reach only the catch below. Null or empty fields stop the save
        /// with a message before any write, while text made only of spaces passes.
        /// </summary>
        private async void Guardar()
        {
            try
            {
                if (string.IsNullOrEmpty(TxtNombre))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Nombre de la Regional.");
                    return;
                }

                if (string.IsNullOrEmpty(TxtSigla))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Sigla de la Regional.");
                    return;
                }

                if (ObjRegional == null)
                {
                    #region Insert

                    // IdRegional is sent as 0, leaving the stored key to InsertRegional.
                    var response = dataAccess.InsertRegional(
                        new RegionalRealm
                        {
                            IdRegional = 0,
                            Nombre = TxtNombre.ToUpper(),
                            Sigla = TxtSigla.ToUpper()
                        }
                    );
                    if (!response.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, response.Message);
                    }
                    #endregion
                }
                else
                {
                    #region Update

                    // The key comes from ObjRegional, and the record carries only the new text.
                    var response = dataAccess.UpdateRegional(
                        ObjRegional.IdRegional,
                        new RegionalRealm
                        {
                            Nombre = TxtNombre.ToUpper(),
                            Sigla = TxtSigla.ToUpper()
                        }
                    );
                    if (!response.IsSuccess)
                    {
                        await Process.ShowMessage(App.TitleApp, response.Message);
                    }
                    #endregion
                }

                // Reached after either branch, including after a failure message, so the form
                // closes whatever the store answered.
                await App.Navigator.PopAsync();
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

        #endregion
    }
}
