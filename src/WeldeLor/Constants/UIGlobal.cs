/*
 * Computes bar and header heights once, when the type is initialized, from platform bar sizes plus
 * fixed per-platform bases.
 */
using WeldeLor.Interfaces.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Constants;

[Preserve(AllMembers = true)]
public static class UIGlobal
{
    public static double StatusBarHeight = DependencyService.Get<IBarHelper>().GetStatusBarHeight();
    public static double NavigationBarHeight = DependencyService.Get<IBarHelper>().GetNavigationBarHeight();

    public static double TitleViewBaseHeight = Device.RuntimePlatform == "Android" ? 60 : 40;
    /// <summary>
    /// Static initializers run in textual order, so this line must stay below StatusBarHeight. With
    /// a status bar of 24 on Android, 24 + 60 gives 84.
    /// </summary>
    public static double TitleViewHeight = StatusBarHeight + TitleViewBaseHeight;

    public static double NavigationViewBaseHeight = Device.RuntimePlatform == "Android" ? 50 : 75;
    public static double NavigationViewHeight = NavigationViewBaseHeight + NavigationBarHeight;
}
