/*
 * Code-behind for a Xamarin.Forms page; its XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubParametroCadenaPage : ContentPage
    {
        public SubParametroCadenaPage()
        {
            InitializeComponent();
        }
    }
}
