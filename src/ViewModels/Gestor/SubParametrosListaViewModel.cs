/*
 * Lists the sub-parameters of the FichaTecnicaGeneral chosen on the Gestor screen, and moves the
 * whole sub-parameter table to and from a SubParametros.json file. The constructor fills
 * FichaTecnicaList and sets SelectedIndexFichaTecnica to the position of the sheet whose id is in
 * App.idxSelectFichaTecnicaGeneral_Gestor. That static App value is the shared state: the picker
 * setter writes it and LoadSubParametros reads it. LoadSubParametros rebuilds MisSubParametros by
 * walking the sheet's parameters and then each parameter's sub-parameters. It runs from
 * OnAppearing, RefreshCommand, a picker change and a finished import. The most recently
 * constructed instance is kept in a static field that GetInstance hands out.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Services;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using CylaNo.Interfaces;

namespace CylaNo.ViewModels.Gestor
{
    public class SubParametrosListaViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// A flat list with one entry per sub-parameter. Each entry carries copies of its parent
        /// parameter's Descripcion and Tipo and of the selected sheet's id and name.
        /// </summary>
        private ObservableCollection<SubParametroCadenaLista> _misSubParametros;
        private ObservableCollection<FichaTecnicaGeneral> _fichaTecnicaList;

        DataAccess dataAccess;
        bool _isRunning;
        NavigationService navigationService;
        MainViewModel mainViewModel;

        /// <summary>
        /// Holds an IdFichaTecnicaGeneral value, not a list position. The setter copies it into
        /// App.idxSelectFichaTecnicaGeneral_Gestor, which is compared with sheet ids.
        /// _selectedIndexFichaTecnica below is the position.
        /// </summary>
        int _selectedFichaTecnicaPicker;
        int _selectedIndexFichaTecnica;

        /// <summary>
        /// Every constructor run assigns this field. GetInstance therefore returns the latest
        /// instance, which is not necessarily the first.
        /// </summary>
        private static SubParametrosListaViewModel instance;
        #endregion

        public SubParametrosListaViewModel()
        {
            //Instances
            this.dataAccess = new DataAccess();
            this.navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();

            #region Cargando Combos Picker

            // Loaded in the constructor because LoadSubParametros later looks up the selected
            // sheet's name in FichaTecnicaList.
            List<FichaTecnicaGeneral> responseFichaTecnica = (List<FichaTecnicaGeneral>)this.dataAccess.GetFichasTecnicasGeneral().Result;
            FichaTecnicaList = new ObservableCollection<FichaTecnicaGeneral>();
            foreach (var item in responseFichaTecnica)
            {
                FichaTecnicaList.Add(item);
            }
            // Falls back to position 0 when no sheet matches the stored id. With sheet ids 3, 7
            // and 9, a stored id of 7 gives index 1; a stored id of 5 leaves it at 0.
            int idxPos = 0;
            for (int i = 0; i < FichaTecnicaList.Count; i++)
            {
                if (FichaTecnicaList[i].IdFichaTecnicaGeneral == App.idxSelectFichaTecnicaGeneral_Gestor)
                {
                    idxPos = i;
                    break;
                }
            }
            // Only the index is set here, not SelectedFichaTecnicaPicker, so construction does not
            // trigger LoadSubParametros. The list is filled later by OnAppearing.
            SelectedIndexFichaTecnica = idxPos;

            #endregion

            instance = this;
        }

        #region Method
        ///<summary>
        ///OnAppearing em SubParametroPage
        /// </summary>
        public void OnAppearing()
        {
            this.LoadSubParametros();
        }

        /// <summary>
        /// Builds an instance only when none has been constructed yet. The constructor also assigns
        /// the field, so a view model created with new replaces the one returned here.
        /// </summary>
        public static SubParametrosListaViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new SubParametrosListaViewModel();
            }

            return instance;
        }
        #endregion
        #region Propiedades

        public int SelectedFichaTecnicaPicker
        {
            set
            {
                if (_selectedFichaTecnicaPicker != value)
                {
                    _selectedFichaTecnicaPicker = value;
                    OnPropertyChanged("SelectedFichaTecnicaPicker");
                    // The new id has to be stored in App before the reload, because
                    // LoadSubParametros takes the sheet id from there and not from this property.
                    App.idxSelectFichaTecnicaGeneral_Gestor = _selectedFichaTecnicaPicker;
                    // A value of zero or less is stored but causes no reload. The list keeps the
                    // previous sheet's rows until the next refresh.
                    if (App.idxSelectFichaTecnicaGeneral_Gestor > 0)
                        LoadSubParametros();//Refrescando lista

                }
            }
            get { return _selectedFichaTecnicaPicker; }
        }


        public int SelectedIndexFichaTecnica
        {
            set
            {
                if (_selectedIndexFichaTecnica != value)
                {
                    _selectedIndexFichaTecnica = value;
                    OnPropertyChanged("SelectedIndexFichaTecnica");
                }
            }
            get { return _selectedIndexFichaTecnica; }
        }


        public ObservableCollection<SubParametroCadenaLista> MisSubParametros
        {
            set
            {
                if (_misSubParametros != value)
                {
                    _misSubParametros = value;
                    OnPropertyChanged("MisSubParametros");
                }
            }
            get { return _misSubParametros; }
        }

        public ObservableCollection<FichaTecnicaGeneral> FichaTecnicaList
        {
            set { SetValue(ref _fichaTecnicaList, value); }
            get { return _fichaTecnicaList; }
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
                // Each get builds a new RelayCommand. The command reruns LoadSubParametros for
                // whatever sheet id App holds at that moment.
                return new RelayCommand(LoadSubParametros);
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
                // Only whether the sheet query succeeds decides if navigation happens; its rows
                // are not used here.
                Response listFichas = this.dataAccess.GetFichasTecnicasGeneral();
                if (listFichas.IsSuccess)
                {
                    // A newly constructed SubParametrosListaRegViewModel is put on MainViewModel
                    // before navigating, so each press starts from a fresh registration view model
                    // and not a previous one.
                    this.mainViewModel.SubParametrosListaReg = new SubParametrosListaRegViewModel();
                    await this.navigationService.Navigate("SubParametrosListaRegPage");
                }
                else
                {
                    await Process.ShowMessage(App.TitleApp, "Primeramente se debe registrar datos de Fichas Técnicas.", 100);
                    return;
                }

            }
            catch (Exception ex)
            {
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
                // Nothing is read, deleted or inserted unless the user confirms the replacement.
                bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Importar los datos de los Sub Parametros reemplazando los actuales?");
                if (answer)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                        storageStatus = results[Permission.Storage];
                    }
                    // The folder returned by IExportFilesToLocation is joined to the file name by
                    // plain concatenation, with no separator added. Exportar writes to this same
                    // name, so its output is what this import expects.
                    String pathSource = DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "SubParametros.json";
                    if (File.Exists(pathSource))
                    {
                        using (StreamReader reader = new StreamReader(pathSource))
                        {
                            string jsonData = reader.ReadToEnd();
                            // A file holding the JSON literal null deserializes to null; it, and
                            // an entry without Descripcion, are refused before the table is deleted.
                            List<SubParametroCadenaLista> auxList = (List<SubParametroCadenaLista>)JsonConvert.DeserializeObject(jsonData, typeof(List<SubParametroCadenaLista>));
                            if (auxList == null || auxList.Exists(a => a?.Descripcion == null))
                            {
                                await Process.ShowMessage(App.TitleApp, "El archivo de datos para Sub Parametros no contiene datos válidos");
                                return;
                            }
                            //Reiniciando la tabla SubParametroCadenaRealm
                            this.dataAccess.DeleteSubParametroCadenas();

                            //Cargando de ListaSubParametros
                            List<SubParametroCadenaRealm> subParametroCadenaList = new List<SubParametroCadenaRealm>();
                            SubParametroCadenaRealm subParametroCadena = new SubParametroCadenaRealm();
                            // The table has already been emptied, so every stored row comes from
                            // the file. Ids, Orden and Tipo are kept as exported, and Descripcion
                            // is upper-cased: "abc" is stored as "ABC".
                            foreach (SubParametroCadenaLista item in auxList)
                            {
                                subParametroCadena = new SubParametroCadenaRealm()
                                {
                                    IdSubParametroCadena = item.IdSubParametroCadena,
                                    IdParametroCadena = item.IdParametroCadena,
                                    Descripcion = item.Descripcion.ToUpper(),
                                    Orden = item.Orden,
                                    Tipo = item.Tipo
                                };
                                subParametroCadenaList.Add(subParametroCadena);
                            }
                            // All rows go to the store in a single call once the list is complete.
                            this.dataAccess.InsertSubParametroCadenas(subParametroCadenaList);

                        }
                        // Runs after the using block has closed the file. It re-reads the store
                        // for the currently selected sheet only, so imported rows of other sheets
                        // appear once that sheet is picked.
                        this.LoadSubParametros();
                        await Process.ShowMessage(App.TitleApp, "Datos de Sub Parametros importados correctamente");
                    }
                    else
                    {
                        await Process.ShowMessage(App.TitleApp, "No se encontró el archivo de datos para Sub Parametros");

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
                // The overlay is hidden on every exit: after either message, and in the catch.
                UserDialogs.Instance.ShowLoading("Cargando Datos...", MaskType.Black);
                List<SubParametroCadena> listaExport = new List<SubParametroCadena>();
                List<SubParametroCadenaLista> listaArchivo = new List<SubParametroCadenaLista>();

                // Reads through GetSubParametroCadenas, which takes no sheet id, instead of
                // copying MisSubParametros. The file therefore does not depend on the sheet
                // selected on screen.
                Response res =  this.dataAccess.GetSubParametroCadenas();
                if (res.IsSuccess)
                {
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                        storageStatus = results[Permission.Storage];
                    }

                    listaExport = (List<SubParametroCadena>)res.Result;
                    if (listaExport.Count > 0)
                    {
                        // Only the five stored fields are copied. Display fields such as
                        // IsVisibleTipo, IdFichaTecnicaGeneral or NombreFichaTecnicaGeneral stay
                        // at their defaults in the file, and Importar reads back just these five.
                        foreach (SubParametroCadena item in listaExport)
                        {
                            listaArchivo.Add(new SubParametroCadenaLista
                            {
                                IdSubParametroCadena = item.IdSubParametroCadena,
                                IdParametroCadena = item.IdParametroCadena,
                                Descripcion = item.Descripcion,
                                Orden = item.Orden,
                                Tipo = item.Tipo
                            });
                        }
                        //Procesando la Exportación
                        var data = JsonConvert.SerializeObject(listaArchivo);
                        String pathDestination = DependencyService.Get<IExportFilesToLocation>().GetFolderLocation() + "SubParametros.json";
                        // WriteAllText creates the file or overwrites an earlier
                        // SubParametros.json at that path.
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

        #region Metodos

        /// <summary>
        /// Rebuilds the list in two levels: first the parameters of the sheet in
        /// App.idxSelectFichaTecnicaGeneral_Gestor, then each parameter's sub-parameters, flattened
        /// in that order. It is async void, so callers such as the picker setter and Importar do
        /// not wait for it.
        /// </summary>
        public async void LoadSubParametros()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando...", MaskType.Black);
                this.IsRunning = true;

                // A new empty collection replaces the old one before querying. If the parameter
                // query fails, the page shows an empty list rather than the previous sheet's rows.
                this.MisSubParametros = new ObservableCollection<SubParametroCadenaLista>();

                Response res = this.dataAccess.GetParametroCadenasFichaGral(App.idxSelectFichaTecnicaGeneral_Gestor);
                if (res.IsSuccess)
                {
                    // The sheet is looked up once, outside the loops. If it is not in
                    // FichaTecnicaList, every row gets IdFichaTecnicaGeneral 0 and an empty
                    // NombreFichaTecnicaGeneral.
                    FichaTecnicaGeneral fichaTecnica = FichaTecnicaList.Where(a => a.IdFichaTecnicaGeneral == App.idxSelectFichaTecnicaGeneral_Gestor).FirstOrDefault();
                    foreach (var parItem in (List<ParametroCadena>)res.Result)
                    {
                        Response resSub = this.dataAccess.GetSubParametroCadenasByParametro_List(parItem.IdParametroCadena);
                        // A parameter whose sub-parameter query does not succeed contributes no
                        // rows and shows no message.
                        if (resSub.IsSuccess)
                        {
                            foreach (var subItem in ((List<SubParametroCadena>)resSub.Result))
                            {
                                // IsVisibleTipo is false for a null or empty Tipo and for "SIN
                                // TIPO" in any letter case. For example, "sin tipo" gives false
                                // and "Lista" gives true. IdParametroCadena comes from parItem,
                                // the parameter being walked.
                                this.MisSubParametros.Add(new SubParametroCadenaLista
                                {
                                    IdSubParametroCadena = subItem.IdSubParametroCadena,
                                    IdParametroCadena = parItem.IdParametroCadena,
                                    Descripcion = subItem.Descripcion,
                                    Orden = subItem.Orden,
                                    Tipo = subItem.Tipo,
                                    IsVisibleTipo = String.IsNullOrEmpty(subItem.Tipo) || subItem.Tipo.ToUpper() == "SIN TIPO" ? false : true,

                                    IdFichaTecnicaGeneral = fichaTecnica != null ? fichaTecnica.IdFichaTecnicaGeneral : 0,
                                    NombreFichaTecnicaGeneral = fichaTecnica != null ? fichaTecnica.NombreFichaTecnica : "",
                                    DescripcionParametro = parItem.Descripcion,
                                    TipoParametro = parItem.Tipo
                                });
                            }
                        }
                    }
                }
                else
                    await Process.ShowMessage(App.TitleApp, res.Message, 200);

                // IsRunning and the overlay are reset whether the parameter query succeeded or
                // not, and again in the catch.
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
