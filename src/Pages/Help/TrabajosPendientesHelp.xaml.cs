/*
 * Help popup page that closes itself when its button is tapped, by removing the topmost popup from
 * the Rg.Plugins.Popup navigation stack.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CylaNo.Pages.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrabajosPendientesHelp
    {
        public TrabajosPendientesHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PopAsync closes whichever popup is on top, so this closes this page only when it was the
        /// last popup pushed.
        /// </summary>
        private async void Button_OnClicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }
    }
}
