/*
 * Code-behind that only loads this page's XAML layout.
 */
using Xamarin.Forms;

namespace CylaNo.Pages
{
    public partial class UbicarLineaPage : ContentPage
    {
        public UbicarLineaPage()
        {
            InitializeComponent();
        }
    }
}
