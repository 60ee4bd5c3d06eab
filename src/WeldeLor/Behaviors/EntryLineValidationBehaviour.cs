/*
 * Marks an Entry as valid again whenever it gains focus, and exposes that state through a bindable
 * IsValid property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors;

[Preserve(AllMembers = true)]
public class EntryLineValidationBehaviour : BehaviorBase<Entry>
{
    #region Public

    /// <summary>
    /// Defaults to true and binds two-way, so a reset made by this behavior flows back to a bound
    /// source.
    /// </summary>
    public static readonly BindableProperty IsValidProperty = BindableProperty.Create(
        propertyName: nameof(IsValid),
        typeof(bool),
        typeof(EntryLineValidationBehaviour),
        true,
        BindingMode.TwoWay);

    #endregion

    #region Public

    public bool IsValid
    {
        get => (bool)GetValue(IsValidProperty);
        set => SetValue(IsValidProperty, value);
    }

    #endregion

    #region Protected

    protected override void OnAttachedTo(BindableObject bindable)
    {
        base.OnAttachedTo(bindable);
        // Read after the base call, because BehaviorBase assigns AssociatedObject during
        // attachment.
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
            AssociatedObject.Focused -= AssociatedObject_Focused;
        }
    }

    #endregion

    #region Private

    /// <summary>
    /// Focus sets true unconditionally; setting it while it is already true changes nothing.
    /// </summary>
    private void AssociatedObject_Focused(object sender, FocusEventArgs e) => IsValid = true;

    #endregion
}
