/*
 * Code-behind for a XAML-compiled Xamarin.Forms page with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VanosListaRegPage : ContentPage
    {

        public VanosListaRegPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
