using Xamarin.Forms;

namespace CylaNo.Pages.Gestor
{
    public partial class ComponentesListaRegPage : ContentPage
    {
        public ComponentesListaRegPage()
        {
            InitializeComponent();
        }
    }
}
