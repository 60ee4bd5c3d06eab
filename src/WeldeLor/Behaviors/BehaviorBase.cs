/*
 * Keeps the attached bindable and mirrors its BindingContext onto the behavior, so bindings
 * declared on a subclass resolve against the same context as the element. The context is copied
 * when attached and refreshed through the element's BindingContextChanged event until it is
 * detached.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors;

[Preserve(AllMembers = true)]
public class BehaviorBase<T> : Behavior<T> where T : BindableObject
{
    /// <summary>
    /// Set on attach; cleared on detach only when a non-null bindable is passed.
    /// </summary>
    public T AssociatedObject
    {
        get;
        private set;
    }

    #region Protected

    protected override void OnAttachedTo(T bindable)
    {
        base.OnAttachedTo(bindable);
        AssociatedObject = bindable;
        if (bindable != null)
        {
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
        }
    }

    protected override void OnDetachingFrom(T bindable)
    {
        base.OnDetachingFrom(bindable);
        if (bindable != null)
        {
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }
    }

    protected override void OnBindingContextChanged() => BindingContext = AssociatedObject?.BindingContext;

    #endregion

    #region Private

    private void OnBindingContextChanged(object sender, EventArgs e) => OnBindingContextChanged();

    #endregion
}
