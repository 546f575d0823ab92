/*
 * Xamarin.Forms page whose whole content comes from compiled XAML, with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsuariosListaRegPage : ContentPage
    {
        public UsuariosListaRegPage()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
