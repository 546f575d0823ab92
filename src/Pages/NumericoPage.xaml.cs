/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumericoPage : ContentPage
    {
        public NumericoPage()
        {
            // Builds the XAML-declared controls, so named elements are null until this runs.
            InitializeComponent();
        }
    }
}
