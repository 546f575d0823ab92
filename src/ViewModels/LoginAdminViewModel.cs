/*
 * Drives the administrator login, reachable either as the root page from Inicio or pushed from the
 * menu. Ingreso checks the regional and the password and stores an admin DatoInicial with
 * IdPersonal 1. It then replaces the root page with MasterPage. Regresar returns to whichever
 * place the page was opened from.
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
    /// Ingreso en modo Administrador: el usuario ADMINISTRADOR (IdPersonal 1) con la contraseña
    /// App.PasswordAdmin y la Regional elegida.
    /// </summary>
    public class LoginAdminViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        MainViewModel mainViewModel;
        bool _isEnabled;
        int _selectedRegionalPicker;
        string _txtPassword;
        ObservableCollection<Regional> _regionalList;
        #endregion
        #region Properties
        public ObservableCollection<Regional> RegionalList
        {
            set { SetValue(ref _regionalList, value); }
            get { return _regionalList; }
        }

        public int SelectedRegionalPicker
        {
            set { SetValue(ref _selectedRegionalPicker, value); }
            get { return _selectedRegionalPicker; }
        }

        public string TxtPassword
        {
            set { SetValue(ref _txtPassword, value); }
            get { return _txtPassword; }
        }

        public bool IsEnabled
        {
            set { SetValue(ref _isEnabled, value); }
            get { return _isEnabled; }
        }
        #endregion
        #region Constructores
        public LoginAdminViewModel()
        {
            dataAccess = new DataAccess();
            mainViewModel = MainViewModel.GetInstance();
            IsEnabled = true;
            // Starts empty so Ingreso's empty-password check applies until something is typed.
            TxtPassword = "";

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
                // Checks run as regional, then empty password, then wrong password; the first
                // failure is the only message shown.
                if (_selectedRegionalPicker <= 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Seleccione una Regional", 100);
                    return;
                }
                if (string.IsNullOrEmpty(TxtPassword))
                {
                    await Process.ShowMessage(App.TitleApp, "Introduzca la Contraseña", 100);
                    return;
                }
                // Plain ordinal string comparison, so case and spaces must match App.PasswordAdmin
                // exactly.
                if (TxtPassword != App.PasswordAdmin)
                {
                    await Process.ShowMessage(App.TitleApp, "Contraseña incorrecta", 100);
                    return;
                }
                // Unlike Inicio, no staff member is chosen: the session always uses IdPersonal 1
                // with IsAdmin true, and the page changes only if this insert succeeds.
                Response ins = dataAccess.InsertDatoInicial(new DatoInicialRealm
                {
                    IdRegional = _selectedRegionalPicker,
                    IdPersonal = 1,
                    IsAdmin = true
                });
                if (!ins.IsSuccess)
                {
                    await Process.ShowMessage(App.TitleApp, ins.Message);
                    return;
                }
                // UserPage is rebuilt after the session is stored and before MasterPage replaces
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
        /// Abierta desde Inicio es la pagina principal y se vuelve a Inicio; abierta desde el menu
        /// se regresa en la navegacion.
        /// </summary>
        public ICommand RegresarCommand => new RelayCommand(Regresar);
        async void Regresar()
        {
            // As the root page there is no navigation stack to pop, so a new InicioViewModel is
            // set on MainViewModel before a new Inicio page replaces this one.
            if (Application.Current.MainPage is LoginAdminPage)
            {
                mainViewModel.Inicio = new InicioViewModel();
                Application.Current.MainPage = new Inicio();
            }
            else
                await App.Navigator.PopAsync();
        }
        #endregion
    }
}
