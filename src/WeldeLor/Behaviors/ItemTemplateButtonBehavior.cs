/*
 * Forwards an SfButton's Clicked event to a bindable ICommand. Attaching subscribes the handler
 * and detaching unsubscribes it. Each click reads the clicked button's CommandParameter, asks
 * CanExecute and runs Execute only when the answer is true. Command is read by the handler;
 * ParentElement and ChildElement are plain stores that only the caller's bindings read, and
 * nothing here sets any of the three.
 */
using Syncfusion.XForms.Buttons;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors
{
    /// <summary>
    /// Runs Command with the button's CommandParameter when a button inside an item template is
    /// clicked, so the command can come from outside the template. ParentElement and ChildElement
    /// carry the hosting list and item for the caller's bindings.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ItemTemplateButtonBehavior : Behavior<SfButton>
    {
        /// <summary>
        /// Declared without a default, so Command is null until bound, and a click then does
        /// nothing.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ItemTemplateButtonBehavior));

        public static readonly BindableProperty ParentElementProperty =
            BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(ItemTemplateButtonBehavior));

        public static readonly BindableProperty ChildElementProperty =
            BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(ItemTemplateButtonBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object ParentElement
        {
            get => GetValue(ParentElementProperty);
            set => SetValue(ParentElementProperty, value);
        }

        public object ChildElement
        {
            get => GetValue(ChildElementProperty);
            set => SetValue(ChildElementProperty, value);
        }

        protected override void OnAttachedTo(SfButton button)
        {
            base.OnAttachedTo(button);
            button.Clicked += Button_Clicked;
        }

        protected override void OnDetachingFrom(SfButton button)
        {
            base.OnDetachingFrom(button);
            button.Clicked -= Button_Clicked;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The parameter comes from the button that raised the event, not from ChildElement; a
            // sender that is not an SfButton gives a null parameter.
            var parameter = (sender as SfButton)?.CommandParameter;
            // Comparing with true covers both a null Command and a false CanExecute in one test.
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }
    }
}
