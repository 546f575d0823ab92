/*
 * Keeps the Regional records shown on a list page in step with local storage, and moves them to
 * and from a JSON file. LoadRegionales reads the rows through DataAccess and replaces
 * MisRegionales with fresh copies. OnAppearing, the refresh command and a finished import all go
 * through it. Importar deletes every stored row and inserts the entries from Regionales.json.
 * Exportar writes the current MisRegionales to that same path. Nuevo stores a new
 * RegionalesListaRegViewModel on the shared MainViewModel before navigating to the registration
 * page.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Interfaces;
using CylaNo.Models;
using CylaNo.Services;
using GalaSoft.MvvmLight.Command;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CylaNo.ViewModels.Gestor
{
    public class RegionalesListaViewModel : BaseViewModel
    {
        #region Attributes        
        /// <summary>
        /// Stays null until LoadRegionales succeeds once. Each successful load assigns a new
        /// collection rather than clearing the old one.
        /// </summary>
        private ObservableCollection<Regional> _misRegionales;        
        NavigationService navigationService;
        DataAccess dataAccess;
        bool _isRunning;
        MainViewModel mainViewModel;
        /// <summary>
        /// Every constructor call overwrites this, so it holds the most recently created instance.
        /// </summary>
        static RegionalesListaViewModel instance;
        #endregion
        #region Contructors
        public RegionalesListaViewModel()
        {
            dataAccess = new DataAccess();            
            mainViewModel = MainViewModel.GetInstance();
            navigationService = new NavigationService();
            instance = this;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reloads from storage every time the page is shown, so the list matches what is stored
        /// when the page is shown again.
        /// </summary>
        public void OnAppearing()
        {            
            this.LoadRegionales(); 
        } 
        #endregion
        #region Instances
        /// <summary>
        /// Returns the stored instance, or a new one when there is none. The constructor stores
        /// itself, so after the first call the same object is returned.
        /// </summary>
        public static RegionalesListaViewModel GetInstance()
        {
            if (instance == null)
            {
                return new RegionalesListaViewModel();
            }

            return instance;
        }
        #endregion
        #region Properties
                
        public ObservableCollection<Regional> MisRegionales
        {
            get { return this._misRegionales; }
            set
            {
                if (this._misRegionales != value)
                {
                    this._misRegionales = value;
                    OnPropertyChanged(nameof(MisRegionales));
                }
            }            
        }
        public bool IsRunning
        {
            get { return this._isRunning; }
            set
            {
                if (this._isRunning != value)
                {
                    this._isRunning = value;
                    OnPropertyChanged(nameof(IsRunning));
                }
            }
        }
        #endregion
        #region Commands        
        public ICommand RefreshCommand
        {
            // Each read of the property builds a new RelayCommand. LoadRegionales shows its own
            // loading dialog, so the command needs no extra feedback.
            get { return new RelayCommand(LoadRegionales); }
        }
        public ICommand NuevoCommand
        {
            get { return new RelayCommand(Nuevo); }
        }
        /// <summary>
        /// A new registration view model is assigned on every tap, so nothing left from an earlier
        /// visit is carried over.
        /// </summary>
        private async void Nuevo()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Gradient);
                mainViewModel.RegionalesListaReg = new RegionalesListaRegViewModel();
                await this.navigationService.Navigate("RegionalesListaRegPage");
                // The dialog is hidden only after Navigate completes. If navigation throws, the
                // catch hides it instead.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await CylaNo.Helpers.Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ImportarCommand
        {
            get { return new RelayCommand(Importar); }
        }
        private async void Importar()
        {
            try
            {                
                // A negative answer ends the method without reading the file or touching storage.
                bool answer = await CylaNo.Helpers.Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de Regionales reemplazando los actuales?");
                if (answer)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        // RequestPermissionsAsync returns a dictionary keyed by permission, so the
                        // Storage status is read from it.
                        storageStatus = results[Permission.Storage];
                    }

                    // The file name is concatenated straight onto the folder string, so
                    // GetFolderLocation must return a path that already ends with a separator.
                    string newFile = String.Concat(DependencyService.Get<IExportFilesToLocation>().GetFolderLocation(), "Regionales.json");
                    if (File.Exists(newFile))
                    {
                        // Counts entries whose insert reported failure. It stays 0 when every
                        // insert succeeds.
                        int rechazados = 0;
                        using (StreamReader reader = new StreamReader(newFile))
                        {
                            string jsonData = reader.ReadToEnd();
                            // Malformed JSON throws here, before DeleteRegionales, so the catch
                            // shows the error and the stored rows are kept.
                            List<Regional> auxList = JsonConvert.DeserializeObject<List<Regional>>(jsonData);
                            // A null list, or an entry without Nombre or Sigla, leaves the stored
                            // rows in place.
                            if (auxList == null || auxList.Exists(a => a?.Nombre == null || a.Sigla == null))
                            {
                                await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "El archivo de datos para Regionales no contiene datos válidos");
                                return;
                            }
                            #region reemplaza Datos  
                            // Existing rows are deleted before any insert, so if the file holds an
                            // empty list the table ends up empty.
                            dataAccess.DeleteRegionales();
                            foreach (var item in auxList)
                            {
                                // Names and abbreviations are stored in upper case. Rejected rows
                                // are counted and reported in place of the success message.
                                Response ins = dataAccess.InsertRegional(new RegionalRealm
                                {
                                    IdRegional = item.IdRegional,
                                    Nombre = item.Nombre.ToUpper(),
                                    Sigla = item.Sigla.ToUpper()                                    
                                });
                                if (!ins.IsSuccess) rechazados++;
                            }
                            #endregion
                        }
                        // Reloads after the reader is disposed, so the list shows what was
                        // actually inserted rather than the file contents.
                        LoadRegionales();
                        // For example, with 10 entries and 2 failed inserts, the message reports 2
                        // records not imported.
                        await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, rechazados == 0 ? "Datos de Regionales importados correctamente" : "No se importaron " + rechazados + " registros de Regionales");
                    }
                    else
                    {
                        await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Regionales");
                    }                   
                }                                                
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // Failures from the permission calls, file reading, deserialization or storage all
                // end here.
                await CylaNo.Helpers.Process.ShowErrorMessage(ex, 500);
            }
        }
        public ICommand ExportarCommand
        {
            get { return new RelayCommand(Exportar); }
        }
        /// <summary>
        /// Exports what MisRegionales currently holds, not a fresh read of storage. The file goes
        /// to the same Regionales.json path that Importar reads, and WriteAllText replaces any
        /// earlier file.
        /// </summary>
        private async void Exportar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Gradient);
                if (MisRegionales.Count > 0)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    // Produces a JSON array of Regional objects, the same shape Importar
                    // deserializes back into a List<Regional>.
                    string data = JsonConvert.SerializeObject(MisRegionales);
                    string fileName = "Regionales.json";
                    string filePath = String.Concat(DependencyService.Get<IExportFilesToLocation>().GetFolderLocation(), fileName);
                    File.WriteAllText(filePath, data);                                                           
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Archivo Exportado en: " + filePath);                    
                }
                else
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");
                // Reached from both branches, so the loading dialog shown at the start is hidden
                // whether or not there was data.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await CylaNo.Helpers.Process.ShowErrorMessage(ex, 500);
            }
        }
        #endregion
        #region Funciones        
        /// <summary>
        /// async void, so callers cannot await it. The loading dialog and IsRunning are cleared on
        /// success and in the catch block.
        /// </summary>
        public async void LoadRegionales()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Gradient);
                IsRunning = true;
                // The Result of a successful response is cast to List<Regional>. A result of
                // another type throws InvalidCastException, which goes to the catch below.
                Response res = dataAccess.GetRegionales();
                if (res.IsSuccess)
                {                                       
                    // The new collection is assigned before it is filled. Bindings see one
                    // property change and then one Add notification per row.
                    this.MisRegionales = new ObservableCollection<Regional>();
                    foreach (Regional item in (List<Regional>)res.Result)
                    {
                        // Each row is copied into a new Regional, so the items in MisRegionales
                        // are separate objects from those in the result list.
                        this.MisRegionales.Add(new Regional() { IdRegional = item.IdRegional, Nombre = item.Nombre, Sigla = item.Sigla});
                    }
                }
                else
                    await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, res.Message, 200);

                IsRunning = false;
                UserDialogs.Instance.HideLoading();                
            }
            catch (Exception err)
            {
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
                await CylaNo.Helpers.Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion
    }
}
