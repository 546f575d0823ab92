/*
 * A Xamarin.Forms content page whose XAML layout is compiled at build time and built on
 * construction.
 */
namespace CylaNo.Pages {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FichaTecnicaGeneralPage : global::Xamarin.Forms.ContentPage {

        public FichaTecnicaGeneralPage() {
            // Creates the controls declared in the page's XAML, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
