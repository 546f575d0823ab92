/*
 * Lists the stored Componente records and offers refresh, create, import and export.
 * LoadComponentes reads every record through DataAccess and replaces MisComponentes with a fresh
 * collection of copies; it runs from OnAppearing, from RefreshCommand and after an import. Nuevo
 * hands a new-mode ComponentesListaRegViewModel to MainViewModel before navigating to the form
 * page. Importar replaces the stored records with those in Componentes.json, in the folder given
 * by IExportFilesToLocation. Exportar writes the stored records to that same path in the same
 * shape, so an exported file can be imported again.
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

namespace CylaNo.ViewModels.Gestor
{
    public class ComponentesListaViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Replaced as a whole on each load rather than cleared, so bindings see a single
        /// MisComponentes change.
        /// </summary>
        ObservableCollection<Componente> _misComponentes;
        NavigationService navigationService;
        DataAccess dataAccess;
        bool _isRunning;
        MainViewModel mainViewModel;
        /// <summary>
        /// Overwritten by every constructor call.
        /// </summary>
        static ComponentesListaViewModel instance;
        #endregion
        #region Constructores
        /// <summary>
        /// Fetches the shared MainViewModel once; Nuevo stores the form's view model on it.
        /// </summary>
        public ComponentesListaViewModel()
        {

            dataAccess = new DataAccess();
            mainViewModel = MainViewModel.GetInstance();
            navigationService = new NavigationService();
            instance = this;

        }
        //Para que recargue cada vez que se regrese a esta pagina
        public void OnAppearing()
        {
            LoadComponentes();
        }

        /// <summary>
        /// Builds an instance only when none exists yet. Because the constructor also sets
        /// instance, any instance constructed elsewhere becomes the one returned here.
        /// </summary>
        public static ComponentesListaViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new ComponentesListaViewModel();
            }

            return instance;
        }

        #endregion
        #region Attributes
        public ObservableCollection<Componente> MisComponentes
        {
            get => _misComponentes;
            set
            {
                if (_misComponentes != value)
                {
                    _misComponentes = value;
                    OnPropertyChanged("MisComponentes");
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
        public ICommand RefreshCommand => new RelayCommand(LoadComponentes);
        public ICommand NuevoCommand => new RelayCommand(Nuevo);
        private async void Nuevo()
        {
            try
            {
                // The loading dialog is hidden after the awaited navigation returns, or in the
                // catch if navigation throws.
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);
                // The parameterless constructor puts the form in new mode. It is assigned before
                // the navigation is awaited.
                mainViewModel.ComponentesListaReg = new ComponentesListaRegViewModel(); //Nuevo
                await navigationService.Navigate("ComponentesListaRegPage");
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ImportarCommand => new RelayCommand(Importar);
        private async void Importar()
        {
            try
            {
                // Nothing is read or deleted unless the user confirms.
                bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de Componentes reemplazando los actuales?");

                if (answer)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    // The folder string is joined to the file name by plain concatenation, so
                    // GetFolderLocation must return a path ending in a separator.
                    string folderSources = Xamarin.Forms.DependencyService.Get<IExportFilesToLocation>().GetFolderLocation();

                    string pathSource = folderSources + "Componentes.json";

                    if (System.IO.File.Exists(pathSource))
                    {
                        // Counts the inserts that report failure.
                        int rechazados = 0;
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(pathSource))
                        {
                            string jsonData = reader.ReadToEnd();
                            // Each JSON object maps to a ComponenteLista by its IdComponente and
                            // Descripcion fields.
                            System.Collections.Generic.List<ComponenteLista> auxList = JsonConvert.DeserializeObject<System.Collections.Generic.List<ComponenteLista>>(jsonData);

                            // Stored data is deleted only after the file has been read, parsed and
                            // found to hold a list whose items all have a Descripcion, so a missing
                            // file, bad JSON, a null list or an item without Descripcion leaves the
                            // old data in place.
                            if (auxList == null || auxList.Exists(a => a?.Descripcion == null))
                            {
                                await Process.ShowMessage(App.TitleApp, "El archivo de datos para Componentes no contiene datos válidos");
                                return;
                            }
                            // From here on the old records are gone. A failing insert does not
                            // restore them and only raises rechazados: for example, a file of 5
                            // items with 2 rejected shows "No se importaron 2 registros de
                            // Componentes".
                            dataAccess.DeleteComponentes();

                            foreach (var item in auxList)
                            {
                                // Imported items keep their file ids. Rejected rows are counted
                                // and reported in place of the success message.
                                var ins = dataAccess.InsertComponente(
                                new ComponenteRealm
                                {
                                    IdComponente = item.IdComponente,
                                    Descripcion = item.Descripcion.ToUpper()
                                });
                                if (!ins.IsSuccess) rechazados++;

                            }
                        }

                        // The reload comes before the result message, so the list already shows
                        // the imported data when the message appears.
                        LoadComponentes();
                        await Process.ShowMessage(App.TitleApp, rechazados == 0 ? "Datos de Componentes importados correctamente" : "No se importaron " + rechazados + " registros de Componentes");
                    }
                    else
                    {
                        await Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Componentes");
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
                // The dialog stays up through the permission prompt and the file write, and is
                // hidden at the end or in the catch.
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);
                List<Componente> listaExport = new List<Componente>();
                List<ComponenteLista> listaArchivo = new List<ComponenteLista>();
                // Export reads from storage, not from MisComponentes, so it includes every stored
                // record even if the list was never loaded.
                Response res = dataAccess.GetComponentes();

                if (res.IsSuccess)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    // On success, Result is cast to List<Componente>.
                    listaExport = (List<Componente>)res.Result;

                    if (listaExport.Count > 0)
                    {
                        foreach (var item in listaExport)
                        {
                            // Each record is copied into a ComponenteLista, the same type Importar
                            // deserializes.
                            listaArchivo.Add(new ComponenteLista { IdComponente = item.IdComponente, Descripcion = item.Descripcion });
                        }
                        string data = JsonConvert.SerializeObject(listaArchivo);
                        string folderDestination = Xamarin.Forms.DependencyService.Get<IExportFilesToLocation>().GetFolderLocation();
                        string pathDestination = folderDestination + "Componentes.json";

                        // WriteAllText replaces any existing Componentes.json at that path.
                        File.WriteAllText(pathDestination, data);
                        await Process.ShowMessage(App.TitleApp, "Archivo Exportado en: " + pathDestination);
                    }
                    else
                        await Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");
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
        /// Nothing is awaited before MisComponentes is rebuilt. A successful read is therefore
        /// already in the list when this async void call returns; only the failure message is
        /// awaited.
        /// </summary>
        public async void LoadComponentes()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Black);
                //Spinner Is Visible
                IsRunning = true;

                Response res = dataAccess.GetComponentes();
                if (res.IsSuccess)
                {
                    // Built only on success. A failed read keeps the previous collection, which is
                    // null if nothing was ever loaded.
                    MisComponentes = new ObservableCollection<Componente>();
                    foreach (var item in (List<Componente>)res.Result)
                    {
                        // Each item is copied into a new Componente, so the list does not hold the
                        // objects returned by GetComponentes.
                        MisComponentes.Add(new Componente
                        {
                            IdComponente = item.IdComponente,
                            Descripcion = item.Descripcion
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
