/*
 * Tracks network access and app visibility for the rest of the app by listening to the
 * Xamarin.Essentials connectivity event and to UIHelper's visibility event. Losing full internet
 * access shows a long alert, and regaining it raises Reconnected.
 */
using System;
using System.Linq;
using Common.Constants;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Helpers;
using WeldeLor.Interfaces.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services
{
    [Preserve(AllMembers = true)]
    public class ConnectivityService : IConnectivityService
    {
        public bool IsApplicationVisible { get; set; }

        public Action? Reconnected { get; set; }

        /// <summary>
        /// Seeded from the current platform state so that the first change event has a correct
        /// previous value to compare against.
        /// </summary>
        public NetworkAccess NetworkAccess { get; set; } = Connectivity.NetworkAccess;

        public ConnectivityService()
        {
            UIHelper.ApplicationVisibilityChanged += OnApplicationVisibilityChanged;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        ~ConnectivityService()
        {
            UIHelper.ApplicationVisibilityChanged -= OnApplicationVisibilityChanged;
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var previousAccess = NetworkAccess;
            NetworkAccess = e.NetworkAccess;
            switch (e.NetworkAccess)
            {
                case NetworkAccess.Unknown:
                case NetworkAccess.None:
                case NetworkAccess.Local:
                case NetworkAccess.ConstrainedInternet:
                    // When neither a Wi-Fi nor a cellular profile is active, the alert says no
                    // network device is available; otherwise a device is connected but internet
                    // access is missing.
                    if (!e.ConnectionProfiles.Contains(ConnectionProfile.WiFi) && !e.ConnectionProfiles.Contains(ConnectionProfile.Cellular))
                    {
                        DependencyService.Get<IMessageHelper>().ShowLongAlert(Language.Current.MessageWarningNoAvailableNetworkDevice);
                    }
                    else
                    {
                        DependencyService.Get<IMessageHelper>().ShowLongAlert(Language.Current.MessageWarningNoInternetConnection);
                    }
                    break;
                case NetworkAccess.Internet:
                    // Fires only on a transition into Internet, so repeated Internet events, such
                    // as a change of connection profile, do not raise Reconnected again.
                    if (previousAccess != NetworkAccess.Internet)
                    {
                        Reconnected?.Invoke();
                    }
                    break;
            }
        }

        private void OnApplicationVisibilityChanged(bool isVisbile)
        {
            // Only records the state; nothing else in this class reads it.
            IsApplicationVisible = isVisbile;
        }
    }
}
