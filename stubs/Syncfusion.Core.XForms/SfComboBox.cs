// Stand-in for Syncfusion.XForms.ComboBox (SfComboBox): a view over DataSource that keeps the
// selected item and value in step (DisplayMemberPath names the shown member) and raises SelectionChanged.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class ComboBoxSelectionChangedEventArgs : EventArgs
    {
        public ComboBoxSelectionChangedEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    /// <summary>
    /// This stub has no renderer, so the combo box shows nothing and the user cannot pick from it.
    /// SelectedItem changes only from code or a binding, whereas the library's SfComboBox shows an
    /// editable box with a drop-down list.
    /// </summary>
    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).SelectValue());
        // TwoWay as Picker.SelectedItem: a plain binding carries the user's choice back to the view model.
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).SelectValue());
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null);

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        /// <summary>The selected item itself; setting it selects the equal item of DataSource.</summary>
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }

        public event EventHandler<ComboBoxSelectionChangedEventArgs> SelectionChanged;

        private void OnSelectedItemChanged(object item)
        {
            SelectedValue = item;
            SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs(item));
        }

        private void SelectValue()
        {
            var value = SelectedValue;
            if (value == null || Equals(value, SelectedItem))
                return;
            var match = DataSource?.Cast<object>().FirstOrDefault(i => Equals(i, value));
            if (match != null)
                SelectedItem = match;
        }
    }
}
