using Xamarin.Forms;

namespace CylaNo.Pages.Gestor
{
    public partial class RegionalesListaPage : ContentPage
    {
        public RegionalesListaPage()
        {
            InitializeComponent();
        }
    }
}
