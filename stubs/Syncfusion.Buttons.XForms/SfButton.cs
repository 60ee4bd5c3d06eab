// Stand-in for Syncfusion.Buttons.XForms (Syncfusion.XForms.Buttons.SfButton): a bordered ContentView that shows
// its Content, or a label with its Text, and on SendClicked toggles IsChecked, raises Clicked and runs Command.
using System;
using System.Windows.Input;
using Syncfusion.Buttons.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.Buttons.XForms
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool? isChecked) { IsChecked = isChecked; }
        public bool? IsChecked { get; }
    }
}

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// Nothing in this stub paints BackgroundGradient or PressedBackgroundColor; they are only
    /// kept. The library's SfButton fills its background with the gradient, and with
    /// PressedBackgroundColor while the button is pressed.
    /// </summary>
    public class SfButton : SfBorder
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton), null);
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton), Color.Default);
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton), null);
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), -1d);
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfButton), null);
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfButton), null);
        public static readonly BindableProperty IsCheckableProperty =
            BindableProperty.Create(nameof(IsCheckable), typeof(bool), typeof(SfButton), false);
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(SfButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfButton)b).StateChanged?.Invoke(b, new StateChangedEventArgs((bool)n)));
        public static readonly BindableProperty PressedBackgroundColorProperty =
            BindableProperty.Create(nameof(PressedBackgroundColor), typeof(Color), typeof(SfButton), Color.Default);
        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.Create(nameof(BackgroundGradient), typeof(SfGradientBrush), typeof(SfButton), null,
                propertyChanged: (b, o, n) => { if (n is SfGradientBrush brush) brush.Parent = (Element)b; });

        private Label textLabel;

        public SfButton()
        {
            ShowText();
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool IsCheckable { get => (bool)GetValue(IsCheckableProperty); set => SetValue(IsCheckableProperty, value); }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color PressedBackgroundColor { get => (Color)GetValue(PressedBackgroundColorProperty); set => SetValue(PressedBackgroundColorProperty, value); }
        public SfGradientBrush BackgroundGradient { get => (SfGradientBrush)GetValue(BackgroundGradientProperty); set => SetValue(BackgroundGradientProperty, value); }

        /// <summary>
        /// No tap gesture is attached in this stub, so Clicked, the IsChecked toggle and Command
        /// come only from SendClicked. The library's SfButton does all three when the user taps it.
        /// </summary>
        public event EventHandler Clicked;
        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>What a tap does: toggles IsChecked when checkable, raises Clicked, runs Command when it can.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            if (IsCheckable)
                IsChecked = !IsChecked;
            Clicked?.Invoke(this, EventArgs.Empty);
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
        }

        // Without its own Content the button shows a label bound to its text properties.
        private void ShowText()
        {
            if (textLabel == null)
            {
                textLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                textLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
                textLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
                textLabel.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            }
            Content = textLabel;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ContentProperty.PropertyName && Content == null)
                ShowText();
            else if (propertyName == FontSizeProperty.PropertyName && textLabel != null && FontSize > 0)
                textLabel.FontSize = FontSize;
        }
    }
}
