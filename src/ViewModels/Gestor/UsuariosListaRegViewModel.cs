/*
 * Backs the form that creates or edits one user, a name plus a Regional, saved as PersonalRealm.
 * The parameterless constructor prepares a new entry. The constructor taking a PersonalLista keeps
 * that object and prefills the name and regional position. Guardar inserts or updates depending on
 * whether ObjPersonal is set, then pops the page from App.Navigator.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CylaNo.ViewModels.Gestor
{
    public class UsuariosListaRegViewModel : BaseViewModel
    {
        #region Attributes
        private ObservableCollection<Regional> _regionalList;

        DataAccess dataAccess;
        bool _isRunning;
        bool _isEnabled;
        string _txtNombre;
        /// <summary>
        /// Null for a new user and set only by the editing constructor. Whether it is set is what
        /// makes Guardar update instead of insert.
        /// </summary>
        PersonalLista _objPersonal;

        string _txtOperacion;

        /// <summary>
        /// Holds the IdRegional value that Guardar saves. _selectedIndexRegional is only the picker
        /// position, and neither constructor derives one from the other.
        /// </summary>
        int _selectedRegionalPicker;
        int _selectedIndexRegional;

        #endregion

        #region Constructors

        public UsuariosListaRegViewModel()
        {
            dataAccess = new DataAccess();
            IsEnabled = true;

            TxtOperacion = "Proceso: NUEVO";

            // When the regional query fails, RegionalList stays null and the picker has no items.
            Response resReg = this.dataAccess.GetRegionales();
            if (resReg.IsSuccess)
                RegionalList = new ObservableCollection<Regional>((List<Regional>)resReg.Result);
            TxtNombre = "";
            // An index of -1 leaves the picker with no selection, so the user has to choose a
            // regional.
            SelectedIndexRegional = -1;
        }

        public UsuariosListaRegViewModel(PersonalLista _personal)
        {
            dataAccess = new DataAccess();
            IsEnabled = true;

            TxtOperacion = "Proceso: EDITAR";

            Response res = this.dataAccess.GetRegionales();
            if (res.IsSuccess)
                RegionalList = new ObservableCollection<Regional>((List<Regional>)res.Result);

            ObjPersonal = _personal;
            // The name is copied into TxtNombre. Edits change only the form until Guardar sends
            // them to the store.
            TxtNombre = ObjPersonal.Nombre;
            // Stays 0 when no regional matches. With regional ids 2, 5 and 8 and a user in
            // regional 5 the index becomes 1; a user in an unlisted regional lands on the first
            // item.
            int auxPos = 0;
            // RegionalList is null if the load above failed, and in that case this loop finds
            // nothing.
            for (int i = 0; i < (RegionalList?.Count ?? 0); i++)
            {
                if (RegionalList[i].IdRegional == _personal.IdRegional)
                {
                    auxPos = i;
                    break;
                }
            }
            SelectedIndexRegional = auxPos;
        }
        #endregion

        #region Commands

        public ICommand GuardarCommand
        {
            get
            {
                return new RelayCommand(Guardar);
            }
        }

        private async void Guardar()
        {
            try
            {
                // IsNullOrEmpty lets a name made only of spaces through.
                if (string.IsNullOrEmpty(TxtNombre))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Nombre del Usuario.", 100);
                    return;
                }
                // Zero or a negative value counts as no regional chosen, so only positive ids can
                // be saved.
                if (_selectedRegionalPicker <= 0)
                {
                    IsRunning = false;
                    IsEnabled = true;
                    await Process.ShowMessage(App.TitleApp, "Seleccione una Regional", 100);
                    return;
                }
                if (ObjPersonal == null)//Registrando
                {
                    // New users are inserted with IdPersonal 0 and the name upper-cased: "abc" is
                    // stored as "ABC".
                    Response ins = this.dataAccess.InsertPersonal(new PersonalRealm()
                    {
                        IdPersonal = 0,
                        Nombre = TxtNombre.ToUpper(),
                        IdRegional = _selectedRegionalPicker
                    });
                    if (!ins.IsSuccess)
                        await Process.ShowMessage(App.TitleApp, ins.Message);
                }
                else //Actualizando
                {
                    // The update is keyed by the id of the object given to the editing
                    // constructor, and only Nombre and IdRegional are sent.
                    Response upd = this.dataAccess.UpdatePersonal(ObjPersonal.IdPersonal, new PersonalRealm()
                    {
                        Nombre = TxtNombre.ToUpper(),
                        IdRegional = _selectedRegionalPicker
                    });
                    if (!upd.IsSuccess)
                        await Process.ShowMessage(App.TitleApp, upd.Message);
                }

                // Reached whether or not the store call succeeded; a failure only adds a message
                // before the page is popped.
                await App.Navigator.PopAsync();

            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion

        #region Propiedades

        public PersonalLista ObjPersonal
        {
            set
            {
                if (_objPersonal != value)
                {
                    _objPersonal = value;
                    OnPropertyChanged("ObjPersonal");
                }
            }
            get { return _objPersonal; }
        }

        public ObservableCollection<Regional> RegionalList
        {
            set
            {
                if (_regionalList != value)
                {
                    _regionalList = value;
                    OnPropertyChanged("RegionalList");
                }
            }
            get { return _regionalList; }
        }

        public int SelectedRegionalPicker
        {
            set
            {
                if (_selectedRegionalPicker != value)
                {
                    _selectedRegionalPicker = value;
                    OnPropertyChanged("SelectedRegionalPicker");
                }
            }
            get { return _selectedRegionalPicker; }
        }

        public int SelectedIndexRegional
        {
            set
            {
                if (_selectedIndexRegional != value)
                {
                    _selectedIndexRegional = value;
                    OnPropertyChanged("SelectedIndexRegional");
                }
            }
            get { return _selectedIndexRegional; }
        }
        public bool IsRunning
        {
            set { SetValue(ref _isRunning, value); }
            get { return _isRunning; }
        }

        public bool IsEnabled
        {
            set { SetValue(ref _isEnabled, value); }
            get { return _isEnabled; }
        }

        public string TxtNombre
        {
            set
            {
                if (_txtNombre != value)
                {
                    _txtNombre = value;
                    OnPropertyChanged("TxtNombre");
                }
            }
            get { return _txtNombre; }
        }

        public string TxtOperacion
        {
            set
            {
                if (_txtOperacion != value)
                {
                    _txtOperacion = value;
                    OnPropertyChanged("TxtOperacion");
                }
            }
            get { return _txtOperacion; }
        }
        #endregion
    }
}
