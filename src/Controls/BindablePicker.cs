/*
 * Picker that fills its rows from any object list and maps the chosen row to a value. Changing
 * ItemsSource rebuilds the rows from the DisplayMemberPath property, then reselects the row whose
 * SelectedValuePath value equals SelectedValue. Picking a row writes that value back, and setting
 * SelectedValue moves the selection. The _filling flag stops the index changes caused by the
 * rebuild from overwriting SelectedValue.
 */
using System.Collections;
using Xamarin.Forms;

namespace CylaNo.Controls
{
    /// <summary>
    /// Picker bound to a list of objects: DisplayMemberPath names the shown property and
    /// SelectedValuePath the value written to SelectedValue. SelectedValue and SelectedIndex are
    /// both two-way and follow each other.
    /// </summary>
    public class BindablePicker : Picker
    {
        #region Attributes
        /// <summary>
        /// True only while OnItemsSourceChanged rebuilds Items; the index and value handlers return
        /// early then.
        /// </summary>
        bool _filling;
        #endregion
        #region Properties
        public static new readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindablePicker), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(BindablePicker), null, BindingMode.TwoWay, propertyChanged: OnSelectedValueChanged);

        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }
        public new IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }
        #endregion
        #region Constructores
        public BindablePicker()
        {
            SelectedIndexChanged += OnSelectedIndexChanged;
        }
        #endregion
        #region Methods
        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (BindablePicker)bindable;
            picker._filling = true;
            picker.Items.Clear();
            if (newValue is IEnumerable items)
                foreach (var item in items)
                    picker.Items.Add(Read(item, picker.DisplayMemberPath)?.ToString() ?? "");
            picker._filling = false;
            // Restores the selection against the new list; a value not found in it gives -1, so no
            // row is chosen and SelectedValue stays as it was.
            picker.SelectedIndex = picker.IndexOf(picker.SelectedValue);
        }

        static void OnSelectedValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (BindablePicker)bindable;
            if (picker._filling) return;
            int index = picker.IndexOf(newValue);
            // Skips the write when the row already matches the value.
            if (index != picker.SelectedIndex) picker.SelectedIndex = index;
        }

        void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An index of -1, from a cleared or unmatched selection, leaves SelectedValue
            // untouched.
            if (_filling || SelectedIndex < 0 || ItemsSource == null) return;
            int i = 0;
            foreach (var item in ItemsSource)
                if (i++ == SelectedIndex)
                {
                    SelectedValue = Read(item, SelectedValuePath);
                    return;
                }
        }

        int IndexOf(object value)
        {
            if (value == null || ItemsSource == null) return -1;
            int i = 0;
            foreach (var item in ItemsSource)
            {
                // Equals rather than ==, so boxed values such as two ints of 5 match.
                if (value.Equals(Read(item, SelectedValuePath))) return i;
                i++;
            }
            return -1;
        }

        static object Read(object item, string path)
        {
            // Without a path the item itself is the shown text or value; a path naming no public
            // property yields null, which shows as an empty row.
            if (item == null || string.IsNullOrEmpty(path)) return item;
            return item.GetType().GetProperty(path)?.GetValue(item);
        }
        #endregion
    }
}
