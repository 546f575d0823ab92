/*
 * Xamarin.Forms page whose constructor builds its layout from the companion XAML.
 */
using CylaNo.Controls;
using CylaNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages.Gestor
{
    public partial class LineasListaRegPage : ContentPage
    {
        public LineasListaRegPage()
        {
            // Creates the XAML-declared elements; code touching them must run after this.
            InitializeComponent();
        }
    }
}
