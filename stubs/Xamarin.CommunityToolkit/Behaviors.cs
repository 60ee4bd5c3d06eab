// Stand-in for Xamarin.CommunityToolkit.Behaviors validation: a behavior on an input view that
// checks its Text, exposes IsValid/IsNotValid and puts InvalidStyle on the view while invalid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    [Flags]
    public enum ValidationFlags
    {
        None = 0,
        ValidateOnAttaching = 1,
        ValidateOnFocusing = 2,
        ValidateOnUnfocusing = 4,
        ValidateOnValueChanging = 8,
        ForceMakeValidWhenFocused = 16
    }

    [Flags]
    public enum CharacterType
    {
        LowercaseLetter = 1,
        UppercaseLetter = 2,
        Letter = LowercaseLetter | UppercaseLetter,
        Digit = 4,
        Alphanumeric = Letter | Digit,
        Whitespace = 8,
        NonAlphanumericSymbol = 16,
        Any = Alphanumeric | Whitespace | NonAlphanumericSymbol
    }

    public abstract class ValidationBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), true, BindingMode.OneWayToSource,
                propertyChanged: (b, o, n) => ((ValidationBehavior)b).OnIsValidChanged());

        public static readonly BindableProperty IsNotValidProperty =
            BindableProperty.Create(nameof(IsNotValid), typeof(bool), typeof(ValidationBehavior), false, BindingMode.OneWayToSource);

        public static readonly BindableProperty FlagsProperty =
            BindableProperty.Create(nameof(Flags), typeof(ValidationFlags), typeof(ValidationBehavior), ValidationFlags.ValidateOnUnfocusing | ValidationFlags.ForceMakeValidWhenFocused);

        public static readonly BindableProperty InvalidStyleProperty =
            BindableProperty.Create(nameof(InvalidStyle), typeof(Style), typeof(ValidationBehavior), null,
                propertyChanged: (b, o, n) => ((ValidationBehavior)b).ApplyStyle());

        VisualElement view;
        /// <summary>
        /// The style the view had when attached, which is put back while the value is valid; the
        /// toolkit's behavior takes a ValidStyle property for this instead, and this stub has none.
        /// </summary>
        Style validStyle;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public bool IsNotValid
        {
            get => (bool)GetValue(IsNotValidProperty);
            set => SetValue(IsNotValidProperty, value);
        }

        public ValidationFlags Flags
        {
            get => (ValidationFlags)GetValue(FlagsProperty);
            set => SetValue(FlagsProperty, value);
        }

        public Style InvalidStyle
        {
            get => (Style)GetValue(InvalidStyleProperty);
            set => SetValue(InvalidStyleProperty, value);
        }

        /// <summary>Whether the value passes this rule.</summary>
        protected internal abstract bool Validate(object value);

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            validStyle = bindable.Style;
            bindable.PropertyChanged += OnViewPropertyChanged;
            bindable.Focused += OnFocused;
            bindable.Unfocused += OnUnfocused;
            IsNotValid = !IsValid;
            if (Flags.HasFlag(ValidationFlags.ValidateOnAttaching))
                Revalidate();
            ApplyStyle();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            bindable.PropertyChanged -= OnViewPropertyChanged;
            bindable.Focused -= OnFocused;
            bindable.Unfocused -= OnUnfocused;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == InputView.TextProperty.PropertyName && Flags.HasFlag(ValidationFlags.ValidateOnValueChanging))
                Revalidate();
        }

        void OnFocused(object sender, FocusEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ForceMakeValidWhenFocused))
                IsValid = true;
            else if (Flags.HasFlag(ValidationFlags.ValidateOnFocusing))
                Revalidate();
        }

        void OnUnfocused(object sender, FocusEventArgs e)
        {
            if (Flags.HasFlag(ValidationFlags.ValidateOnUnfocusing))
                Revalidate();
        }

        /// <summary>
        /// Validates the view's Text at once, and any view that is not an InputView gives null; the
        /// toolkit's behavior reads the property named by ValuePropertyName and validates through
        /// ValidateAsync.
        /// </summary>
        void Revalidate() => IsValid = Validate((view as InputView)?.Text);

        void OnIsValidChanged()
        {
            IsNotValid = !IsValid;
            ApplyStyle();
        }

        void ApplyStyle()
        {
            if (view == null || InvalidStyle == null)
                return;
            view.Style = IsValid ? validStyle : InvalidStyle;
        }
    }

    /// <summary>Valid when every child rule passes; each child may carry an Error text.</summary>
    [ContentProperty(nameof(Children))]
    public class MultiValidationBehavior : ValidationBehavior
    {
        public static readonly BindableProperty ErrorProperty =
            BindableProperty.CreateAttached("Error", typeof(object), typeof(MultiValidationBehavior), null);

        public static object GetError(BindableObject bindable) => bindable.GetValue(ErrorProperty);

        public static void SetError(BindableObject bindable, object value) => bindable.SetValue(ErrorProperty, value);

        public IList<ValidationBehavior> Children { get; } = new List<ValidationBehavior>();

        /// <summary>The Error of each child rule that failed at the last check.</summary>
        public List<object> Errors { get; private set; } = new List<object>();

        protected internal override bool Validate(object value)
        {
            Errors = Children.Where(c => !c.Validate(value)).Select(GetError).ToList();
            return Errors.Count == 0;
        }
    }

    /// <summary>Valid when the text holds at least MinimumCharacterCount characters of CharacterType.</summary>
    public class CharactersValidationBehavior : ValidationBehavior
    {
        public static readonly BindableProperty CharacterTypeProperty =
            BindableProperty.Create(nameof(CharacterType), typeof(CharacterType), typeof(CharactersValidationBehavior), CharacterType.Any);

        public static readonly BindableProperty MinimumCharacterCountProperty =
            BindableProperty.Create(nameof(MinimumCharacterCount), typeof(int), typeof(CharactersValidationBehavior), 0);

        public CharacterType CharacterType
        {
            get => (CharacterType)GetValue(CharacterTypeProperty);
            set => SetValue(CharacterTypeProperty, value);
        }

        public int MinimumCharacterCount
        {
            get => (int)GetValue(MinimumCharacterCountProperty);
            set => SetValue(MinimumCharacterCountProperty, value);
        }

        protected internal override bool Validate(object value)
        {
            var count = (value?.ToString() ?? string.Empty).Count(IsOfType);
            return count >= MinimumCharacterCount;
        }

        bool IsOfType(char c)
        {
            var type = CharacterType;
            return (type.HasFlag(CharacterType.LowercaseLetter) && char.IsLower(c))
                || (type.HasFlag(CharacterType.UppercaseLetter) && char.IsUpper(c))
                || (type.HasFlag(CharacterType.Digit) && char.IsDigit(c))
                || (type.HasFlag(CharacterType.Whitespace) && char.IsWhiteSpace(c))
                || (type.HasFlag(CharacterType.NonAlphanumericSymbol) && !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c));
        }
    }

    /// <summary>Valid when the text is an e-mail address (local part, @, dotted domain).</summary>
    public class EmailValidationBehavior : ValidationBehavior
    {
        static readonly Regex emailPattern = new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.CultureInvariant);

        protected internal override bool Validate(object value) => value is string text && emailPattern.IsMatch(text.Trim());
    }
}
