/*
 * Resets a two-way IsValid flag to true each time the attached MaterialTextField gains focus, so
 * an invalid state clears as soon as the field is entered again. Nothing in this class sets it to
 * false; only the focus handler writes it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XF.Material.Forms.UI;

namespace WeldeLor.Behaviors
{
    [Preserve(AllMembers = true)]
    public class TextFieldValidationBehaviour : BehaviorBase<MaterialTextField>
    {
        /// <summary>
        /// The default is true and the binding mode is TwoWay, so the reset made on focus flows
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
                         BindableProperty.Create("IsValid", typeof(bool), typeof(TextFieldValidationBehaviour), true, BindingMode.TwoWay);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            // AssociatedObject is read only after the base call, and the Focused handler is added
            // only when it is not null.
            base.OnAttachedTo(bindable);

            if (AssociatedObject != null)
            {
                AssociatedObject.Focused += AssociatedObject_Focused;
            }
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            base.OnDetachingFrom(bindable);

            if (AssociatedObject != null)
            {
                // Unhooking mirrors the subscription made in OnAttachedTo, so focus events stop
                // resetting IsValid once the behavior is detached.
                AssociatedObject.Focused -= AssociatedObject_Focused;
            }
        }

        private void AssociatedObject_Focused(object sender, FocusEventArgs e)
        {
            IsValid = true;
        }
    }
}
