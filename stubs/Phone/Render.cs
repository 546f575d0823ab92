// Stand-in for the phone's Xamarin.Forms renderers: instead of drawing, it writes the page that
// is shown as lines of text, in tree order, and numbers what a person can act on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Plugin.Vibrate;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using InputKitCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace Phone
{
    /// <summary>Something numbered on the screen.</summary>
    sealed class Target
    {
        public string Kind, Label;
        public object Element;   // Button, Entry, Editor, Picker, DatePicker, a check, ToolbarItem, or the Cell of a row
        public ListView List;    // for a row
        public int Index;        // for a row
    }

    static class Render
    {
        static ToastConfig shownToast; // a toast shows once

        public static string Screen(List<Target> targets, IList dialogs, List<Exception> errors)
        {
            targets.Clear();
            var lines = new List<string>();
            var chain = Pages.Shown();
            var page = chain.LastOrDefault();
            lines.Add(page == null ? "== (no page) ==" : $"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
            foreach (var item in chain.SelectMany(p => p.ToolbarItems))
                Number(lines, targets, "", new Target { Kind = "toolbar", Label = item.Text, Element = item }, item.IsEnabled, $"\"{item.Text}\"");
            // Only a ContentPage's content is walked. A page of any other type prints just its
            // title and toolbar items here, while the real renderers draw its children.
            if (page is ContentPage content) Walk(content.Content, lines, targets, "");
            if (UserDialogs.Loading != null) lines.Add("LOADING " + UserDialogs.Loading);
            if (UserDialogs.LastToast != null && UserDialogs.LastToast != shownToast) lines.Add("TOAST " + UserDialogs.LastToast.Message);
            if (CrossVibrate.LastVibration != null) lines.Add($"VIBRATION {CrossVibrate.LastVibration.Value.TotalMilliseconds} ms");
            shownToast = UserDialogs.LastToast;
            CrossVibrate.LastVibration = null;
            foreach (var e in errors) lines.Add($"ERROR {e.GetType().Name}: {e.Message}");
            if (dialogs.Count > 0) lines.Add(Dialog(dialogs[0]));
            return string.Join(Environment.NewLine, lines);
        }

        public static string Dialog(object dialog)
        {
            if (dialog is AlertArguments a)
                return $"ALERT {a.Title}: {a.Message} [{string.Join("/", Buttons(a))}]";
            var s = (ActionSheetArguments)dialog;
            return $"SHEET {s.Title} [{string.Join(" | ", Buttons(s))}]";
        }

        public static List<string> Buttons(object dialog)
        {
            if (dialog is AlertArguments a) return new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList();
            var s = (ActionSheetArguments)dialog;
            return new[] { s.Destruction }.Concat(s.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { s.Cancel }).Where(b => b != null).ToList();
        }

        static void Walk(Element e, List<string> lines, List<Target> targets, string indent, List<string> rowTexts = null)
        {
            if (e == null || e is VisualElement v && !v.IsVisible) return;
            bool enabled = !(e is VisualElement ve) || ve.IsEnabled;
            switch (e)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (string.IsNullOrEmpty(text)) return;
                    if (rowTexts != null) rowTexts.Add(text);
                    else lines.Add(indent + text);
                    return;
                case Button b:
                    Number(lines, targets, indent, new Target { Kind = "button", Label = b.Text, Element = b }, enabled, $"\"{b.Text}\"");
                    return;
                case Entry _:
                case Editor _:
                    var input = (InputView)e;
                    var placeholder = (e as Entry)?.Placeholder ?? (e as Editor)?.Placeholder;
                    var name = string.IsNullOrEmpty(placeholder) ? LabelBefore(e) : placeholder;
                    // A password entry shows one '*' per character, as a phone masks it.
                    var shown = (e as Entry)?.IsPassword == true ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    Number(lines, targets, indent, new Target { Kind = "entry", Label = name, Element = e }, enabled && !input.IsReadOnly, $"\"{name}\" = {shown}");
                    return;
                case Picker p:
                    var title = string.IsNullOrEmpty(p.Title) ? LabelBefore(e) : p.Title;
                    var current = p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-";
                    Number(lines, targets, indent, new Target { Kind = "picker", Label = title, Element = p }, enabled,
                        $"\"{title}\" = {current} ({string.Join(" | ", p.Items)})");
                    return;
                case DatePicker d:
                    var dateName = LabelBefore(e);
                    // The date always prints as dd/MM/yyyy in this stub, whatever the DatePicker's
                    // Format is. The real renderer shows the date in that Format.
                    Number(lines, targets, indent, new Target { Kind = "date", Label = dateName, Element = d }, enabled, $"\"{dateName}\" = {d.Date:dd/MM/yyyy}");
                    return;
                case InputKitCheckBox _:
                case CheckBox _:
                case Switch _:
                    Number(lines, targets, indent, new Target { Kind = "check", Label = LabelBefore(e), Element = e }, enabled, IsChecked(e) ? "on" : "off");
                    return;
                case ListView list:
                    Rows(list, lines, targets, indent);
                    return;
            }
            IEnumerable<Element> children = ((IElementController)e).LogicalChildren;
            if (e is Grid)
                children = children.OrderBy(c => Grid.GetRow((BindableObject)c)).ThenBy(c => Grid.GetColumn((BindableObject)c));
            foreach (var child in children.ToList())
                Walk(child, lines, targets, indent, rowTexts);
        }

        static void Rows(ListView list, List<string> lines, List<Target> targets, string indent)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                var texts = new List<string>();
                var row = new Target { Kind = "row", Element = cell, List = list, Index = i };
                bool enabled = list.IsEnabled && cell.IsEnabled;
                int at = lines.Count, mark = targets.Count, first = mark + 1;
                lines.Add(null);
                if (enabled) targets.Add(row);
                // What can be acted on inside the row (a check, a button) comes under it, numbered after it.
                if (cell is TextCell tc) texts.AddRange(new[] { tc.Text, tc.Detail }.Where(t => !string.IsNullOrEmpty(t)));
                // Row text comes only from a TextCell (including its subclasses) or a ViewCell's
                // view. A SwitchCell or EntryCell row therefore prints with an empty label, while
                // the real ListView draws its switch or entry.
                if (cell is ViewCell vc) Walk(vc.View, lines, targets, indent + "    ", texts);
                row.Label = string.Join(" · ", texts);
                foreach (var t in targets.Skip(mark).Where(t => string.IsNullOrEmpty(t.Label))) t.Label = row.Label;
                var actions = cell.ContextActions.Count == 0 ? "" : $" {{{string.Join(" | ", cell.ContextActions.Select(m => m.Text))}}}";
                lines[at] = enabled ? $"{indent}[{first}] row \"{row.Label}\"{actions}" : $"{indent}row \"{row.Label}\"{actions} (disabled)";
            }
        }

        static void Number(List<string> lines, List<Target> targets, string indent, Target t, bool enabled, string rest)
        {
            if (!enabled) { lines.Add($"{indent}{t.Kind} {rest} (disabled)"); return; }
            targets.Add(t);
            lines.Add($"{indent}[{targets.Count}] {t.Kind} {rest}");
        }

        public static bool IsChecked(Element e) =>
            e is InputKitCheckBox k ? k.IsChecked : e is CheckBox c ? c.IsChecked : ((Switch)e).IsToggled;

        /// <summary>The text of a label just before the element in its layout, as a name for it.</summary>
        static string LabelBefore(Element e)
        {
            if (e.Parent == null) return "";
            var siblings = ((IElementController)e.Parent).LogicalChildren.ToList();
            int i = siblings.IndexOf(e);
            return i > 0 && siblings[i - 1] is Label label ? label.Text ?? "" : "";
        }
    }
}
