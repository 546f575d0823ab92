// Stand-in for Rg.Plugins.Popup: PopupPage and the static PopupNavigation. The popups are kept in
// a stack; the screen of the phone's stand-in shows the top one above the page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        // As in Rg.Plugins.Popup, the back button closes the popup unless the page handles it.
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static List<PopupPage> PopupStack { get; } = new List<PopupPage>();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            PopupStack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task PopAsync(bool animate = true)
        {
            if (PopupStack.Count == 0) return Task.CompletedTask;
            var page = PopupStack[PopupStack.Count - 1];
            PopupStack.RemoveAt(PopupStack.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
