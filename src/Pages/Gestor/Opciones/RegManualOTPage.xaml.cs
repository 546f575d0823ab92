/*
 * Xamarin.Forms page whose code-behind only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace CylaNo.Pages.Gestor.Opciones
{
    public partial class RegManualOTPage : ContentPage
    {
        public RegManualOTPage()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
