/*
 * Lists users together with the name of their Regional, and moves the user table to and from a
 * Usuarios.json file. LoadUsuarios reloads RegionalList first, then builds MisPersonales from the
 * stored users, resolving each IdRegional to a name. It runs from OnAppearing, RefreshCommand and
 * a finished import. Exportar writes MisPersonales as it was last loaded, while Importar replaces
 * the stored users with the file's rows. Nuevo gives MainViewModel a fresh
 * UsuariosListaRegViewModel before navigating, and GetInstance returns the most recently
 * constructed instance.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using CylaNo.Interfaces;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CylaNo.ViewModels.Gestor
{
    public class UsuariosListaViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Built by LoadUsuarios. Exportar serializes this collection as it stands, NombreRegional
        /// included.
        /// </summary>
        private ObservableCollection<PersonalLista> _misPersonales;
        private ObservableCollection<Regional> _regionalList;

        DataAccess dataAccess;
        bool _isRunning;
        NavigationService navigationService;
        MainViewModel mainViewModel;

        /// <summary>
        /// Every constructor run assigns this field, so the newest instance is the one returned.
        /// </summary>
        private static UsuariosListaViewModel instance;

        #endregion
        /// <summary>
        /// Loads nothing; MisPersonales stays null until OnAppearing or RefreshCommand calls
        /// LoadUsuarios.
        /// </summary>
        public UsuariosListaViewModel()
        {
            //Instances
            this.dataAccess = new DataAccess();
            this.navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();

            instance = this;
        }
        #region Method

        public void OnAppearing()
        {
            this.LoadUsuarios();
        }

        /// <summary>
        /// Creates an instance only when none has been built yet. Any later new replaces it through
        /// the constructor.
        /// </summary>
        public static UsuariosListaViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new UsuariosListaViewModel();
            }

            return instance;
        }
        #endregion

        #region Propiedades

        public ObservableCollection<PersonalLista> MisPersonales
        {
            set
            {
                if (_misPersonales != value)
                {
                    _misPersonales = value;
                    OnPropertyChanged("MisPersonales");
                }
            }
            get { return _misPersonales; }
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

        public bool IsRunning
        {
            set { SetValue(ref _isRunning, value); }
            get { return _isRunning; }
        }
        #endregion

        #region Comandos

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(LoadUsuarios);
            }
        }

        public ICommand NuevoCommand
        {
            get
            {
                return new RelayCommand(this.Nuevo);
            }
        }

        private async void Nuevo()
        {
            try
            {
                // Navigation goes ahead only when the regional query succeeds. The registration
                // form runs its own regional query to fill its picker.
                Response listReg = this.dataAccess.GetRegionales();
                if (listReg.IsSuccess)
                {
                    // A new view model for each press, so the form opens as "Proceso: NUEVO" with
                    // an empty name and no regional selected.
                    this.mainViewModel.UsuariosListaReg = new UsuariosListaRegViewModel();
                    await this.navigationService.Navigate("UsuariosListaRegPage");
                }
                else
                {
                    await Process.ShowMessage(App.TitleApp, "Primeramente se debe registrar datos de Regionales.", 100);
                    return;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }

        }
        public ICommand ImportarCommand
        {
            get
            {
                return new RelayCommand(this.Importar);
            }
        }

        private async void Importar()
        {
            try
            {
                // Nothing is read or deleted unless the user confirms the replacement.
                bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de Usuarios reemplazando los actuales?");
                if (answer)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                        storageStatus = results[Permission.Storage];
                    }
                    // The same folder and file name that Exportar writes to, joined with no
                    // separator added.
                    String pathSource = DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "Usuarios.json";
                    if (File.Exists(pathSource))
                    {
                        int rechazados = 0;
                        using (StreamReader reader = new StreamReader(pathSource))
                        {
                            string jsonData = reader.ReadToEnd();
                            // Read as PersonalLista, the type Exportar writes. Only IdPersonal,
                            // Nombre and IdRegional are used below; NombreRegional in the file is
                            // ignored.
                            List<PersonalLista> auxList = (List<PersonalLista>)JsonConvert.DeserializeObject(jsonData, typeof(List<PersonalLista>));
                            // An empty or null file, or a record without Nombre, leaves the
                            // stored users in place.
                            if (auxList == null || auxList.Exists(a => a?.Nombre == null))
                            {
                                await Process.ShowMessage(App.TitleApp, "El archivo de datos para Usuarios no contiene datos válidos");
                                return;
                            }

                            //Borrando Realm
                            this.dataAccess.DeletePersonales();

                            //Cargando de ListaPersonales
                            foreach (PersonalLista item in auxList)
                            {
                                // Rejected rows are counted and reported in place of the success
                                // message.
                                Response ins = this.dataAccess.InsertPersonal(new PersonalRealm
                                {
                                    IdPersonal = item.IdPersonal,
                                    Nombre = item.Nombre.ToUpper(),
                                    IdRegional = item.IdRegional
                                });
                                // Unlike Guardar in the registration form, which inserts with
                                // IdPersonal 0, import passes each row's IdPersonal from the file
                                // through unchanged.
                                if (!ins.IsSuccess) rechazados++;
                            }
                        }
                        // The reload runs after the using block has closed the file and before the
                        // result message.
                        this.LoadUsuarios();
                        // With 10 rows of which 2 are refused, the message reads "No se importaron
                        // 2 registros de Usuarios"; with no refusals the success text is shown.
                        await Process.ShowMessage(App.TitleApp, rechazados == 0 ? "Datos de Usuarios importados correctamente" : "No se importaron " + rechazados + " registros de Usuarios");
                    }
                    else
                    {
                        await Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Usuarios");
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        public ICommand ExportarCommand
        {
            get
            {
                return new RelayCommand(this.Exportar);
            }
        }

        private async void Exportar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);

                // Exports the list on screen rather than querying the store, so rows saved since
                // the last LoadUsuarios are left out until a refresh.
                if (MisPersonales.Count > 0)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                        storageStatus = results[Permission.Storage];
                    }

                    //Procesando la Exportación
                    var data = JsonConvert.SerializeObject(MisPersonales);
                    String pathDestination = DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "Usuarios.json";
                    // WriteAllText creates the file or overwrites an earlier Usuarios.json at that
                    // path.
                    File.WriteAllText(pathDestination, data);

                    await Process.ShowMessage(App.TitleApp, "Archivo Exportado en: " + pathDestination);
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");

                // The overlay is hidden after either message, and in the catch.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// It is async void, so callers such as Importar and the commands continue without waiting
        /// for the list to finish.
        /// </summary>
        public async void LoadUsuarios()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Black);
                this.IsRunning = true;

                // Regionals are loaded first because each user's NombreRegional is looked up in
                // RegionalList. When this query fails, the previous RegionalList is kept.
                Response listReg = this.dataAccess.GetRegionales();
                if (listReg.IsSuccess)
                    RegionalList = new ObservableCollection<Regional>((List<Regional>)listReg.Result);

                // The collection is replaced with an empty one before the user query, so a failed
                // query leaves an empty list on screen.
                this.MisPersonales = new ObservableCollection<PersonalLista>();
                this.MisPersonales.Clear();

                Response res = this.dataAccess.GetPersonales();
                if (res.IsSuccess)
                {
                    this.MisPersonales = new ObservableCollection<PersonalLista>();
                    foreach (var data in ((List<Personal>)res.Result))
                    {
                        // A user whose IdRegional is not in RegionalList gets an empty
                        // NombreRegional. A user with IdRegional 4, where regional 4 is named
                        // NORTE, shows NORTE.
                        Regional regionalAux = RegionalList.Where(a => a.IdRegional == data.IdRegional).FirstOrDefault();
                        this.MisPersonales.Add(new PersonalLista
                        {
                            IdPersonal = data.IdPersonal,
                            Nombre = data.Nombre,
                            IdRegional = data.IdRegional,
                            NombreRegional = regionalAux != null ? regionalAux.Nombre : ""
                        });
                    }

                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message, 200);

                // IsRunning and the overlay are reset whether the user query succeeded or not, and
                // again in the catch.
                this.IsRunning = false;

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                this.IsRunning = false;
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion
    }
}
