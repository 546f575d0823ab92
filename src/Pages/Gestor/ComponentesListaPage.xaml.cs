/*
 * Page code-behind that keeps the MainViewModel from GetInstance and, each time the page appears,
 * passes that event on to its ComponentesLista view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CylaNo.ViewModels;

namespace CylaNo.Pages.Gestor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComponentesListaPage : ContentPage
    {
        MainViewModel mainViewModel;

        public ComponentesListaPage()
        {
            InitializeComponent();

            mainViewModel = MainViewModel.GetInstance();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The null-conditional call does nothing while ComponentesLista is null.
            mainViewModel.ComponentesLista?.OnAppearing();
        }
    }
}
