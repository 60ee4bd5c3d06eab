/*
 * Adds a nullable date to DatePicker, using MaximumDate as the marker for "no date" in both
 * directions. Setting NullableDate copies it into Date, and null becomes MaximumDate. A date the
 * user selects flows back into NullableDate unless it equals MaximumDate. Placeholder and
 * PlaceholderColor are stored bindable values with one-way defaults and no change handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(
            propertyName: nameof(NullableDate),
            returnType: typeof(DateTime?),
            declaringType: typeof(BorderlessDatePicker),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is BorderlessDatePicker datePicker)
                {
                    // Setting Date may raise DateSelected, which writes the same value back to
                    // NullableDate; the property system ignores an equal value, so this does not
                    // loop.
                    if (null != newValue)
                    {
                        datePicker.Date = (DateTime)newValue;
                    }
                    else
                    {
                        datePicker.Date = datePicker.MaximumDate;
                    }
                }
            });

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            propertyName: nameof(Placeholder),
            returnType: typeof(string),
            declaringType: typeof(BorderlessDatePicker),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(
            propertyName: "PlaceholderTextColor",
            returnType: typeof(Color),
            declaringType: typeof(BorderlessDatePicker),
            defaultValue: Color.Default,
            defaultBindingMode: BindingMode.OneWay);

        public DateTime? NullableDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set => SetValue(NullableDateProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public Color PlaceholderColor
        {
            get => (Color)GetValue(PlaceholderColorProperty);
            set => SetValue(PlaceholderColorProperty, value);
        }

        public BorderlessDatePicker()
        {
            // The picker subscribes to its own event, so the subscription does not keep it alive;
            // the finalizer removes it.
            DateSelected += BorderlessDatePicker_DateSelected;
        }

        ~BorderlessDatePicker()
        {
            DateSelected -= BorderlessDatePicker_DateSelected;
        }

        private void BorderlessDatePicker_DateSelected(object sender, DateChangedEventArgs e) {
            // Example: with NullableDate null, Date is MaximumDate, and a selection reporting
            // MaximumDate is skipped, so NullableDate stays null. MaximumDate therefore cannot be
            // stored as a real date through the picker.
            if (e.NewDate != MaximumDate)
            {
                NullableDate = e.NewDate;
            }
        }
    }
}
