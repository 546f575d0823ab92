/*
 * Represents one regional entry in a list, with its own edit and delete commands, following the
 * same pattern as the staff entries but without the id 1 guard. Editing places a
 * RegionalesListaRegViewModel built from this entry on the shared MainViewModel and then navigates
 * by page name. Deleting asks for confirmation, removes the record through DataAccess and reloads
 * the RegionalesListaViewModel singleton.
 */
using Acr.UserDialogs;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using CylaNo.ViewModels.Gestor;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;

namespace CylaNo.Models
{
    public class Regional
    {
        NavigationService navigationService;
        MainViewModel mainViewModel;
        Data.DataAccess dataAccess;

        public int IdRegional { get; set; }

        public string Nombre { get; set; }

        public string Sigla { get; set; }

        public Regional()
        {
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
            this.dataAccess = new Data.DataAccess();
        }

        public ICommand EditarCommand => new RelayCommand(Editar);

        private async void Editar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.None);
                // Any positive id counts as a selection. Zero, the default for an unset int, shows
                // the warning instead.
                if (this.IdRegional > 0)
                {
                    // This is set before navigation because the page is opened by name and reads
                    // its view model from the main view model.
                    this.mainViewModel.RegionalesListaReg = new RegionalesListaRegViewModel(this);
                    await this.navigationService.Navigate("RegionalesListaRegPage");
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Regional.");

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                // The overlay is also dismissed on failure, so it cannot stay up after an
                // exception.
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand EliminarCommand => new RelayCommand(Eliminar);

        private async void Eliminar()
        {
            try
            {
                if (this.IdRegional > 0)
                {
                    bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro de la regional seleccionada?");
                    if (answer)
                    {
                        // After the delete, the list singleton reloads so the bound list no longer
                        // shows this regional.
                        this.dataAccess.DeleteRegional(IdRegional);
                        RegionalesListaViewModel regionalesListaViewModel = RegionalesListaViewModel.GetInstance();
                        regionalesListaViewModel.LoadRegionales();
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Regional.");
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }
    }
}
