using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Views
{
    /// <summary>
    /// Heights of the platform's status and navigation bars, read once by UIGlobal.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IBarHelper
    {
        double GetStatusBarHeight();

        double GetNavigationBarHeight();
    }
}
