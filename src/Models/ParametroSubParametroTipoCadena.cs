/*
 * Defines the Realm-stored records for chain parameters, sub-parameters and chain types, along
 * with the plain row objects that lists bind to. The list rows expose edit and delete commands,
 * and SubParametroCadena opens a value-entry page chosen by its Tipo. Every row object builds its
 * own DataAccess and NavigationService and takes the shared MainViewModel from GetInstance. Before
 * navigating, each command puts the page view model on MainViewModel. Selecting a sub-parameter
 * reads several App-level globals set by earlier screens, upserts a technical sheet record keyed
 * by them, and only then branches on the type.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using GalaSoft.MvvmLight.Command;
using Realms;
using System;
using System.Windows.Input;

namespace CylaNo.Models
{
    #region Base de Datos
    /// <summary>
    /// Stored parameter record. GetHashCode returns the primary key itself, so two objects with the
    /// same IdParametroCadena hash alike.
    /// </summary>
    public class ParametroCadenaRealm : RealmObject
    {
        [PrimaryKey]
        public int IdParametroCadena { get; set; }
        public int IdFichaTecnicaGeneral { get; set; }
        public string Descripcion { get; set; }
        public int Orden { get; set; }
        public string Tipo { get; set; }

        /// <summary>
        /// The hash is just the id, so id 7 hashes to 7.
        /// </summary>
        public override int GetHashCode()
        {
            return IdParametroCadena;
        }
    }
    #endregion
    #region FormListaComun
    /// <summary>
    /// Row shown in the parameter list; both commands act on this row's IdParametroCadena.
    /// </summary>
    public class ParametroCadenaLista
    {
        #region Servicios
        private  NavigationService navigationService;
        #endregion
        #region ViewModels
        private  MainViewModel mainViewModel;
        #endregion
        #region Variables
        private DataAccess dataAccess;
        #endregion

        #region Propiedades
        public int IdParametroCadena { get; set; }

        public int IdFichaTecnicaGeneral { get; set; }

        public string Descripcion { get; set; }

        public int Orden { get; set; }

        public string Tipo { get; set; }

        public string NombreFichaTecnicaGeneral { get; set; }

        public bool IsVisibleTipo { get; set; }

        #endregion

        #region Constructores
        /// <summary>
        /// Each row gets its own navigation and data services, while MainViewModel comes from a
        /// shared instance, so the view models set on it are seen app-wide.
        /// </summary>
        public ParametroCadenaLista()
        {
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
            this.dataAccess = new DataAccess();
        }
        #endregion

        #region Comandos
        /// <summary>
        /// The getter builds a new RelayCommand each time it is read; the command runs Editar on
        /// this row.
        /// </summary>
        public ICommand EditarCommand
        {
            get { return new RelayCommand(Editar); }
        }

        /// <summary>
        /// Handles its own errors because it is async void, so a thrown exception cannot reach a
        /// caller. The loading overlay is hidden on both the normal and the catch path. An id of 0
        /// or less counts as no selection.
        /// </summary>
        async void Editar()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Cargando Datos...", Acr.UserDialogs.MaskType.Black);
                if (IdParametroCadena > 0)
                {
                    // The registration view model gets this row and is stored on MainViewModel
                    // before navigation starts.
                    mainViewModel.ParametrosListaReg = new ViewModels.Gestor.ParametrosListaRegViewModel(this);
                    await navigationService.Navigate("ParametrosListaRegPage");
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de los Parametros.");
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand EliminarCommand
        {
            get { return new RelayCommand(Eliminar); }
        }
        /// <summary>
        /// Unlike Editar, this shows no loading overlay. It deletes only after the user confirms,
        /// and failures go to the same error dialog with code 500.
        /// </summary>
        async void Eliminar()
        {
            try
            {

                if (IdParametroCadena > 0)
                {
                    var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro del Parametro seleccionado?");
                    if (answer)
                    {
                        this.dataAccess.DeleteParametroCadena(IdParametroCadena);
                        // After the delete, the list view model's shared instance reloads its data
                        // so the deleted row no longer appears.
                        var parametrosListaViewModel = ViewModels.Gestor.ParametrosListaViewModel.GetInstance();
                        parametrosListaViewModel.LoadParametros();
                    }

                }
                else

                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro del Parametro.");
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion
    }
    #endregion

    #region Tipo Parametro
    /// <summary>
    /// Plain id and name pair for a parameter type; it holds no logic.
    /// </summary>
    public class TipoParametro
    {
        #region Propiedades
        public int idTipo { get; set; }
        public string Tipo { get; set; }
        #endregion
    }
    #endregion

    #region SubParametroCadena
    /// <summary>
    /// Sub-parameter of a chain parameter. Its command records a technical sheet entry for the
    /// current selection and opens the input page that matches Tipo.
    /// </summary>
    public class SubParametroCadena
    {
        #region Variables
        private DataAccess dataAccess;
        #endregion
        #region Servicios
        private NavigationService navigationService;
        #endregion
        #region ViewModels
        private MainViewModel mainViewModel;
        #endregion
        #region Propiedades
        public int IdSubParametroCadena { get; set; }
        public int IdParametroCadena { get; set; }
        public string Descripcion { get; set; }
        public string Tipo { get; set; }
		public int Orden { get; set; }
        #endregion

        #region Constructores
        /// <summary>
        /// Builds its own data and navigation services and takes the shared MainViewModel, as the
        /// list rows do.
        /// </summary>
        public SubParametroCadena()
        {
            this.dataAccess = new DataAccess();
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
        }
		#endregion
        #region Metodos
        public ICommand SelectSubParCadenaCommand
        {
            get { return new RelayCommand(SelectSubParCadena); }
        }

        /// <summary>
        /// Steps: load the parent parameter by IdParametroCadena, require success, and require the
        /// App globals to be set with a non-empty work order list. Then save the sheet record and
        /// only after that check Tipo. The record is therefore written even when Tipo turns out
        /// null or unknown.
        /// </summary>
        async void SelectSubParCadena()
        {
            try
            {

                var parCadena = this.dataAccess.GetParametroCadena(IdParametroCadena);
                if (parCadena.IsSuccess)
                {
                    if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0 && App.globalOrdenTrabajo != null
                        && App.globalVano != null && App.globalComponente != null && App.globalParametroCadena != null)
                    {
                        // Any exception raised while saving ends up in the catch below as a plain
                        // message, and navigation is skipped.
                        GuardarFichaTecnicaCadena_SubParCadena();

                        var response = (ParametroCadena)parCadena.Result;

                        #region Validaciones Tipo
                        // Checked before ToUpper is called on Tipo, which would throw on null.
                        if (this.Tipo==null)
                        {
                            await Process.ShowMessage(App.TitleApp, "Error: No se tiene todavía definido un tipo para el SubParámetro: " + Descripcion);
                            return;
                        }
                        #endregion
                        // The type compare ignores case through ToUpper, so "numerico" and
                        // "Numerico" both open NumericoPage.
                        if (this.Tipo.ToUpper() == "NUMERICO")
                        {
                            // The same sequence repeats in each known branch: store this as the
                            // global sub-parameter, put a view model built from this on
                            // MainViewModel, then navigate.
                            App.globalSubParametroCadena = this;
                            mainViewModel.Numerico = new NumericoViewModel(this);
                            await navigationService.Navigate("NumericoPage");
                        }
                        else if (this.Tipo.ToUpper() == "LISTA")
                        {
                            App.globalSubParametroCadena = this;
                            mainViewModel.Lista = new ListaViewModel(this);
                            await navigationService.Navigate("ListaPage");
                        }
                        else if (this.Tipo.ToUpper() == "TEXTO")
                        {
                            App.globalSubParametroCadena = this;
                            mainViewModel.Texto = new TextoViewModel(this);
                            await navigationService.Navigate("TextoPage");
                        }
                        else if (this.Tipo.ToUpper() == "ARCHIVO")
                        {
                            App.globalSubParametroCadena = this;
                            mainViewModel.Archivo = new ArchivoViewModel(this);
                            await navigationService.Navigate("ArchivoPage");
                        }
                        else if (this.Tipo.ToUpper() == "" || this.Tipo.ToUpper() == "SIN TIPO")
                        {
                            await Process.ShowMessage(App.TitleApp, "Error: Tipo no definido para el SubParametro.");
                        }
                        else
                        {
                            await Process.ShowMessage(App.TitleApp, "Error: Proceso no definido para continuar con la siguiente vista.");
                        }
                    }
                    else
                    {
                        // This branch runs when any of the required globals is null or the work
                        // order list is empty.
                        await Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
                    }
                }
                else
                {
                    await Process.ShowMessage(App.TitleApp, "No fue posible recuperar el parámetro anterior");
                }
            }
            catch (Exception err)
            {
                // Shows only the exception text in a plain message, not the error dialog with code
                // 500 that the list rows use.
                await Process.ShowMessage(App.TitleApp, err.Message);
            }
        }
        /// <summary>
        /// Upserts the technical sheet record for the current selection. It looks up an existing
        /// record by work order index, vano, chain type, structure type, component, the global
        /// parameter and this sub-parameter's id. If a record is found it is rewritten; if not, a
        /// new one is inserted. Both paths stamp ConDefecto "SI" and the current date and time.
        /// </summary>
        private void GuardarFichaTecnicaCadena_SubParCadena()
        {
            try
            {
                int idFichaTecnicaCadena = 0;
                // The lookup key mixes App selection indexes with ids from the global objects, so
                // those globals must be set first; the caller checks them.
                var fichaExistente = this.dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm()
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdVano = App.globalVano.IdVano,
                    IdTipoCadena = App.idxSelectTipoCadena,
                    IdTipoEstructura = App.idxSelectTipoEstructura,
                    IdComponente = App.globalComponente.IdComponente,
                    IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                    IdSubParametroCadena = this.IdSubParametroCadena,
                }, 102);
                if (fichaExistente.IsSuccess)
                {
                    //Actualiza el registro
                    idFichaTecnicaCadena = ((FichaTecnicaCadena)fichaExistente.Result).IdFichaTecnicaCadena;
                    var result = (FichaTecnicaCadena)fichaExistente.Result;
                    // The update copies the work order, vano, component, type and general sheet
                    // ids from the stored record. It takes the parameter and sub-parameter ids
                    // from this object and refreshes the date and time to now.
                    this.dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena,
                        new FichaTecnicaCadenaRealm()
                        {
                            IdOrdenTrabajoInterno = result.IdOrdenTrabajoInterno,
                            IdOrdenTrabajo = result.IdOrdenTrabajo,
                            IdOrdenTrabajoDetalle = result.IdOrdenTrabajoDetalle,
                            IdVano = result.IdVano,
                            IdComponente = result.IdComponente,
                            IdTipoCadena = result.IdTipoCadena,
                            IdTipoEstructura = result.IdTipoEstructura,
                            IdParametroCadena = IdParametroCadena,
                            IdFichaTecnicaGeneral = result.IdFichaTecnicaGeneral != 0 ? result.IdFichaTecnicaGeneral : 0,
                            IdSubParametroCadena = IdSubParametroCadena,
                            Numerico = result.Numerico != "" ? result.Numerico : "",
                            Observaciones = result.Observaciones != "" ? result.Observaciones : "",
                            Lista = result.Lista != "" ? result.Lista : "",
                            Archivo = result.Archivo != "" ? result.Archivo : "",
                            Texto = result.Texto != "" ? result.Texto : "",
                            ConDefecto = "SI",
                            FechaRegistro = DateTime.Now.ToShortDateString(),
                            HoraRegistro = DateTime.Now.ToLongTimeString(),
                        });
                }
                else
                {
                    // The new record starts with id 0 and gets its keys from the App globals and
                    // this object. It sets no Numerico, Lista, Texto, Archivo or Observaciones
                    // values.
                    this.dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm()
                    {
                        IdFichaTecnicaCadena = 0,
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = App.globalComponente.IdComponente,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdParametroCadena = App.globalParametroCadena.IdParametroCadena,
                        IdSubParametroCadena = this.IdSubParametroCadena,
                        ConDefecto = "SI",
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString(),
                        IdFichaTecnicaGeneral = App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                    }, 4);
                }

            }
            catch (Exception err)
            {
                // Throws a new Exception that carries only the original message, so the caller
                // sees the text but not the original exception type.
                throw new Exception(err.Message);
            }
        }
		#endregion
    }
    #endregion

    #region Base De Datos SubParametro
    /// <summary>
    /// Stored sub-parameter record; the hash is IdSubParametroCadena, so id 12 hashes to 12.
    /// </summary>
    public class SubParametroCadenaRealm : RealmObject
    {
        [PrimaryKey]
        public int IdSubParametroCadena { get; set; }
        public int IdParametroCadena { get; set; }
        public string Descripcion { get; set; }
        public string Tipo { get; set; }
        public int Orden { get; set; }

        public override int GetHashCode()
        {
            return IdSubParametroCadena;
        }
    }
    #endregion
    #region FormListaComun
    /// <summary>
    /// Row shown in the sub-parameter list. It also carries parent parameter and general sheet
    /// display fields.
    /// </summary>
    public class SubParametroCadenaLista
    {
        #region Servicios
        private  NavigationService navigationService;
        #endregion
        #region ViewModels
        private  MainViewModel mainViewModel;
        #endregion
        #region Variables
        private DataAccess dataAccess;
        #endregion

        #region Propiedades

        public int IdSubParametroCadena { get; set; }

        public int IdParametroCadena { get; set; }

        public string Descripcion { get; set; }

        public string Tipo { get; set; }

        public int Orden { get; set; }

        public int IdFichaTecnicaGeneral { get; set; }

        public string NombreFichaTecnicaGeneral { get; set; }

        public string DescripcionParametro { get; set; }

        public string TipoParametro { get; set; }

        public bool IsVisibleTipo { get; set; }
        #endregion

        #region Constructores
        /// <summary>
        /// Builds its own services and takes the shared MainViewModel, the same pattern as
        /// ParametroCadenaLista.
        /// </summary>
        public SubParametroCadenaLista()
        {
            this.navigationService = new NavigationService();
            this.mainViewModel = MainViewModel.GetInstance();
            this.dataAccess = new DataAccess();
        }
        #endregion

        #region Comandos
        public ICommand EditarCommand
        {
            get { return new RelayCommand(Editar); }
        }

        /// <summary>
        /// The guard checks the parent IdParametroCadena, not IdSubParametroCadena, so any row
        /// whose parent id is positive opens the edit page.
        /// </summary>
        async void Editar()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Cargando Datos...", Acr.UserDialogs.MaskType.Black);
                if (IdParametroCadena > 0)
                {
                    // The row object itself is passed to the registration view model, which is set
                    // on MainViewModel before navigation.
                    mainViewModel.SubParametrosListaReg = new ViewModels.Gestor.SubParametrosListaRegViewModel(this);
                    await navigationService.Navigate("SubParametrosListaRegPage");
                }
                else
                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de los Sub Parametros.");
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception err)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand EliminarCommand
        {
            get { return new RelayCommand(Eliminar); }
        }
        /// <summary>
        /// Confirms with the user, deletes by IdSubParametroCadena, then reloads the sub-parameter
        /// list through its shared view model. The guard before the delete tests IdParametroCadena.
        /// </summary>
        async void Eliminar()
        {
            try
            {

                if (IdParametroCadena > 0)
                {
                    var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro del Sub Parametro seleccionado?");
                    if (answer)
                    {
                        this.dataAccess.DeleteSubParametroCadena(IdSubParametroCadena);
                        var subParametrosListaViewModel = CylaNo.ViewModels.Gestor.SubParametrosListaViewModel.GetInstance();
                        subParametrosListaViewModel.LoadSubParametros();
                    }

                }
                else

                    await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Sub Parametros.");
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion
    }
    #endregion

    #region TipoCadena
    /// <summary>
    /// Plain chain type model; NroCadenas holds a count and SiglaTipoCadena a short label, with no
    /// logic attached.
    /// </summary>
    public class TipoCadena
    {
        #region Propiedades
        public int IdTipoCadena { get; set; }

        public string Descripcion { get; set; }

        public int NroCadenas { get; set; }
        public string SiglaTipoCadena { get; set; }
        #endregion
    }
    #endregion

    #region Base de Datos
    /// <summary>
    /// Stored chain type record keyed by IdTipoCadena, which is also its hash value.
    /// </summary>
    public class TipoCadenaRealm : RealmObject
    {
        [PrimaryKey]
        public int IdTipoCadena { get; set; }
        public string Descripcion { get; set; }
        public int NroCadenas { get; set; }
        public string SiglaTipoCadena { get; set; }

        public override int GetHashCode()
        {
            return IdTipoCadena;
        }
    }
    #endregion

}
