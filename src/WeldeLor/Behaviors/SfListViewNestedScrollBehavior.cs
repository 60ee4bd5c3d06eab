/*
 * Behavior that asks a platform list-view service to turn on nested scrolling for an attached
 * SfListView once it has loaded, on Android only. It subscribes to Loaded on attach and
 * unsubscribes inside the handler, so the call is made at most once per attachment.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors
{
    [Preserve(AllMembers = true)]
    public class SfListViewNestedScrollBehavior : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView bindableListView)
        {
            if (bindableListView == null)
                return;

            base.OnAttachedTo(bindableListView);
            bindableListView.Loaded += this.ListView_Loaded;
        }

        private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            if (!(sender is SfListView listView))
                return;

            // The handler is removed before the platform check, so it never runs twice, even on
            // platforms that return early.
            listView.Loaded -= this.ListView_Loaded;

            if (Device.RuntimePlatform != "Android")
                return;

            DependencyService.Get<Interfaces.Views.IDependencyServiceListView>().SetNestedScrollingEnabled(listView);
        }
    }
}
