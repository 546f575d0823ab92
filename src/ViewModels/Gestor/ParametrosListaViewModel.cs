/*
 * Drives the parameter list page. It loads the general sheets into a picker, shows the parameters
 * of the chosen sheet, opens the form for a new parameter, and imports or exports all parameters
 * as Parametros.json in the folder given by IExportFilesToLocation. The chosen sheet id lives in
 * App.idxSelectFichaTecnicaGeneral_Gestor: the SelectedFichaTecnicaPicker setter writes it, while
 * LoadParametros and ParametrosListaRegViewModel read it. One instance is kept in a static field
 * and returned by GetInstance. Export writes the same ParametroCadenaLista shape that Import reads
 * back, and Import upper-cases the text on the way in.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Xamarin.Forms;

using CylaNo.Interfaces;

namespace CylaNo.ViewModels.Gestor
{
    public class ParametrosListaViewModel : BaseViewModel
    {
        #region Atributos/Propriedades

        private ObservableCollection<ParametroCadenaLista> _misParametros;
        private ObservableCollection<FichaTecnicaGeneral> _fichaTecnicaList;
        private DataAccess dataAccess;
        private bool _isRunning;
        private NavigationService navigationService;
        /// <summary>
        /// Shared main view model; Nuevo stores the new form's view model on it before navigating.
        /// </summary>
        private MainViewModel mainViewModel;

        /// <summary>
        /// Sheet id from the picker; changing it also changes the global selection.
        /// </summary>
        private int _selectedFichaTecnicaPicker;
        private int _selectedIndexFichaTecnica;

        public int SelectedFichaTecnicaPicker
        {
            get
            {
                return _selectedFichaTecnicaPicker;
            }
            set
            {
                if (_selectedFichaTecnicaPicker != value)
                {
                    _selectedFichaTecnicaPicker = value;
                    OnPropertyChanged(nameof(SelectedFichaTecnicaPicker));
                    // Copying the id to the global keeps the list, the reload and the form on the
                    // same sheet. Ids of zero or less still change the global but do not trigger a
                    // load.
                    App.idxSelectFichaTecnicaGeneral_Gestor = _selectedFichaTecnicaPicker;
                    if (App.idxSelectFichaTecnicaGeneral_Gestor > 0) LoadParametros();
                }
            }
        }

        public int SelectedIndexFichaTecnica
        {
            get
            {
                return _selectedIndexFichaTecnica;
            }
            set
            {
                if (_selectedIndexFichaTecnica != value)
                {
                    _selectedIndexFichaTecnica = value;
                    OnPropertyChanged(nameof(SelectedIndexFichaTecnica));
                }
            }
        }

        public ObservableCollection<ParametroCadenaLista> MisParametros
        {
            get { return _misParametros; }
            set
            {
                if (_misParametros != value)
                {
                    _misParametros = value;
                    OnPropertyChanged(nameof(MisParametros));
                }
            }
        }

        public ObservableCollection<FichaTecnicaGeneral> FichaTecnicaList
        {
            get { return _fichaTecnicaList; }
            set
            {
                if (_fichaTecnicaList != value)
                {
                    _fichaTecnicaList = value;
                    OnPropertyChanged(nameof(FichaTecnicaList));
                }
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                    OnPropertyChanged(nameof(IsRunning));
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the sheet list from the store and points the picker at the global selection. The
        /// parameters themselves load later, through OnAppearing or a picker change.
        /// </summary>
        public ParametrosListaViewModel()
        {
            dataAccess = new DataAccess();
            navigationService = new NavigationService();

            mainViewModel = MainViewModel.GetInstance();

            var listaFichasTecnicasGeneral = (List<FichaTecnicaGeneral>)dataAccess.GetFichasTecnicasGeneral().Result;

            // A new ObservableCollection is filled item by item from the query result, and the
            // picker binds to it.
            FichaTecnicaList = new ObservableCollection<FichaTecnicaGeneral>();

            foreach (var ficha in listaFichasTecnicasGeneral)
            {
                FichaTecnicaList.Add(ficha);
            }

            // Same preselection as the form: the position of the sheet with the global id, or 0
            // when none matches.
            var idx = 0;
            for (int i = 0; i < FichaTecnicaList.Count; i++)
            {
                if (FichaTecnicaList[i].IdFichaTecnicaGeneral == App.idxSelectFichaTecnicaGeneral_Gestor)
                {
                    idx = i; break;
                }
            }

            SelectedIndexFichaTecnica = idx;

            // Every construction replaces the static instance, so GetInstance returns the most
            // recently built view model, not only one it created itself.
            instance = this;
        }

        /// <summary>
        /// Reloads each time the page appears, so changes saved by the form show on return.
        /// </summary>
        public void OnAppearing()
        {
            LoadParametros();
        }

        #endregion


        #region SingleTon

        static ParametrosListaViewModel instance;

        /// <summary>
        /// Creates an instance on the first call when none exists yet.
        /// </summary>
        public static ParametrosListaViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new ParametrosListaViewModel();
            }

            return instance;
        }

        #endregion


        #region Commands

        /// <summary>
        /// Runs the same reload that a picker change triggers.
        /// </summary>
        public System.Windows.Input.ICommand RefreshCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(LoadParametros); }
        }

        public System.Windows.Input.ICommand NuevoCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Nuevo); }
        }

        /// <summary>
        /// The sheet query only gates navigation: when it fails, the form is not opened. A fresh
        /// form view model is assigned before navigating, so the page binds to a blank NUEVO form.
        /// </summary>
        private async void Nuevo()
        {
            try
            {
                #region Codigo
                var listFichas = dataAccess.GetFichasTecnicasGeneral();

                if (listFichas.IsSuccess)
                {
                    mainViewModel.ParametrosListaReg = new ParametrosListaRegViewModel();
                    await navigationService.Navigate("ParametrosListaRegPage");
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Primeramente se debe registrar datos de Fichas Tecnicas.", 100);
                #endregion
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        public System.Windows.Input.ICommand ImportarCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Importar); }
        }

        /// <summary>
        /// After a yes to the confirmation, replaces every stored parameter with the file contents;
        /// a no does nothing.
        /// </summary>
        private async void Importar()
        {
            try
            {
                #region Code
                var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de Parametros reemplazando los actuales?");

                if (answer)
                {
                    // Storage permission is requested when it is not granted; the code then goes
                    // on to the file check whatever status comes back.
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    // The path is built by plain concatenation, so the folder location must end
                    // with its separator for the file name to fall inside it.
                    var pathSource = DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "Parametros.json";
                    if (File.Exists(pathSource))
                    {
                        using (StreamReader reader = new StreamReader(pathSource))
                        {
                            string jsonData = reader.ReadToEnd();
                            // Deserialized and checked before the delete, so unreadable JSON, a
                            // null list or an entry without Descripcion or Tipo leaves the current
                            // parameters in place.
                            var auxList = JsonConvert.DeserializeObject<List<ParametroCadenaLista>>(jsonData);
                            if (auxList == null || auxList.Exists(a => a?.Descripcion == null || a.Tipo == null))
                            {
                                await Process.ShowMessage(App.TitleApp, "El archivo de datos para Parametros no contiene datos válidos");
                                return;
                            }

                            // All parameters are replaced, not merged; entries the store
                            // rejects (e.g. a repeated id) are left out without a message.
                            dataAccess.DeleteParametroCadenas();

                            // Each entry becomes a store record: ids and order are copied as they
                            // are, and the description and type are upper-cased.
                            List<ParametroCadenaRealm> parametroCadenaList = new List<ParametroCadenaRealm>();
                            ParametroCadenaRealm parametroCadena = new ParametroCadenaRealm();
                            foreach (var item in auxList)
                            {
                                parametroCadena = new ParametroCadenaRealm();
                                parametroCadena.IdParametroCadena = item.IdParametroCadena;
                                parametroCadena.IdFichaTecnicaGeneral = item.IdFichaTecnicaGeneral;
                                parametroCadena.Descripcion = item.Descripcion.ToUpper();
                                parametroCadena.Orden = item.Orden;
                                parametroCadena.Tipo = item.Tipo.ToUpper();
                                parametroCadenaList.Add(parametroCadena);
                            }

                            // The converted records are inserted as one batch after the delete.
                            dataAccess.InsertParametroCadenas(parametroCadenaList);
                        }

                        // The reload shows the currently selected sheet's parameters from the new
                        // data.
                        LoadParametros();
                        await Process.ShowMessage(App.TitleApp, "Datos de Parametros importados correctamente");
                    }
                    else
                    {
                        await Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Parametros");
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Hides the loading dialog in case one is showing, although Importar itself never
                // opens one.
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        public System.Windows.Input.ICommand ExportarCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Exportar); }
        }

        /// <summary>
        /// Writes every stored parameter, across all sheets, to Parametros.json and overwrites any
        /// existing file.
        /// </summary>
        private async void Exportar()
        {
            try
            {
                #region Code
                // The loading dialog is hidden at the end of the try block or in the catch.
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);

                List<ParametroCadena> listaExport = new List<ParametroCadena>();
                List<ParametroCadenaLista> listaArchivo = new List<ParametroCadenaLista>();

                var res = dataAccess.GetParametroCadenas();

                if (res.IsSuccess)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        storageStatus = results[Permission.Storage];
                    }

                    // An empty list and a failed query both end in "Ningún dato para exportar",
                    // and in either case no file is written.
                    listaExport = (List<ParametroCadena>)res.Result;

                    if (listaExport.Count > 0)
                    {
                        foreach (var item in listaExport)
                        {
                            // Mapped to ParametroCadenaLista so the file matches what Importar
                            // deserializes; NombreFichaTecnicaGeneral and IsVisibleTipo keep their
                            // defaults.
                            listaArchivo.Add(new ParametroCadenaLista
                            {
                                IdParametroCadena = item.IdParametroCadena,
                                IdFichaTecnicaGeneral = item.IdFichaTecnicaGeneral,
                                Descripcion = item.Descripcion,
                                Orden = item.Orden,
                                Tipo = item.Tipo
                            });
                        }

                        string data = JsonConvert.SerializeObject(listaArchivo);
                        string pathDestination = DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "Parametros.json";

                        File.WriteAllText(pathDestination, data);

                        await Process.ShowMessage(App.TitleApp, "Archivo Exportado en: " + pathDestination);
                    }
                    else
                        await Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Ningún dato para exportar");

                UserDialogs.Instance.HideLoading();
                #endregion
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        #endregion

        #region Metodos y Funciones

        /// <summary>
        /// Rebuilds MisParametros for the global sheet id. A new, empty collection is assigned
        /// before the query, so a failed query leaves the list empty and shows the store's message.
        /// This is async void, so errors reach only the catch, which also clears the busy state.
        /// </summary>
        public async void LoadParametros()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Black);
                IsRunning = true;
                MisParametros = new ObservableCollection<ParametroCadenaLista>();

                var res = dataAccess.GetParametroCadenasFichaGral(App.idxSelectFichaTecnicaGeneral_Gestor);

                if (res.IsSuccess)
                {
                    // Looked up once; every row gets this sheet's name, or "" when the id is not
                    // in FichaTecnicaList.
                    var fichaSeleccionada = FichaTecnicaList.Where(a => a.IdFichaTecnicaGeneral == App.idxSelectFichaTecnicaGeneral_Gestor).FirstOrDefault();
                    foreach (var item in (List<ParametroCadena>)res.Result)
                    {
                        // IsVisibleTipo is false for an empty type or for "SIN TIPO" in any
                        // casing, and true otherwise. Example: "lista" gives true and "sin tipo"
                        // gives false.
                        MisParametros.Add(new ParametroCadenaLista
                        {
                            IdParametroCadena = item.IdParametroCadena,
                            IdFichaTecnicaGeneral = item.IdFichaTecnicaGeneral,
                            Descripcion = item.Descripcion,
                            Orden = item.Orden,
                            Tipo = item.Tipo,
                            NombreFichaTecnicaGeneral = fichaSeleccionada != null ? fichaSeleccionada.NombreFichaTecnica : "",
                            IsVisibleTipo = String.IsNullOrEmpty(item.Tipo) || item.Tipo.ToUpper() == "SIN TIPO" ? false : true,
                        });
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message, 200);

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
