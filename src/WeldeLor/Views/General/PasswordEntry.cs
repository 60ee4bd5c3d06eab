/*
 * Wraps one MaterialTextField and exposes four bindable properties for a page to bind to its view
 * model. The constructor binds the inner field back to those properties on this control, so values
 * flow from the page to PasswordEntry to the field, and, for Text, back again. The field masks
 * input as a password and shows a Done return key. It takes its placeholder from the current
 * language model, is flagged in error while IsValid is false, and shows the Errors list as text
 * through NameValidationConverter.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Common.Constants;
using WeldeLor.Converters;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XF.Material.Forms.UI;

namespace WeldeLor.Views.General
{
    /// <summary>
    /// Password field of the registration form: a masked text field whose text, validity, errors
    /// and return command are bound from the page's view model.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PasswordEntry : ContentView
    {
        /// <summary>
        /// Two-way by default, so a page binding that sets no Mode still carries typed text back to
        /// the view model.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(PasswordEntry), null, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true, so the field shows no error before the first validation runs.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(PasswordEntry), true, BindingMode.TwoWay);

        public static readonly BindableProperty ErrorsProperty =
            BindableProperty.Create(nameof(Errors), typeof(List<string>), typeof(PasswordEntry), null, BindingMode.TwoWay);

        /// <summary>
        /// Handed on to the inner field's ReturnCommand, so the Done key runs whatever command the
        /// page binds here.
        /// </summary>
        public static readonly BindableProperty ReturnCommandProperty =
            BindableProperty.Create(nameof(ReturnCommand), typeof(ICommand), typeof(PasswordEntry));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public List<string> Errors
        {
            get => (List<string>)GetValue(ErrorsProperty);
            set => SetValue(ErrorsProperty, value);
        }

        public ICommand ReturnCommand
        {
            get => (ICommand)GetValue(ReturnCommandProperty);
            set => SetValue(ReturnCommandProperty, value);
        }

        public PasswordEntry()
        {
            var field = new MaterialTextField
            {
                InputType = MaterialTextFieldInputType.Password,
                ReturnType = ReturnType.Done
            };
            field.SetDynamicResource(StyleProperty, "MaterialTextFieldStyle");
            // The source is the object Language.Current holds when this control is built; if
            // Language.Current is replaced later, this placeholder keeps reading the old object.
            field.SetBinding(MaterialTextField.PlaceholderProperty, new Binding(nameof(Common.Models.General.LanguageModel.AuthenticationPassword), source: Language.Current));
            // The explicit TwoWay link to Text, together with an outside binding on Text, makes
            // the chain from field to view model.
            field.SetBinding(MaterialTextField.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            // HasError is the inverse of IsValid, so the default IsValid of true gives HasError
            // false.
            field.SetBinding(MaterialTextField.HasErrorProperty, new Binding(nameof(IsValid), source: this, converter: new InvertedBoolConverter()));
            field.SetBinding(MaterialTextField.ErrorTextProperty, new Binding(nameof(Errors), source: this, converter: new NameValidationConverter()));
            field.SetBinding(MaterialTextField.ReturnCommandProperty, new Binding(nameof(ReturnCommand), source: this));
            Content = field;
        }
    }
}
