/*
 * Xamarin.Forms page whose content is built wholly from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParametrosListaRegPage : ContentPage
    {
        public ParametrosListaRegPage()
        {
            // Loads the XAML-declared elements, which do not exist before this call.
            InitializeComponent();
        }
    }
}
