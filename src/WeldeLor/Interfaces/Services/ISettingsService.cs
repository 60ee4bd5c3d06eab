using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Services
{
    /// <summary>
    /// Values kept on the device between runs, under a settings key.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface ISettingsService
    {
        bool TrySetSettings<TType>(string settingsKey, TType value);

        bool TryGetSettings<TType>(string settingsKey, out TType value);

        bool TryRemoveSettings(string settingsKey);
    }
}
