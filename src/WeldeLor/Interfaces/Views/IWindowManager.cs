using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Views
{
    /// <summary>
    /// The platform's window: pages draw under the status and navigation bars while shown and
    /// restore the normal settings when they disappear.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IWindowManager
    {
        void ExtendScreenToUseStatusAndNavigationBar();

        void UseNormalScreenSettings();
    }
}
