using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    /// <summary>
    /// Attached Margin given in left-to-right terms: set on a view, it becomes the view's Margin,
    /// with left and right swapped when the device's flow direction is right-to-left.
    /// </summary>
    [Preserve(AllMembers = true)]
    public static class RTLHelper
    {
        public static readonly BindableProperty MarginProperty =
            BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(RTLHelper), default(Thickness),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is View view)
                    {
                        var margin = (Thickness)newValue;
                        view.Margin = Device.FlowDirection == FlowDirection.RightToLeft
                            ? new Thickness(margin.Right, margin.Top, margin.Left, margin.Bottom)
                            : margin;
                    }
                });
    }
}
