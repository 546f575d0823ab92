using CylaNo.ViewModels;
using Xamarin.Forms;

namespace CylaNo.Pages
{
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
        {
            // El menu depende de la sesion almacenada (modo Administrador)
            MainViewModel.GetInstance().LoadMenus();
            InitializeComponent();
            App.Master = this;
            App.Navigator = Navigator;
        }
    }
}
