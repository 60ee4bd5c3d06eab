/*
 * Wraps one EStreamQuality value as a selectable entry, exposing the key with change notification
 * and a localized display name derived from it.
 */
using Common.Constants;
using Common.Enumerators.Settings;
using Common.Models.General;

using ReactiveUI;

using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Settings
{
    /// <summary>
    /// Stream quality option view model
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StreamQualityOptionViewModel : ReactiveViewModelBase
    {
        private EStreamQuality key;

        public EStreamQuality Key
        {
            get { return key; }
            set { this.RaiseAndSetIfChanged(ref key, value); }
        }

        public string Name
        {
            // Computed on each read from Key; setting Key raises notification for Key only, not
            // for Name.
            get { return GetStreamQualityName(Key); }
        }

        #region Constructors

        /// <summary>
        /// Leaves Key at the enum's default value.
        /// </summary>
        public StreamQualityOptionViewModel() { }

        public StreamQualityOptionViewModel(EStreamQuality streamQuality)
        {
            Key = streamQuality;
        }
        #endregion

        #region Methods

        private static string GetStreamQualityName(EStreamQuality streamQuality)
        {
            return streamQuality switch
            {
                EStreamQuality.Mobile => Language.Current.SettingsAudioQualityMobile,
                EStreamQuality.SD => Language.Current.SettingsAudioQualitySD,
                EStreamQuality.Normal => Language.Current.SettingsAudioQualityNormal,
                EStreamQuality.HD => Language.Current.SettingsAudioQualityHD,
                _ => streamQuality.ToString(),
            };
        }

        #endregion

        public override string ToString()
        {
            // Gives the enum name followed by the localized name, separated by a space.
            return $"{Key} {Name}";
        }
    }
}
