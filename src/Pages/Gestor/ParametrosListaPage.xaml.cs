/*
 * Page code-behind that, each time the page appears, passes the appearing event on to the
 * ParametrosLista object of the MainViewModel it holds.
 */
using CylaNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParametrosListaPage : ContentPage
    {
        private MainViewModel mainViewModel;

        public ParametrosListaPage()
        {
            InitializeComponent();
            this.mainViewModel = MainViewModel.GetInstance();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The null-conditional call skips the call when ParametrosLista is null, so the page
            // can appear before that object is set.
            this.mainViewModel.ParametrosLista?.OnAppearing();
        }
    }
}
