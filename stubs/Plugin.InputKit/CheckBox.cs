// Stand-in for Plugin.InputKit: only its CheckBox, a plain view whose IsChecked binds two-way.
// The screen of the phone's stand-in shows it and sets it.
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : ContentView
    {
        public enum CheckType { Box, Check, Cross, Star, Material }

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);
        public static readonly BindableProperty KeyProperty =
            BindableProperty.Create(nameof(Key), typeof(int), typeof(CheckBox), 0);

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public int Key { get => (int)GetValue(KeyProperty); set => SetValue(KeyProperty, value); }
        public CheckType Type { get; set; }
    }
}
