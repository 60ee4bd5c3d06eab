// Stand-in for Xamarin.Essentials Connectivity: the network state of a phone online through WiFi;
// the host changes it with SetNetworkAccess, which raises ConnectivityChanged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public enum ConnectionProfile
    {
        Unknown = 0,
        Bluetooth = 1,
        Cellular = 2,
        Ethernet = 3,
        WiFi = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }

        public override string ToString() => $"{nameof(NetworkAccess)}: {NetworkAccess}, {nameof(ConnectionProfiles)}: [{string.Join(", ", ConnectionProfiles)}]";
    }

    public static class Connectivity
    {
        /// <summary>
        /// Starts online through WiFi and changes only through SetNetworkAccess; Essentials reports
        /// the device's actual network.
        /// </summary>
        static NetworkAccess networkAccess = NetworkAccess.Internet;
        static ConnectionProfile[] profiles = { ConnectionProfile.WiFi };

        public static NetworkAccess NetworkAccess => networkAccess;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => profiles;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>Host hook: sets the network state and raises ConnectivityChanged when it differs.</summary>
        public static void SetNetworkAccess(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            var newProfiles = (connectionProfiles ?? Enumerable.Empty<ConnectionProfile>()).ToArray();
            if (access == networkAccess && newProfiles.SequenceEqual(profiles))
                return;
            networkAccess = access;
            profiles = newProfiles;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access, newProfiles));
        }
    }
}
