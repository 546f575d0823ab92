/*
 * Builds the application object: it loads the XAML resources, initialises the Realm module, seeds
 * the local database when reading the regionals fails, and picks the first screen by whether a
 * stored session exists. The static fields hold what one inspection shares between screens: the
 * chosen work order, span, component, technical sheet, parameters and picker indexes. Pages and
 * view models read and overwrite these fields directly, so each value lasts until a later screen
 * replaces it.
 */
using System.Collections.Generic;
using CylaNo.Data;
using CylaNo.Models;
using CylaNo.Pages;
using CylaNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace CylaNo
{
    /// <summary>
    /// The application: its resources, the values shared between the screens of an inspection,
    /// and the choice of the first screen.
    /// </summary>
    public partial class App : Application
    {
        #region Properties
        public static string TitleApp = "Voltaria Redes";
        /// <summary>
        /// Contraseña del usuario ADMINISTRADOR (modo Administrador).
        /// </summary>
        public const string PasswordAdmin = "Voltaria2020";
        /// <summary>
        /// Set by MasterPage's constructor; it stays null while no MasterPage has been built, as on
        /// the Inicio path.
        /// </summary>
        public static NavigationPage Navigator { get; internal set; }
        public static MasterPage Master { get; internal set; }

        public static List<OrdenTrabajoView> globalListOrdenTrabajo = new List<OrdenTrabajoView>();
        public static OrdenTrabajoView globalOrdenTrabajo;
        public static Vano globalVano;
        public static bool globalConDefectoVano;
        public static Componente globalComponente;
        public static FichaTecnicaGeneralLista globalFichaTecnicaGeneral;
        public static ParametroCadena globalParametroCadena;
        public static SubParametroCadena globalSubParametroCadena;
        public static TipoCadena globalTipoCadena = new TipoCadena();
        public static TipoEstructura globalTipoEstructura = new TipoEstructura();
        public static bool globalPasaPorCadenaEstructura;
        public static bool globalSavedArchivo;
        public static int idxSelectOrdenTrabajo;
        public static int idxSelectTipoCadena;
        public static int idxSelectTipoEstructura;
        public static int idxSelectFichaTecnicaGeneral_Gestor;
        #endregion
        #region Constructores
        public App()
        {
            InitializeComponent();
            // Runs before any DataAccess call below opens the database.
            RealmModuleInitializer.Initialize();

            var dataAccess = new DataAccess();
            var mainViewModel = MainViewModel.GetInstance();
            // En la primera ejecucion se cargan los datos iniciales
            if (!dataAccess.GetRegionales().IsSuccess)
                dataAccess.InitialDataBase();

            // Con una sesion almacenada se abre directamente la pagina principal
            if (dataAccess.GetDatoInicial().IsSuccess)
            {
                mainViewModel.UserPage = new UserPageViewModel();
                // MasterPage loads the menus from the stored session and registers itself in
                // Master and Navigator.
                MainPage = new MasterPage();
            }
            else
            {
                mainViewModel.Inicio = new InicioViewModel();
                MainPage = new Inicio();
            }
        }
        #endregion
    }
}
