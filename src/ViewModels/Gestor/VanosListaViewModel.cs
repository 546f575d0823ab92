/*
 * Shows the stored spans (vanos) with their line's name and matrícula and keeps the count of what
 * is shown. It reloads whenever the search text changes or the page appears. LoadVanos is the
 * single path that rebuilds MisVanos and Cantidad, and Importar calls it again after replacing the
 * data. Importar and Exportar exchange the whole span table through a Vanos.json file in the
 * folder given by the platform's IExportFilesToLocation service. Nuevo opens the registration form
 * only when lines can be read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using CylaNo.Models;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using CylaNo.Helpers;
using GalaSoft.MvvmLight.Command;
using CylaNo.Data;
using CylaNo.Services;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using CylaNo.Interfaces;

using System.IO;
using Newtonsoft.Json;
using System.Linq;

namespace CylaNo.ViewModels.Gestor
{
    /// <summary>
    /// List screen for spans, with the name and matrícula of each span's line resolved for display
    /// and a search box that filters by the span's matrícula.
    /// </summary>
    public class VanosListaViewModel : BaseViewModel
    {
        #region Attributes
        ObservableCollection<VanoLista> _misVanos;
        string _txtBuscar;
        int _cantidad;
        DataAccess dataAccess;
        bool _isRunning;
        NavigationService navigationService;

        MainViewModel mainViewModel;
        /// <summary>
        /// The constructor overwrites this with the newest object, so GetInstance returns the most
        /// recently built view model and creates one only when none exists yet.
        /// </summary>
        static VanosListaViewModel instance;
        #endregion
        #region Constructores
        public VanosListaViewModel()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            instance = this;
        }
        //Para que recargue cada vez que se regrese a esta pagina
        public void OnAppearing()
        {
            // Passes the current search text, so a filter typed earlier still applies after
            // returning to the page.
            LoadVanos(TxtBuscar);
        }

        public static VanosListaViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new VanosListaViewModel();
            }

            return instance;
        }
        #endregion
        #region Properties
        public ObservableCollection<VanoLista> MisVanos
        {
            get => _misVanos;
            set
            {
                // Raises a change only for a new reference; LoadVanos always assigns a fresh
                // collection, and items added after that notify through the collection itself.
                if (_misVanos != value)
                {
                    _misVanos = value;
                    OnPropertyChanged("MisVanos");
                }
            }
        }
        /// <summary>
        /// Each change reloads the list filtered by the new text.
        /// </summary>
        public string TxtBuscar
        {
            get => _txtBuscar;
            set
            {
                if (_txtBuscar != value)
                {
                    _txtBuscar = value;
                    OnPropertyChanged("TxtBuscar");
                    // Every distinct value triggers a full reload from storage, while assigning
                    // the same text again does nothing because of the equality check.
                    LoadVanos(_txtBuscar);
                }
            }
        }
        public int Cantidad
        {
            get => _cantidad;
            set
            {
                if (_cantidad != value)
                {
                    _cantidad = value;
                    OnPropertyChanged("Cantidad");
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
        #endregion
        #region Commands
        public ICommand NuevoCommand => new RelayCommand(Nuevo);
        /// <summary>
        /// A new span needs lines, so navigation only happens when GetLineas succeeds.
        /// </summary>
        private async void Nuevo()
        {
            try
            {
                if (dataAccess.GetLineas().IsSuccess)
                {
                    // The form is replaced with a fresh one from the parameterless constructor
                    // before navigating, so it opens empty rather than with a previous span's
                    // data.
                    mainViewModel.VanosListaReg = new VanosListaRegViewModel(); //Nuevo
                    await navigationService.Navigate("VanosListaRegPage");
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Primeramente se debe registrar datos de Lineas.", 100);
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ImportarCommand => new RelayCommand(Importar);
        /// <summary>
        /// Replaces all stored spans with the contents of Vanos.json after the user confirms.
        /// </summary>
        private async void Importar()
        {
            try
            {
                // Nothing is read, deleted or written unless the user answers yes.
                bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de Vanos reemplazando los actuales?");

                if (answer)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    // The folder string is concatenated directly with the file name, so it must
                    // already end with a path separator for the file to sit inside that folder.
                    string pathSource = Xamarin.Forms.DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "Vanos.json";

                    if (File.Exists(pathSource))
                    {
                        // Invalid JSON makes DeserializeObject throw, and a file containing just
                        // null yields null. Both cases, like any null element, are handled before
                        // DeleteVanos, so a bad file leaves the stored spans untouched.
                        List<VanoLista> auxList = JsonConvert.DeserializeObject<List<VanoLista>>(File.ReadAllText(pathSource));
                        if (auxList == null || auxList.Contains(null))
                        {
                            await Process.ShowMessage(App.TitleApp, "El archivo de datos para Vanos no contiene datos válidos");
                            return;
                        }

                        int rechazados = 0;
                        // All spans are deleted once, before any insert, and a failed insert is
                        // counted instead of stopping the loop: ten records with two rejected
                        // leave eight stored and report "No se importaron 2 registros de Vanos".
                        dataAccess.DeleteVanos();
                        foreach (var item in auxList)
                        {
                            // Only the stored fields are copied; NombreLinea and MatriculaLinea
                            // are for display and LoadVanos derives them again from the line.
                            if (!dataAccess.InsertVano(new VanoRealm
                            {
                                IdVano = item.IdVano,
                                Matricula = item.Matricula,
                                IdLinea = item.IdLinea,
                                Longitud = item.Longitud,
                                Orden = item.Orden,
                                CoordenadasS = item.CoordenadasS,
                                CoordenadasW = item.CoordenadasW,
                                TipoTerna = item.TipoTerna,
                                TipoEstructura = item.TipoEstructura,
                                ModeloEstructura = item.ModeloEstructura,
                                NroCadenas = item.NroCadenas,
                                Latitude = item.Latitude,
                                Longitude = item.Longitude,
                                Altitude = item.Altitude
                            }).IsSuccess) rechazados++;
                        }

                        // Reloads with the current search text so the list reflects the imported
                        // data under the same filter.
                        LoadVanos(TxtBuscar);
                        await Process.ShowMessage(App.TitleApp, rechazados == 0 ? "Datos de Vanos importados correctamente" : "No se importaron " + rechazados + " registros de Vanos");
                    }
                    else
                    {
                        await Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Vanos");
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ExportarCommand => new RelayCommand(Exportar);
        /// <summary>
        /// Writes every stored span, not only those the search shows, to Vanos.json.
        /// </summary>
        private async void Exportar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);
                // Reads the whole table, independent of TxtBuscar, so the file holds every span
                // and not only the filtered ones.
                Response res = dataAccess.GetVanos();
                if (res.IsSuccess)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    string pathDestination = Xamarin.Forms.DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "Vanos.json";

                    // Overwrites any earlier Vanos.json with the list GetVanos returned. Importar
                    // later reads that same file as VanoLista, whose extra line fields are absent
                    // from it and stay at their defaults.
                    File.WriteAllText(pathDestination, JsonConvert.SerializeObject(res.Result));
                    await Process.ShowMessage(App.TitleApp, "Archivo Exportado en: " + pathDestination);
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");

                // Reached on both branches, after the message is awaited; the catch hides the mask
                // as well when something throws.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Loads every span whose matrícula contains filtro (all of them when it is empty), with
        /// its line's name and matrícula.
        /// </summary>
        public async void LoadVanos(string filtro)
        {
            try
            {
                // IsRunning and the loading mask are reset on the normal path and again in the
                // catch, so a failure does not leave them set.
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Black);
                IsRunning = true;

                var listLin = dataAccess.GetLineas();
                // Lines are read once per load and matched in memory for each span; if they cannot
                // be read, every span still appears, with a blank line name and matrícula.
                List<Linea> lineas = listLin.IsSuccess ? (List<Linea>)listLin.Result : new List<Linea>();

                // The old collection is replaced before querying, so a failed GetVanos leaves the
                // list empty and Cantidad at 0 instead of showing earlier spans.
                MisVanos = new ObservableCollection<VanoLista>();
                Response res = dataAccess.GetVanos();
                if (res.IsSuccess)
                {
                    // Case is ignored by upper-casing both sides, so filter "ab" matches matrícula
                    // "XAB-1"; a null or empty filter keeps every span.
                    foreach (var item in ((List<Vano>)res.Result).Where(a => string.IsNullOrEmpty(filtro) || a.Matricula.ToUpper().Contains(filtro.ToUpper())))
                    {
                        var linea = lineas.Where(a => a.IdLinea == item.IdLinea).FirstOrDefault();

                        MisVanos.Add(new VanoLista
                        {
                            IdVano = item.IdVano,
                            Matricula = item.Matricula,
                            IdLinea = item.IdLinea,
                            Longitud = item.Longitud,
                            Orden = item.Orden,
                            CoordenadasS = item.CoordenadasS,
                            CoordenadasW = item.CoordenadasW,
                            TipoTerna = item.TipoTerna,
                            TipoEstructura = item.TipoEstructura,
                            ModeloEstructura = item.ModeloEstructura,
                            NroCadenas = item.NroCadenas,
                            Latitude = item.Latitude,
                            Longitude = item.Longitude,
                            Altitude = item.Altitude,
                            NombreLinea = linea != null ? linea.Nombre : "",
                            MatriculaLinea = linea != null ? linea.Matricula : ""
                        });
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message, 200);
                // Counts only the spans that passed the filter, which is what the list shows.
                Cantidad = MisVanos.Count;

                IsRunning = false;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion
    }
}
