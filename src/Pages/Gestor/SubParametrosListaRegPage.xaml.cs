/*
 * Xamarin.Forms page whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace CylaNo.Pages.Gestor
{
    public partial class SubParametrosListaRegPage : ContentPage
    {
        public SubParametrosListaRegPage()
        {
            InitializeComponent();
        }
    }
}
