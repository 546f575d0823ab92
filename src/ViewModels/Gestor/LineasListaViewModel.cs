/*
 * Lists Linea records with the name of each line's regional and offers refresh, create, import and
 * export. LoadLineas reloads RegionalList first, then rebuilds MisLineas from GetLineas, looking
 * up each line's regional by IdRegional to fill RegionalResponsable. Nuevo opens the form only
 * when regionales can be read. Importar replaces the stored lines with those in Lineas.json, in
 * the folder given by IExportFilesToLocation. Exportar writes the loaded MisLineas to that file,
 * so the export reflects the last load, not a fresh read of storage.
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
using Xamarin.Forms;
using CylaNo.Interfaces;

using System.IO;
using Newtonsoft.Json;
using System.Linq;

namespace CylaNo.ViewModels.Gestor
{
    public class LineasListaViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Rebuilt on each load. It holds LineaLista items with RegionalResponsable filled in, and
        /// Exportar serializes these items as they are.
        /// </summary>
        ObservableCollection<LineaLista> _misLineas;
        /// <summary>
        /// Lookup table for regional names, refreshed at the start of each load.
        /// </summary>
        ObservableCollection<Regional> _regionalList;
        DataAccess dataAccess;
        bool _isRunning;
        NavigationService navigationService;

        MainViewModel mainViewModel;
        /// <summary>
        /// Overwritten by every constructor call.
        /// </summary>
        static LineasListaViewModel instance;
        #endregion
        #region Constructores
        public LineasListaViewModel()
        {

            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            instance = this;

        }
        //Para que recargue cada vez que se regrese a esta pagina
        public void OnAppearing()
        {
            LoadLineas();
        }

        /// <summary>
        /// Builds an instance only when none exists. Because the constructor also sets instance,
        /// the most recently constructed instance is the one returned.
        /// </summary>
        public static LineasListaViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new LineasListaViewModel();
            }

            return instance;
        }

        #endregion
        #region Attributes
        public ObservableCollection<LineaLista> MisLineas
        {
            get => _misLineas;
            set
            {
                if (_misLineas != value)
                {
                    _misLineas = value;
                    OnPropertyChanged("MisLineas");
                }
            }
        }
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
        /// <summary>
        /// Reloads through the same path as OnAppearing.
        /// </summary>
        public ICommand RefreshCommand => new RelayCommand(LoadLineas);
        public ICommand NuevoCommand => new RelayCommand(Nuevo);
        private async void Nuevo()
        {
            try
            {
                // The form opens only when GetRegionales reports success. Otherwise the user is
                // told to register regionales first.
                var listReg = dataAccess.GetRegionales();
                if (listReg.IsSuccess)
                {

                    // The parameterless constructor puts the form in new mode and loads its own
                    // regional list.
                    mainViewModel.LineasListaReg = new LineasListaRegViewModel(); //Nuevo
                    await navigationService.Navigate("LineasListaRegPage");

                }
                else
                    await Process.ShowMessage(App.TitleApp, "Primeramente se debe registrar datos de Regionales.", 100);

            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ImportarCommand => new RelayCommand(Importar);
        private async void Importar()
        {
            try
            {
                // Nothing is read or deleted unless the user confirms.
                bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de Lineas reemplazando los actuales?");

                if (answer)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    string folderSources = Xamarin.Forms.DependencyService.Get<IExportFilesToLocation>().GetFolderLocation();

                    // Plain concatenation, so the folder returned must end with a separator.
                    string pathSource = folderSources + "Lineas.json";

                    if (System.IO.File.Exists(pathSource))
                    {
                        int rechazados = 0;
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(pathSource))
                        {
                            string jsonData = reader.ReadToEnd();
                            // Field names must match LineaLista. RegionalResponsable, which
                            // exported files contain, is read but not stored; names are rebuilt
                            // from IdRegional on the next load.
                            System.Collections.Generic.List<LineaLista> auxList = JsonConvert.DeserializeObject<System.Collections.Generic.List<LineaLista>>(jsonData);

                            // Deletion happens after parsing and this check, so bad JSON, a null
                            // list or an entry without Nombre or Matricula keeps the current data.
                            if (auxList == null || auxList.Exists(a => a?.Nombre == null || a.Matricula == null))
                            {
                                await Process.ShowMessage(App.TitleApp, "El archivo de datos para Lineas no contiene datos válidos");
                                return;
                            }
                            // The old lines are gone from here on, and failed inserts do not
                            // restore them. For example, 4 entries with 1 rejected shows "No se
                            // importaron 1 registros de Lineas".
                            dataAccess.DeleteLineas();

                            // Sigla is stored exactly as it appears in the file, without
                            // upper-casing. Rejected rows are counted and reported in place of the
                            // success message.
                            foreach (var item in auxList)
                            {
                                // IdRegional is taken from the file without a lookup. An id with
                                // no matching regional shows an empty RegionalResponsable after
                                // the reload.
                                var ins = dataAccess.InsertLinea(
                                new LineaRealm
                                {
                                    IdLinea = item.IdLinea,
                                    Nombre = item.Nombre.ToUpper(),
                                    Matricula = item.Matricula.ToUpper(),
                                    IdRegional = item.IdRegional,
                                    Sigla = item.Sigla
                                });
                                if (!ins.IsSuccess) rechazados++;

                            }
                        }

                        // The reload comes before the message, so the list already shows the
                        // imported lines.
                        LoadLineas();
                        await Process.ShowMessage(App.TitleApp, rechazados == 0 ? "Datos de Lineas importados correctamente" : "No se importaron " + rechazados + " registros de Lineas");
                    }
                    else
                    {
                        await Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Lineas");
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
        private async void Exportar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);
                // Uses the in-memory MisLineas, which is null until LoadLineas has run once; any
                // exception lands in the catch.
                if (MisLineas.Count > 0)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    //Preparando datos a JSON
                    string data = JsonConvert.SerializeObject(MisLineas);

                    // Same folder and file name that Importar reads, so an exported file can be
                    // imported back.
                    string folderDestination = Xamarin.Forms.DependencyService.Get<IExportFilesToLocation>().GetFolderLocation();
                    string pathDestination = folderDestination + "Lineas.json";

                    // Replaces any existing Lineas.json at that path.
                    File.WriteAllText(pathDestination, data);
                    await Process.ShowMessage(App.TitleApp, "Archivo Exportado en: " + pathDestination);
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");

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
        /// Nothing is awaited before MisLineas is rebuilt, so a successful read is already in the
        /// list when this async void call returns.
        /// </summary>
        public async void LoadLineas()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Black);
                //Spinner Is Visible
                IsRunning = true;

                // Regionales are loaded before the lines because each line's name lookup uses
                // RegionalList. If this read fails, the previous RegionalList is kept.
                var listReg = dataAccess.GetRegionales(); //Cargando los valores de combo

                if (listReg.IsSuccess)
                {
                    RegionalList = new ObservableCollection<Regional>((List<Regional>)listReg.Result);
                }
                    

                Response res = dataAccess.GetLineas();
                // Created before the success check, so a failed read leaves an empty list instead
                // of the previous one.
                MisLineas = new ObservableCollection<LineaLista>();
                if (res.IsSuccess)
                {
                    foreach (var item in (List<Linea>)res.Result)
                    {
                        // Example: with a regional whose IdRegional is 2 and whose Nombre is
                        // "NORTE", a line with IdRegional 2 gets "NORTE". A line with IdRegional 9
                        // and no match gets an empty string.
                        var resRegional = RegionalList.Where(a => a.IdRegional == item.IdRegional).FirstOrDefault();

                        MisLineas.Add(new LineaLista
                        {
                            IdLinea = item.IdLinea,
                            Nombre = item.Nombre,
                            Matricula = item.Matricula,
                            IdRegional = item.IdRegional,
                            Sigla = item.Sigla,
                            RegionalResponsable = resRegional != null ? resRegional.Nombre : ""
                        });
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message, 200);

                //After Loading Is Not Running
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                // Resetting the spinner and the dialog here keeps them from staying up after an
                // exception.
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);

            }
        }

        #endregion
    }
}
