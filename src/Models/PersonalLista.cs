/*
 * Represents one staff entry in a user list and carries its own edit and delete commands, so each
 * row in a bound list can act on itself. The constructor takes the shared MainViewModel singleton
 * and creates new navigation and data-access helpers. Editing hands this entry to a new
 * UsuariosListaRegViewModel on the main view model and then navigates. Deleting goes through
 * DataAccess and then asks the UsuariosListaViewModel singleton to reload. Both commands refuse
 * ids of zero or below and the record with id 1.
 */
using Acr.UserDialogs;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using CylaNo.ViewModels.Gestor;
using GalaSoft.MvvmLight.Command;
using Plugin.InputKit.Shared.Controls;
using Realms;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace CylaNo.Models
{
    public class PersonalLista
    {
        NavigationService navigationService;
        MainViewModel mainViewModel;
        Data.DataAccess dataAccess;

        public int IdPersonal { get; set; }

        public string Nombre { get; set; }

        public int IdRegional { get; set; }

        public string NombreRegional { get; set; }


        public PersonalLista()
        {
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
            this.dataAccess = new Data.DataAccess();
        }

        /// <summary>
        /// A new RelayCommand is built each time the property is read. It wraps Editar, which runs
        /// as async void, so Editar has to handle its own exceptions.
        /// </summary>
        public ICommand EditarCommand => new RelayCommand(Editar);

        private async void Editar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.None);
                // An id of zero or less means no record is chosen. Id 1 is refused because, as the
                // message says, it is the administrator record.
                if (this.IdPersonal > 0)
                {
                    if (this.IdPersonal == 1)
                    {
                        await Process.ShowMessage(App.TitleApp, "No es posible editar el registro del Administrador.");
                    }
                    else
                    {
                        // This view model has to be set on the main view model before navigating,
                        // because the target page is opened by name only and gets no arguments.
                        this.mainViewModel.UsuariosListaReg = new UsuariosListaRegViewModel(this);
                        await this.navigationService.Navigate("UsuariosListaRegPage");
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Usuarios.");

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                // The overlay is hidden here too, so a failure during navigation does not leave
                // the loading indicator on screen.
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand EliminarCommand => new RelayCommand(Eliminar);

        private async void Eliminar()
        {
            try
            {
                if (this.IdPersonal > 0)
                {
                    if (this.IdPersonal == 1)
                    {
                        await Process.ShowMessage(App.TitleApp, "No es posible eliminar el registro del Administrador.");
                    }
                    else
                    {
                        bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro del Usuario seleccionado?");
                        if (answer)
                        {
                            // Deletion runs only after the user confirms. The list singleton then
                            // reloads so the removed row disappears from the shared list.
                            this.dataAccess.DeletePersonal(IdPersonal);
                            UsuariosListaViewModel usuariosListaViewModel = UsuariosListaViewModel.GetInstance();
                            usuariosListaViewModel.LoadUsuarios();
                        }
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Usuarios.");
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

    }
}
