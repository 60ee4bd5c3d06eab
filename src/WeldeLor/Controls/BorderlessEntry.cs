/*
 * Subclasses Entry without adding any behaviour; the constructor is empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
