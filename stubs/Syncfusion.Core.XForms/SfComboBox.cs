// Stand-in for Syncfusion.XForms.ComboBox (SfComboBox), used from code only: a view over DataSource that keeps the
// selected item and value in step, shows the selected item's text and raises SelectionChanged.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class ComboBoxSelectionChangedEventArgs : EventArgs
    {
        public ComboBoxSelectionChangedEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnDataSourceChanged());
        // TwoWay as Picker.SelectedItem: a plain binding carries the user's choice back to the view model.
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).UpdateFromValue());
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedIndexChanged((int)n));
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null);
        public static readonly BindableProperty SelectedValuePathProperty =
            BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(SfComboBox), null);
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfComboBox), null, BindingMode.TwoWay);

        private bool syncing;

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public string SelectedValuePath { get => (string)GetValue(SelectedValuePathProperty); set => SetValue(SelectedValuePathProperty, value); }
        /// <summary>The shown text: the selected item's DisplayMemberPath value.</summary>
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public event EventHandler<ComboBoxSelectionChangedEventArgs> SelectionChanged;

        private static object Member(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
                return item;
            var prop = item.GetType().GetRuntimeProperty(path);
            if (prop != null)
                return prop.GetValue(item);
            var field = item.GetType().GetRuntimeField(path);
            return field != null ? field.GetValue(item) : null;
        }

        private object[] Items => DataSource?.Cast<object>().ToArray() ?? new object[0];

        private void OnSelectedItemChanged(object item)
        {
            if (syncing)
                return;
            syncing = true;
            try
            {
                SelectedIndex = Array.IndexOf(Items, item);
                SelectedValue = Member(item, SelectedValuePath);
                Text = Member(item, DisplayMemberPath)?.ToString();
            }
            finally { syncing = false; }
            SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs(SelectedValue));
        }

        private void OnSelectedIndexChanged(int index)
        {
            if (syncing)
                return;
            var items = Items;
            SelectedItem = index >= 0 && index < items.Length ? items[index] : null;
        }

        private void OnDataSourceChanged()
        {
            UpdateFromValue();
            syncing = true;
            try
            {
                SelectedIndex = Array.IndexOf(Items, SelectedItem);
                Text = Member(SelectedItem, DisplayMemberPath)?.ToString();
            }
            finally { syncing = false; }
        }

        private void UpdateFromValue()
        {
            if (syncing || SelectedValue == null)
                return;
            var match = Items.FirstOrDefault(i => Equals(Member(i, SelectedValuePath), SelectedValue));
            if (match != null && !Equals(match, SelectedItem))
                SelectedItem = match;
        }
    }
}
