using Xamarin.Forms;

namespace CylaNo.Pages.Gestor
{
    public partial class RegionalesListaRegPage : ContentPage
    {
        public RegionalesListaRegPage()
        {
            InitializeComponent();
        }
    }
}
