/*
 * Copies the bindable Padding onto the scroll view that SfListViewHelper finds inside the
 * SfListView, at the moment of attaching.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors
{
    [Preserve(AllMembers = true)]
    public class SfListViewPaddingBehavior : Behavior<SfListView>
    {
        /// <summary>
        /// Create is given no default value, so an unset Padding is an all-zero Thickness.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(SfListViewPaddingBehavior));

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }


        protected override void OnAttachedTo(SfListView bindableListView)
        {
            if (bindableListView == null)
                return;

            base.OnAttachedTo(bindableListView);

            Layout scrollView = SfListViewHelper.GetScrollView(bindableListView);

            // Padding is read only here, so set it before attaching; later changes to the bound
            // value do not reach the scroll view.
            scrollView.Padding = Padding;
        }
    }
}
