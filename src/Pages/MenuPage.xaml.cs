/*
 * Code-behind that only loads the menu page's XAML layout.
 */
using Xamarin.Forms;

namespace CylaNo.Pages
{
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }
    }
}
