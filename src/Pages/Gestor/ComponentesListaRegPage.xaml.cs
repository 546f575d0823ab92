/*
 * Code-behind that only loads its XAML, which the XamlCompilation attribute compiles at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComponentesListaRegPage : ContentPage
    {
        public ComponentesListaRegPage()
        {
            InitializeComponent();
        }
    }
}
