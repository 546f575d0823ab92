/*
 * Keeps one shared instance that exposes a settable slot for each screen's view model and the list
 * of menu entries. Callers such as UserPageViewModel put a fresh view model in a slot before they
 * navigate to the page that binds it. The constructor records each new instance as the shared one,
 * and GetInstance creates an instance only when none exists yet. LoadMenus reads the stored
 * session and rebuilds Menus from it, so it needs to run again whenever the session changes.
 */
using System.Collections.ObjectModel;
using CylaNo.Data;
using CylaNo.Models;
using CylaNo.ViewModels.Gestor;
using CylaNo.ViewModels.Gestor.Opciones;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// The one view model the pages bind (through the Locator): it holds the view model of each
    /// screen, set before the screen is opened, and the entries of the menu.
    /// </summary>
    public class MainViewModel
    {
        #region ViewModels
        /// <summary>
        /// These are plain auto-properties with no change notification. Each one is assigned a
        /// newly built view model just before navigating, for example UbicarLinea in ProcesarOT and
        /// Componentes in IrComponente.
        /// </summary>
        public InicioViewModel Inicio { get; set; }
        public LoginAdminViewModel LoginAdmin { get; set; }
        public UserPageViewModel UserPage { get; set; }
        public RegManualOTViewModel RegManualOT { get; set; }
        public UbicarLineaViewModel UbicarLinea { get; set; }
        public ComponentesViewModel Componentes { get; set; }
        public ComponentesObsViewModel ComponentesObs { get; set; }
        public FichaTecnicaGeneralViewModel FichaTecnicaGeneral { get; set; }
        public ParametroCadenaViewModel ParametroCadena { get; set; }
        public SubParametroCadenaViewModel SubParametroCadena { get; set; }
        public NumericoViewModel Numerico { get; set; }
        public ListaViewModel Lista { get; set; }
        public TextoViewModel Texto { get; set; }
        public ArchivoViewModel Archivo { get; set; }
        public RegionalesListaViewModel RegionalesLista { get; set; }
        public RegionalesListaRegViewModel RegionalesListaReg { get; set; }
        public UsuariosListaViewModel UsuariosLista { get; set; }
        public UsuariosListaRegViewModel UsuariosListaReg { get; set; }
        public LineasListaViewModel LineasLista { get; set; }
        public LineasListaRegViewModel LineasListaReg { get; set; }
        public VanosListaViewModel VanosLista { get; set; }
        public VanosListaRegViewModel VanosListaReg { get; set; }
        public ComponentesListaViewModel ComponentesLista { get; set; }
        public ComponentesListaRegViewModel ComponentesListaReg { get; set; }
        public ParametrosListaViewModel ParametrosLista { get; set; }
        public ParametrosListaRegViewModel ParametrosListaReg { get; set; }
        public SubParametrosListaViewModel SubParametrosLista { get; set; }
        public SubParametrosListaRegViewModel SubParametrosListaReg { get; set; }
        #endregion
        #region Properties
        /// <summary>
        /// LoadMenus assigns a new collection here on every call instead of clearing the existing
        /// one.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> Menus { get; set; }
        #endregion
        #region Singleton
        /// <summary>
        /// This is the shared instance. It is set by the constructor or, failing that, by
        /// GetInstance.
        /// </summary>
        static MainViewModel instance;

        public MainViewModel()
        {
            // Each construction overwrites the shared instance, so if a second MainViewModel is
            // built, GetInstance returns that one from then on.
            instance = this;
        }

        public static MainViewModel GetInstance()
        {
            if (instance == null)
            {
                // The instance is created here only when GetInstance runs before any construction.
                instance = new MainViewModel();
            }

            return instance;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Los catalogos solo en modo Administrador; el ingreso como Administrador solo fuera de él.
        /// </summary>
        public void LoadMenus()
        {
            // If the session read fails (nothing stored), the user is treated as not being an
            // administrator.
            var res = new DataAccess().GetDatoInicial();
            // The && stops evaluation before the cast, so Result is read as DatoInicial only when
            // IsSuccess is true.
            bool isAdmin = res.IsSuccess && ((DatoInicial)res.Result).IsAdmin;

            Menus = new ObservableCollection<MenuItemViewModel>();
            // An administrator gets seven catalog entries, and anyone else gets the single login
            // entry. The five shared entries follow in both cases, so the menu has 12 items for an
            // administrator and 6 otherwise.
            if (isAdmin)
            {
                Menus.Add(new MenuItemViewModel { Title = "Regionales", PageName = "RegionalesListaPage" });
                Menus.Add(new MenuItemViewModel { Title = "Usuarios", PageName = "UsuariosListaPage" });
                Menus.Add(new MenuItemViewModel { Title = "Lineas", PageName = "LineasListaPage" });
                Menus.Add(new MenuItemViewModel { Title = "Vanos", PageName = "VanosListaPage" });
                Menus.Add(new MenuItemViewModel { Title = "Componentes", PageName = "ComponentesListaPage" });
                Menus.Add(new MenuItemViewModel { Title = "Parametros", PageName = "ParametrosListaPage" });
                Menus.Add(new MenuItemViewModel { Title = "SubParametros", PageName = "SubParametrosListaPage" });
            }
            else
                Menus.Add(new MenuItemViewModel { Title = "Ingresar como Administrador", PageName = "LoginAdminPage" });
            // MenuItemViewModel passes each PageName to NavigationService.Navigate unchanged. That
            // means names such as "ResetOT", "ResetDB", "CloseSession" and "Salir" are handled
            // there in the same way as page names.
            Menus.Add(new MenuItemViewModel { Title = "Componentes Observados", PageName = "ComponentesObsPage" });
            Menus.Add(new MenuItemViewModel { Title = "Vaciar Órdenes de Trabajo", PageName = "ResetOT" });
            Menus.Add(new MenuItemViewModel { Title = "Resetear Base de Datos", PageName = "ResetDB" });
            Menus.Add(new MenuItemViewModel { Title = "Cambiar Usuario y Regional", PageName = "CloseSession" });
            Menus.Add(new MenuItemViewModel { Title = "Salir", PageName = "Salir" });
        }
        #endregion
    }
}
