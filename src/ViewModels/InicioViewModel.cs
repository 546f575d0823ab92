/*
 * Handles the first screen, where a regional and then one of its staff are chosen before entering
 * the app. Choosing a regional reloads the staff list for it. Ingreso saves the pair as a
 * non-admin DatoInicial and swaps the root page to MasterPage. IngresoAdmin hands over to the
 * administrator login page instead.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Pages;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Pantalla de inicio: el usuario elige su Regional y su nombre, y la sesion se guarda como
    /// DatoInicial.
    /// </summary>
    public class InicioViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        MainViewModel mainViewModel;
        bool _isEnabled;
        int _selectedRegionalPicker;
        int _selectedPersonalPicker;
        ObservableCollection<Regional> _regionalList;
        ObservableCollection<Personal> _personalList;
        #endregion
        #region Properties
        public ObservableCollection<Regional> RegionalList
        {
            set { SetValue(ref _regionalList, value); }
            get { return _regionalList; }
        }

        public ObservableCollection<Personal> PersonalList
        {
            set { SetValue(ref _personalList, value); }
            get { return _personalList; }
        }

        /// <summary>
        /// Al elegir la Regional se cargan sus usuarios.
        /// </summary>
        public int SelectedRegionalPicker
        {
            set
            {
                if (_selectedRegionalPicker != value)
                {
                    _selectedRegionalPicker = value;
                    OnPropertyChanged("SelectedRegionalPicker");
                    Response resPer = dataAccess.GetPersonalesByRegional(value);
                    // The staff id is reset before the list is replaced, so an id chosen under the
                    // previous regional cannot pass Ingreso's check; a failed query gives an empty
                    // list.
                    SelectedPersonalPicker = 0;
                    PersonalList = resPer.IsSuccess ? new ObservableCollection<Personal>((List<Personal>)resPer.Result) : new ObservableCollection<Personal>();
                }
            }
            get { return _selectedRegionalPicker; }
        }

        public int SelectedPersonalPicker
        {
            set { SetValue(ref _selectedPersonalPicker, value); }
            get { return _selectedPersonalPicker; }
        }

        public bool IsEnabled
        {
            set { SetValue(ref _isEnabled, value); }
            get { return _isEnabled; }
        }
        #endregion
        #region Constructores
        public InicioViewModel()
        {
            dataAccess = new DataAccess();
            mainViewModel = MainViewModel.GetInstance();
            IsEnabled = true;

            // If GetRegionales fails, RegionalList stays null and the picker has nothing to show;
            // PersonalList is null until a regional is chosen.
            Response resReg = dataAccess.GetRegionales();
            if (resReg.IsSuccess)
                RegionalList = new ObservableCollection<Regional>((List<Regional>)resReg.Result);
        }
        #endregion
        #region Commands
        public ICommand IngresoCommand => new RelayCommand(Ingreso);
        async void Ingreso()
        {
            try
            {
                // An id of 0 or less means nothing was chosen; the regional is checked before the
                // user so its message comes first.
                if (_selectedRegionalPicker <= 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Seleccione una Regional", 100);
                    return;
                }
                if (_selectedPersonalPicker <= 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Seleccione un Usuario", 100);
                    return;
                }
                // The session is stored as a non-admin with the two chosen ids, and nothing
                // changes on screen unless this insert succeeds.
                Response ins = dataAccess.InsertDatoInicial(new DatoInicialRealm
                {
                    IdRegional = _selectedRegionalPicker,
                    IdPersonal = _selectedPersonalPicker,
                    IsAdmin = false
                });
                if (!ins.IsSuccess)
                {
                    await Process.ShowMessage(App.TitleApp, ins.Message);
                    return;
                }
                // UserPage is rebuilt after the session is stored and before MasterPage becomes
                // the root page.
                mainViewModel.UserPage = new UserPageViewModel();
                Application.Current.MainPage = new MasterPage();
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

        /// <summary>
        /// Desde Inicio no existe MasterPage (ni App.Navigator), por eso el ingreso de
        /// Administrador reemplaza la pagina principal.
        /// </summary>
        public ICommand IngresoAdminCommand => new RelayCommand(IngresoAdmin);
        /// <summary>
        /// Nothing is validated or saved here; the login view model is set on MainViewModel before
        /// its page becomes the root page.
        /// </summary>
        void IngresoAdmin()
        {
            mainViewModel.LoginAdmin = new LoginAdminViewModel();
            Application.Current.MainPage = new LoginAdminPage();
        }
        #endregion
    }
}
