// Stand-in for the phone's Xamarin.Forms platform: how pages come and go. It keeps the modal
// stack, enables pages for the platform (so their alerts reach the screen) and raises
// Appearing/Disappearing as pages are shown and hidden, as the Android renderers do.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Phone
{
    static class Pages
    {
        static readonly PropertyInfo platformEnabled =
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static List<Page> appeared = new List<Page>();
        static Page mainPage;
        public static readonly Modals Modal = new Modals();

        public static void Reset()
        {
            appeared.Clear();
            Modal.Stack.Clear();
            PopupNavigation.PopupStack.Clear();
            mainPage = null;
        }

        /// <summary>The pages from the one at the top of the screen down to the page the person sees.</summary>
        public static List<Page> Shown()
        {
            var chain = new List<Page>();
            var page = PopupNavigation.PopupStack.LastOrDefault() ?? Modal.Stack.LastOrDefault() ?? Application.Current?.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage f ? (f.IsPresented ? f.Flyout : f.Detail)
                     : page is NavigationPage n ? n.CurrentPage
                     : page is TabbedPage t ? t.CurrentPage : null;
            }
            return chain;
        }

        public static FlyoutPage Flyout() =>
            Shown().OfType<FlyoutPage>().FirstOrDefault();

        /// <summary>Called after each piece of work on the UI thread.</summary>
        public static void Sync()
        {
            var app = Application.Current;
            if (app == null) return;
            if (app.MainPage != mainPage)
            {
                // A new main page replaces the whole screen, modal pages included.
                mainPage = app.MainPage;
                Modal.Stack.Clear();
            }
            for (int round = 0; round < 10; round++)
            {
                foreach (var p in Reachable(app))
                    if (!p.IsPlatformEnabled) platformEnabled.SetValue(p, true);
                var now = new List<Page>();
                Visible(Modal.Stack.LastOrDefault() ?? app.MainPage, now);
                var gone = appeared.Where(p => !now.Contains(p)).Reverse().ToList();
                var come = now.Where(p => !appeared.Contains(p)).ToList();
                if (gone.Count + come.Count == 0) return;
                appeared = now;
                foreach (var p in gone) p.SendDisappearing();
                foreach (var p in come) p.SendAppearing();
            }
        }

        /// <summary>The pages on screen: a flyout page shows its flyout and its detail.</summary>
        static void Visible(Page page, List<Page> into)
        {
            if (page == null) return;
            into.Add(page);
            if (page is FlyoutPage f) { Visible(f.Flyout, into); Visible(f.Detail, into); }
            else if (page is NavigationPage n) Visible(n.CurrentPage, into);
            else if (page is TabbedPage t) Visible(t.CurrentPage, into);
        }

        static IEnumerable<Page> Reachable(Application app)
        {
            var all = new List<Page>();
            void Add(Page p)
            {
                if (p == null || all.Contains(p)) return;
                all.Add(p);
                if (p is FlyoutPage f) { Add(f.Flyout); Add(f.Detail); }
                if (p is NavigationPage n) foreach (var q in n.Navigation.NavigationStack) Add(q);
                if (p is MultiPage<Page> m) foreach (var q in m.Children) Add(q);
            }
            Add(app.MainPage);
            foreach (var p in Modal.Stack) Add(p);
            foreach (var p in PopupNavigation.PopupStack) Add(p);
            return all;
        }

        /// <summary>Whether the page belongs to the app that runs now (old pages may still send alerts).</summary>
        public static bool InApp(Element e)
        {
            while (e != null && !(e is Application)) e = e.Parent;
            return e != null && e == Application.Current;
        }
    }

    /// <summary>The platform's side of navigation: the modal stack (pushes go to a NavigationPage).</summary>
    sealed class Modals : INavigation
    {
        public readonly List<Page> Stack = new List<Page>();
        public IReadOnlyList<Page> ModalStack => Stack;
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);
        public Task PushModalAsync(Page modal, bool animated)
        {
            modal.Parent = Application.Current;
            modal.NavigationProxy.Inner = Application.Current.NavigationProxy;
            Stack.Add(modal);
            return Task.CompletedTask;
        }
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated)
        {
            var page = Stack.LastOrDefault();
            if (page != null) { Stack.RemoveAt(Stack.Count - 1); page.Parent = null; }
            return Task.FromResult(page);
        }

        const string NoNavigationPage = "PushAsync is not supported globally on Android, please use a NavigationPage.";
        public void InsertPageBefore(Page page, Page before) => throw new System.InvalidOperationException(NoNavigationPage);
        public Task<Page> PopAsync() => throw new System.InvalidOperationException(NoNavigationPage);
        public Task<Page> PopAsync(bool animated) => throw new System.InvalidOperationException(NoNavigationPage);
        public Task PopToRootAsync() => throw new System.InvalidOperationException(NoNavigationPage);
        public Task PopToRootAsync(bool animated) => throw new System.InvalidOperationException(NoNavigationPage);
        public Task PushAsync(Page page) => throw new System.InvalidOperationException(NoNavigationPage);
        public Task PushAsync(Page page, bool animated) => throw new System.InvalidOperationException(NoNavigationPage);
        public void RemovePage(Page page) => throw new System.InvalidOperationException(NoNavigationPage);
    }
}
