// Stand-in for the phone's touch screen: it starts the app on the phone's platform stand-in, takes
// the person's input (tap, set, do, back, menu, answers to dialogs), runs it on the UI thread to
// its end, and prints the page shown. Tests act through the same vocabulary with these methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Vibrate;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using InputKitCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace Phone
{
    public static class Screen
    {
        public const string Usage = "tap N | set N VALUE | do N ACTION | back | menu | quit";
        static readonly List<Target> targets = new List<Target>();
        static readonly List<object> dialogs = new List<object>(); // alerts and action sheets waiting for an answer
        static readonly object subscriber = new object();
        static bool initialized;
        static int shownErrors;

        /// <summary>The screen as last printed.</summary>
        public static string Text { get; private set; } = "";
        /// <summary>What the app threw since it started (each also prints as an ERROR line).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>The dialog that waits for an answer, as printed, or null.</summary>
        public static string Dialog => dialogs.Count > 0 ? Render.Dialog(dialogs[0]) : null;

        /// <summary>Starts the app afresh (also again in one process) and returns the first screen.</summary>
        public static string Start(Func<Application> createApp)
        {
            if (!initialized)
            {
                Device.PlatformServices = new PlatformServices();
                Device.Info = new PhoneInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                initialized = true;
            }
            UiThread.Instance.Reset();
            Pages.Reset();
            dialogs.Clear();
            Errors.Clear();
            shownErrors = 0;
            UserDialogs.Loading = null;
            UserDialogs.LastToast = null;
            CrossVibrate.LastVibration = null;
            Application.Current = null;
            // A new process has no subscribers: forget those of the app that ran before.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a) => { if (Pages.InApp(page)) dialogs.Add(a); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a) => { if (Pages.InApp(page)) dialogs.Add(a); });
            return Run(() =>
            {
                var app = createApp();
                Application.Current = app;
                app.NavigationProxy.Inner = Pages.Modal;
                app.SendStart();
            });
        }

        /// <summary>One line of the person's input; returns the screen, with a line of help when the input is not understood.</summary>
        public static string Input(string line)
        {
            line = (line ?? "").Trim();
            var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            int n = 0;
            bool numbered = words.Length > 1 && int.TryParse(words[1], out n);
            try
            {
                if (dialogs.Count > 0) return Answer(line);
                if (verb == "tap" && numbered && words.Length == 2) return Tap(n);
                if (verb == "set" && numbered && words.Length == 3) return Set(n, words[2]);
                if (verb == "do" && numbered && words.Length == 3) return Do(n, words[2]);
                if (verb == "back" && words.Length == 1) return Back();
                if (verb == "menu" && words.Length == 1) return Menu();
                throw new WrongInput(Usage);
            }
            catch (WrongInput e) { return Text + Environment.NewLine + "? " + e.Message; }
        }

        public static string Tap(int n) => Act(n, new[] { "button", "row", "toolbar", "check" }, t =>
        {
            switch (t.Element)
            {
                case Button b: b.SendClicked(); break;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); break;
                case Cell cell: TapRow(t.List, t.Index, cell); break;
                default: Check((Element)t.Element, !Render.IsChecked((Element)t.Element)); break;
            }
        });

        public static string Set(int n, string value) => Act(n, new[] { "entry", "picker", "date", "check" }, t =>
        {
            switch (t.Element)
            {
                case Entry entry: entry.Text = value; entry.SendCompleted(); break;
                case Editor editor: editor.Text = value; editor.SendCompleted(); break;
                case Picker picker:
                    int index = picker.Items.IndexOf(value);
                    if (index < 0) index = picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) throw new WrongInput($"no option \"{value}\" in ({string.Join(" | ", picker.Items)})");
                    picker.SelectedIndex = index;
                    break;
                case DatePicker date:
                    if (!DateTime.TryParseExact(value, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                        throw new WrongInput($"a date is written dd/MM/yyyy, not \"{value}\"");
                    date.Date = day;
                    break;
                default:
                    var on = value.ToLowerInvariant();
                    if (on != "on" && on != "off") throw new WrongInput("a check is set on or off");
                    Check((Element)t.Element, on == "on");
                    break;
            }
        });

        /// <summary>Runs a row's context action (e.g. Editar) as a long press and a tap on it would.</summary>
        public static string Do(int n, string action) => Act(n, new[] { "row" }, t =>
        {
            var item = ((Cell)t.Element).ContextActions.FirstOrDefault(m => string.Equals(m.Text, action, StringComparison.OrdinalIgnoreCase))
                ?? throw new WrongInput($"row {n} has no action \"{action}\"");
            ((IMenuItemController)item).Activate();
        });

        /// <summary>The hardware back button: closes the popup, the menu, the modal page, or goes back a page.</summary>
        public static string Back() => Act(() =>
        {
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            var flyout = Pages.Flyout();
            if (popup != null) { if (!popup.SendBackButtonPressed()) PopupNavigation.PopAsync(); }
            else if (flyout != null && flyout.IsPresented) flyout.IsPresented = false;
            else if (Pages.Modal.Stack.Count > 0) { if (!Pages.Modal.Stack.Last().SendBackButtonPressed()) Pages.Modal.PopModalAsync(); }
            else Application.Current?.MainPage?.SendBackButtonPressed();
        });

        /// <summary>Opens the flyout menu; its entries show as numbered rows.</summary>
        public static string Menu() => Act(() =>
        {
            var flyout = Pages.Flyout() ?? throw new WrongInput("this screen has no menu");
            flyout.IsPresented = true;
        });

        /// <summary>Answers the dialog shown with one of its buttons (any case; y/n also do).</summary>
        public static string Answer(string button)
        {
            if (dialogs.Count == 0) throw new WrongInput("no dialog waits for an answer");
            var dialog = dialogs[0];
            var buttons = Render.Buttons(dialog);
            var chosen = buttons.FirstOrDefault(b => string.Equals(b, button?.Trim(), StringComparison.OrdinalIgnoreCase));
            var word = (button ?? "").Trim().ToLowerInvariant();
            if (chosen == null && dialog is AlertArguments a)
                chosen = word == "y" || word == "yes" || word == "s" || word == "si" || word == "ok" ? a.Accept ?? a.Cancel : word == "n" || word == "no" ? a.Cancel : null;
            if (chosen == null && dialog is ActionSheetArguments s && (word == "n" || word == "no")) chosen = s.Cancel;
            if (chosen == null) throw new WrongInput($"answer {string.Join(" or ", buttons)}");
            dialogs.RemoveAt(0);
            return Run(() =>
            {
                if (dialog is AlertArguments alert) alert.SetResult(chosen == alert.Accept);
                else ((ActionSheetArguments)dialog).SetResult(chosen);
            });
        }

        /// <summary>The number of the first element whose label (the text in quotes) is the text, else contains it; optionally of given kinds (button, entry, picker, date, check, row, toolbar).</summary>
        public static int Number(string label, params string[] kinds)
        {
            var candidates = targets.Where(t => kinds.Length == 0 || kinds.Contains(t.Kind)).ToList();
            var found = candidates.FirstOrDefault(t => string.Equals(t.Label, label, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(t => (t.Label ?? "").IndexOf(label, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new WrongInput($"nothing labelled \"{label}\" on the screen:{Environment.NewLine}{Text}");
            return targets.IndexOf(found) + 1;
        }

        public static string Tap(string label) => Tap(Number(label, "button", "row", "toolbar", "check"));
        public static string Set(string label, string value) => Set(Number(label, "entry", "picker", "date", "check"), value);
        public static string Do(string label, string action) => Do(Number(label, "row"), action);

        static void TapRow(ListView list, int index, Cell cell)
        {
            list.NotifyRowTapped(index, cell);
            // A tap gesture on the row's view (or, failing that, on a layout inside it) runs too.
            var views = new List<View>();
            void Find(Element e) { if (e is View v && !(e is Button)) views.Add(v); if (e is Layout) foreach (var c in ((IElementController)e).LogicalChildren) Find(c); }
            if (cell is ViewCell vc) Find(vc.View);
            var view = views.FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            if (view != null)
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
        }

        static void Check(Element e, bool on)
        {
            if (e is InputKitCheckBox k) k.IsChecked = on;
            else if (e is CheckBox c) c.IsChecked = on;
            else ((Switch)e).IsToggled = on;
        }

        static string Act(int n, string[] kinds, Action<Target> action)
        {
            if (n < 1 || n > targets.Count) throw new WrongInput($"no [{n}] on the screen");
            var t = targets[n - 1];
            if (!kinds.Contains(t.Kind)) throw new WrongInput($"[{n}] is a {t.Kind}: use " + (t.Kind == "row" ? "tap or do" : t.Kind == "button" || t.Kind == "toolbar" ? "tap" : "set"));
            return Act(() => action(t));
        }

        static string Act(Action action)
        {
            if (dialogs.Count > 0) throw new WrongInput("answer first: " + Dialog);
            Exception wrong = null;
            var text = Run(() => { try { action(); } catch (WrongInput e) { wrong = e; } });
            if (wrong != null) throw new WrongInput(wrong.Message);
            return text;
        }

        static string Run(Action action)
        {
            UiThread.Instance.Run(action, () => dialogs.Count > 0, e => Errors.Add(Unwrap(e)), Pages.Sync);
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(UiThread.Instance);
            try { Text = Render.Screen(targets, dialogs, Errors.Skip(shownErrors).ToList()); }
            catch (Exception e)
            {
                Errors.Add(Unwrap(e));
                Text = $"== (the page could not be drawn) =={Environment.NewLine}ERROR {Unwrap(e).GetType().Name}: {Unwrap(e).Message}";
            }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
            shownErrors = Errors.Count;
            return Text;
        }

        /// <summary>Input that does not fit the screen (no such number, option or action).</summary>
        public sealed class WrongInput : ArgumentException { public WrongInput(string message) : base(message) { } }

        static Exception Unwrap(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            return e;
        }
    }
}
