/*
 * Names the keys under which account data, settings choices and counters are stored.
 */
using Xamarin.Forms.Internals;

namespace WeldeLor.Constants;

[Preserve(AllMembers = true)]
public static class SettingsKey
{
    #region Account

    /// <summary>
    /// Account entries share the Account. prefix; changing any string here leaves values saved
    /// under the old key unread.
    /// </summary>
    public static string AccountToken = "Account.Token";
    public static string AccountTokenExpirationTime = "Account.TokenExpirationTime";
    public static string AccountId = "Account.Id";
    public static string AccountFullName = "Account.FullName";
    public static string AccountUserMonogram = "Account.UserMonogram";

    #endregion

    #region Settings

    public static string QualityAlertWasShownKey = "SettingsPageViewModel.QualityAlertWasShown";
    public static string SelectedStreamQualityKey = "SettingsPageViewModel.SelectedStreamQuality";

    #endregion

    /// <summary>
    /// These two keys carry no prefix.
    /// </summary>
    public static string PodcastItemLastPosition = "PodcastItemLastPosition";

    public static string StartupCount = "StartupCount";
}
