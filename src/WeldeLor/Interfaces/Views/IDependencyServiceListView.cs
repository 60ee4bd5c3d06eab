using Syncfusion.ListView.XForms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Views
{
    /// <summary>
    /// Turns on the platform's nested scrolling for a list inside a scroll view (Android).
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IDependencyServiceListView
    {
        void SetNestedScrollingEnabled(SfListView listView);
    }
}
