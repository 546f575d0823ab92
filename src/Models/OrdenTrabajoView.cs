/*
 * Extends the work-order record with display text and row commands for a work-order list, and
 * groups such rows by line. Computed properties build a date range, a status color and a one-line
 * summary from the stored fields. Editar passes the row to a new RegManualOTViewModel and
 * navigates to its page. Eliminar confirms, deletes the order and its chain technical sheets, then
 * rebuilds the user page view model and replaces the app's main page.
 */
namespace CylaNo.Models
{
    using CylaNo.Data;
    using CylaNo.Helpers;
    using CylaNo.Pages;
    using CylaNo.Pages.Gestor.Opciones;
    using CylaNo.Services;
    using CylaNo.ViewModels;
    using CylaNo.ViewModels.Gestor.Opciones;
    using GalaSoft.MvvmLight.Command;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class OrdenTrabajoView : OrdenTrabajo
    {
        NavigationService navigationService;
        MainViewModel mainViewModel;
        DataAccess dataAccess;

        public string TipoInspeccion { get; set; }
        public string Linea { get; set; }
        public string LineaMatricula { get; set; }
        public string NombrePersonal { get; set; }
        /// <summary>
        /// Joins the two date strings with a dash, so FechaInicio "A" and FechaFin "B" give "A -
        /// B".
        /// </summary>
        public string FechaIniFin { get { return $"{this.FechaInicio} - {this.FechaFin}"; } }
        public string Estado { get; set; }
        public string ColorEstado
        {
            get
            {
                // Estado is compared upper-cased, so "en curso" gives "#ff8d00", "Pendiente" gives
                // "#ff4500" and any other value gives "#00a513". Estado must be set before this
                // property is read.
                string color = "";
                if (this.Estado.ToUpper() == "PENDIENTE") color = "ff4500";
                else if (this.Estado.ToUpper() == "EN CURSO") color = "ff8d00";
                else color = "00a513";

                return $"#{color}";
            }
        }

        public bool Check { get; set; }
        /// <summary>
        /// For example, Linea "L1", NumOrdenTrabajo "25" and TipoInspeccion "T" give "Lin:L1 -
        /// #OT:25 - T".
        /// </summary>
        public string DetalleOrdenTrabajo { get { return $"Lin:{this.Linea} - #OT:{this.NumOrdenTrabajo} - {this.TipoInspeccion}"; } }

        public string Observados { get; set; } //Almacena el estado de los observados
        public bool IsVisibleObservados { get; set; } = false;
        public OrdenTrabajoView()
        {
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
            this.dataAccess = new DataAccess();
        }

        public ICommand SelectOrdenTrabajoCommand
        {
            get
            {
                return new RelayCommand(SelectOrdenTrabajo );
            }
        }

        async void SelectOrdenTrabajo()
        {
        }

        public ICommand EditarCommand
        {
            get
            {
                return new RelayCommand(Editar);
            }
        }

        async void Editar()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Cargando Datos...", Acr.UserDialogs.MaskType.Black);

                // Only a positive IdOrdenTrabajoInterno is treated as a selected order, and zero
                // shows a message instead.
                if (this.IdOrdenTrabajoInterno > 0)
                {
                    this.mainViewModel.RegManualOT = new RegManualOTViewModel(this);
                    await navigationService.Navigate("RegManualOTPage");
                }
                else
                {
                    await Helpers.Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de las OTs.");
                }

                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // The mask is hidden again here because an exception bypasses the HideLoading call
                // above.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Helpers.Process.ShowErrorMessage(ex);
            }
        }

        public ICommand EliminarCommand
        {
            get
            {
                return new RelayCommand(Eliminar);
            }
        }

        async void Eliminar()
        {
            try
            {
                if (this.IdOrdenTrabajoInterno > 0)
                {
                    var eliminar = await Helpers.Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro de la OT seleccionado?");
                    if (eliminar)
                    {
                        // The order row is deleted by its internal id, while the technical sheets
                        // are deleted by IdOrdenTrabajo, a different field.
                        this.dataAccess.DeleteOrdenTrabajo(this.IdOrdenTrabajoInterno);                        
                        // Se eliminan las fichas tecnicas
                        this.dataAccess.DeleteFichaTecnicaCadenaByOrdenTrabajo(this.IdOrdenTrabajo);
                        // Instead of reloading a list, a fresh UserPageViewModel is set and the
                        // main page is replaced with a new MasterPage, which rebuilds navigation
                        // from the top.
                        this.mainViewModel.UserPage = new UserPageViewModel();
                        Application.Current.MainPage = new MasterPage();
                    }
                }
                else
                {
                    await Helpers.Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de la Linea.");
                }
            }
            catch (Exception ex)
            {
                await Helpers.Process.ShowErrorMessage(ex);
            }
        }
    }

    // Implementación para agrupamiento por Linea
    public class OrdenTrabajoGroup : System.Collections.ObjectModel.ObservableCollection<OrdenTrabajoView>
    {
        /// <summary>
        /// The group key is the line name passed to the constructor, and the private setter keeps
        /// it from being changed outside the class.
        /// </summary>
        public string Linea
        {
            get;
            private set;
        }

        /// <summary>
        /// Seeds the collection with the given rows in enumeration order and labels the group with
        /// _linea.
        /// </summary>
        public OrdenTrabajoGroup(string _linea, IEnumerable<OrdenTrabajoView> ord)
            : base(ord)
        {
            Linea = _linea;
        }
    }
}
