// Stand-in for XF.Material's MaterialTextField: a ContentView around an Entry (text input) or a
// choice list (InputType.Choice) with the look properties the app sets and error state.
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace XF.Material.Forms.UI
{
    /// <summary>
    /// This stub knows only three input types, while XF.Material's enum has more, such as Email and
    /// Numeric.
    /// </summary>
    public enum MaterialTextFieldInputType
    {
        Default,
        Password,
        Choice,
    }

    /// <summary>
    /// Text is kept two-way with the inner Entry, so what the user types lands in Text and Text set
    /// in code shows in the Entry. With InputType Choice, Text shows SelectedChoice (its
    /// ChoicesBindingName property when one is named). The label below the entry shows
    /// ErrorText while HasError. Return in the entry runs ReturnCommand.
    /// </summary>
    public class MaterialTextField : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(MaterialTextField), null, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty = Create(nameof(Placeholder), typeof(string), null);
        public static readonly BindableProperty ErrorTextProperty = Create(nameof(ErrorText), typeof(string), null);
        public static readonly BindableProperty HasErrorProperty = Create(nameof(HasError), typeof(bool), false);
        public static readonly BindableProperty InputTypeProperty = Create(nameof(InputType), typeof(MaterialTextFieldInputType), MaterialTextFieldInputType.Default);
        public static readonly BindableProperty ReturnTypeProperty = Create(nameof(ReturnType), typeof(ReturnType), ReturnType.Default);
        public static readonly BindableProperty ReturnCommandProperty = Create(nameof(ReturnCommand), typeof(ICommand), null);
        /// <summary>
        /// This stub never shows a list of Choices: with InputType Choice the entry only turns
        /// read-only, so SelectedChoice changes only when code sets it, while XF.Material opens a
        /// dialog of the choices when the field is tapped.
        /// </summary>
        public static readonly BindableProperty ChoicesProperty = Create(nameof(Choices), typeof(IList), null);
        public static readonly BindableProperty ChoicesBindingNameProperty = Create(nameof(ChoicesBindingName), typeof(string), null);
        public static readonly BindableProperty SelectedChoiceProperty = BindableProperty.Create(
            nameof(SelectedChoice), typeof(object), typeof(MaterialTextField), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((MaterialTextField)b).OnSelectedChoiceChanged(n));

        /// <summary>
        /// This stub stores AlwaysShowUnderline, ShouldAnimateUnderline, PlaceholderFontFamily,
        /// FloatingPlaceholderColor and TintColor but reads none of them, because it has no
        /// floating placeholder, focus tint or underline animation; XF.Material's field draws these
        /// from the values.
        /// </summary>
        public static readonly BindableProperty AlwaysShowUnderlineProperty = Create(nameof(AlwaysShowUnderline), typeof(bool), false);
        public static readonly BindableProperty ShouldAnimateUnderlineProperty = Create(nameof(ShouldAnimateUnderline), typeof(bool), true);
        public static readonly BindableProperty HelperTextFontFamilyProperty = Create(nameof(HelperTextFontFamily), typeof(string), null);
        public static readonly BindableProperty PlaceholderFontFamilyProperty = Create(nameof(PlaceholderFontFamily), typeof(string), null);
        public static readonly BindableProperty TextFontFamilyProperty = Create(nameof(TextFontFamily), typeof(string), null);
        public static readonly BindableProperty TextFontSizeProperty = Create(nameof(TextFontSize), typeof(double), 16d);
        public static readonly BindableProperty ErrorColorProperty = Create(nameof(ErrorColor), typeof(Color), Color.Red);
        public static readonly BindableProperty CardBackgroundColorProperty = Create(nameof(CardBackgroundColor), typeof(Color), Color.Default);
        public static readonly BindableProperty PlaceholderColorProperty = Create(nameof(PlaceholderColor), typeof(Color), Color.Default);
        public static readonly BindableProperty FloatingPlaceholderColorProperty = Create(nameof(FloatingPlaceholderColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TintColorProperty = Create(nameof(TintColor), typeof(Color), Color.Default);
        public static readonly BindableProperty UnderlineColorProperty = Create(nameof(UnderlineColor), typeof(Color), Color.Default);
        public static readonly BindableProperty HorizontalPaddingProperty = Create(nameof(HorizontalPadding), typeof(double), 12d);

        private readonly Entry entry = new Entry();
        private readonly Label helper = new Label();
        private readonly BoxView underline = new BoxView { HeightRequest = 1 };

        public MaterialTextField()
        {
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            entry.SetBinding(Entry.ReturnTypeProperty, new Binding(nameof(ReturnType), source: this));
            entry.SetBinding(Entry.ReturnCommandProperty, new Binding(nameof(ReturnCommand), source: this));
            entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(PlaceholderColor), source: this));
            entry.SetBinding(Entry.FontFamilyProperty, new Binding(nameof(TextFontFamily), source: this));
            entry.SetBinding(Entry.FontSizeProperty, new Binding(nameof(TextFontSize), source: this));
            helper.SetBinding(Label.FontFamilyProperty, new Binding(nameof(HelperTextFontFamily), source: this));
            Content = new StackLayout { Spacing = 0, Children = { entry, underline, helper } };
            Update();
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }

        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }

        public MaterialTextFieldInputType InputType { get => (MaterialTextFieldInputType)GetValue(InputTypeProperty); set => SetValue(InputTypeProperty, value); }

        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }

        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }

        public IList Choices { get => (IList)GetValue(ChoicesProperty); set => SetValue(ChoicesProperty, value); }

        public string ChoicesBindingName { get => (string)GetValue(ChoicesBindingNameProperty); set => SetValue(ChoicesBindingNameProperty, value); }

        public object SelectedChoice { get => GetValue(SelectedChoiceProperty); set => SetValue(SelectedChoiceProperty, value); }

        public bool AlwaysShowUnderline { get => (bool)GetValue(AlwaysShowUnderlineProperty); set => SetValue(AlwaysShowUnderlineProperty, value); }

        public bool ShouldAnimateUnderline { get => (bool)GetValue(ShouldAnimateUnderlineProperty); set => SetValue(ShouldAnimateUnderlineProperty, value); }

        public string HelperTextFontFamily { get => (string)GetValue(HelperTextFontFamilyProperty); set => SetValue(HelperTextFontFamilyProperty, value); }

        public string PlaceholderFontFamily { get => (string)GetValue(PlaceholderFontFamilyProperty); set => SetValue(PlaceholderFontFamilyProperty, value); }

        public string TextFontFamily { get => (string)GetValue(TextFontFamilyProperty); set => SetValue(TextFontFamilyProperty, value); }

        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }

        public Color ErrorColor { get => (Color)GetValue(ErrorColorProperty); set => SetValue(ErrorColorProperty, value); }

        public Color CardBackgroundColor { get => (Color)GetValue(CardBackgroundColorProperty); set => SetValue(CardBackgroundColorProperty, value); }

        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }

        public Color FloatingPlaceholderColor { get => (Color)GetValue(FloatingPlaceholderColorProperty); set => SetValue(FloatingPlaceholderColorProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }

        public Color UnderlineColor { get => (Color)GetValue(UnderlineColorProperty); set => SetValue(UnderlineColorProperty, value); }

        public double HorizontalPadding { get => (double)GetValue(HorizontalPaddingProperty); set => SetValue(HorizontalPaddingProperty, value); }

        /// <summary>The Entry the user types into.</summary>
        public Entry Entry => entry;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(HasError) || propertyName == nameof(ErrorText)
                || propertyName == nameof(ErrorColor) || propertyName == nameof(UnderlineColor) || propertyName == nameof(InputType)
                || propertyName == nameof(HorizontalPadding) || propertyName == nameof(CardBackgroundColor))
                Update();
        }

        private void OnSelectedChoiceChanged(object choice) => Text = DisplayOf(choice);

        private string DisplayOf(object choice)
        {
            if (choice == null)
                return null;
            var name = ChoicesBindingName;
            if (!string.IsNullOrEmpty(name))
            {
                var property = choice.GetType().GetRuntimeProperties().FirstOrDefault(p => p.Name == name);
                if (property != null)
                    return property.GetValue(choice)?.ToString();
            }
            return choice.ToString();
        }

        private void Update()
        {
            if (entry == null)
                return;
            var type = InputType;
            entry.IsPassword = type == MaterialTextFieldInputType.Password;
            entry.IsReadOnly = type == MaterialTextFieldInputType.Choice;
            helper.Text = HasError ? ErrorText : null;
            helper.TextColor = HasError ? ErrorColor : Color.Default;
            underline.Color = HasError ? ErrorColor : UnderlineColor;
            entry.BackgroundColor = CardBackgroundColor;
            Padding = new Thickness(HorizontalPadding, 0);
        }

        private static BindableProperty Create(string name, System.Type type, object defaultValue)
            => BindableProperty.Create(name, type, typeof(MaterialTextField), defaultValue);
    }
}
