/*
 * Xamarin.Forms page code-behind that only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace CylaNo.Pages
{
    public partial class TextoPage : ContentPage
    {
        public TextoPage()
        {
            InitializeComponent();
        }
    }
}
