/*
 * Code-behind that only loads the page's XAML layout.
 */
using Xamarin.Forms;

namespace CylaNo.Pages
{
    public partial class ComponentesObsPage : ContentPage
    {
        public ComponentesObsPage()
        {
            InitializeComponent();
        }
    }
}
