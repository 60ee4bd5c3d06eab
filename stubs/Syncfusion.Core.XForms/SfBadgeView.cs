// Stand-in for Syncfusion.Core.XForms (Syncfusion.XForms.BadgeView), named by a using in src/: a view that holds
// its content.
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public class SfBadgeView : ContentView { }
}
