/*
 * An empty, linker-preserved OverflowScrollView subclass that adds no members.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class CustomScrollView : OverflowScrollView
    {

    }
}
