/*
 * Declares a Xamarin.Forms content view whose state comes from bindable properties: two boolean
 * flags, a command and that command's parameter. The properties only store values, and the markup
 * loaded in the constructor can bind to them.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace WeldeLor.Views.General
{
    public partial class RadioVisionButton : ContentView
    {
        /// <summary>
        /// Defaults to false, and the TwoWay mode lets a change made inside the view flow back to
        /// the bound source.
        /// </summary>
        public static BindableProperty IsAvailableProperty =
            BindableProperty.Create("IsAvailable", typeof(bool), typeof(RadioVisionButton), false, BindingMode.TwoWay);

        public bool IsAvailable
        {
            get { return (bool)GetValue(IsAvailableProperty); }
            set { SetValue(IsAvailableProperty, value); }
        }

        /// <summary>
        /// Like IsAvailable, this starts false and binds TwoWay by default.
        /// </summary>
        public static BindableProperty IsRadiovisionProperty =
            BindableProperty.Create("IsRadiovision", typeof(bool), typeof(RadioVisionButton), false, BindingMode.TwoWay);

        public bool IsRadiovision
        {
            get { return (bool)GetValue(IsRadiovisionProperty); }
            set { SetValue(IsRadiovisionProperty, value); }
        }

        /// <summary>
        /// Defaults to null, so callers must handle a missing command until one is bound.
        /// </summary>
        public static BindableProperty ToggleRadiovisionCommandProperty =
            BindableProperty.Create("ToggleRadiovisionCommand", typeof(ICommand), typeof(RadioVisionButton), null, BindingMode.TwoWay);

        public ICommand ToggleRadiovisionCommand
        {
            get { return (ICommand)GetValue(ToggleRadiovisionCommandProperty); }
            set { SetValue(ToggleRadiovisionCommandProperty, value); }
        }

        /// <summary>
        /// Typed as object, so any value or null can be passed through.
        /// </summary>
        public static BindableProperty ToggleRadiovisionCommandParameterProperty =
            BindableProperty.Create("ToggleRadiovisionCommandParameter", typeof(object), typeof(RadioVisionButton), null, BindingMode.TwoWay);

        public object ToggleRadiovisionCommandParameter
        {
            get { return GetValue(ToggleRadiovisionCommandParameterProperty); }
            set { SetValue(ToggleRadiovisionCommandParameterProperty, value); }
        }

        public RadioVisionButton()
        {
            // Must run first, because it builds the child elements declared in the markup.
            InitializeComponent();
        }
    }
}
