/*
 * Feeds four network states to Connectivity and reads the toasts that the app's connectivity
 * watcher writes to the console as lines starting with "toast: ". No access, or access over a
 * Bluetooth profile only, gives the no-device warning, and local-only Wi-Fi gives the no-internet
 * warning. Regaining internet over cellular prints nothing, but the service's NetworkAccess
 * follows it.
 */
using System;
using System.IO;
using System.Linq;
using Common.Constants;
using WeldeLor.Interfaces.Services;
using WeldeLor.Services;
using WeldeLor.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The connectivity watcher that the app starts.</summary>
    [Collection("app")]
    public class ConnectivityTests
    {
        readonly Station station;

        public ConnectivityTests(Station station) => this.station = station;

        [Fact]
        public void LosingTheNetworkIsToldByWhatIsMissingAndRegainingItIsNoticedQuietly()
        {
            station.StartOnStartPage();
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Connectivity.SetNetworkAccess(NetworkAccess.None, Array.Empty<ConnectionProfile>());
                Connectivity.SetNetworkAccess(NetworkAccess.Local, new[] { ConnectionProfile.WiFi });
                Connectivity.SetNetworkAccess(NetworkAccess.ConstrainedInternet, new[] { ConnectionProfile.Bluetooth });
                Connectivity.SetNetworkAccess(NetworkAccess.Internet, new[] { ConnectionProfile.Cellular });
            }
            finally
            {
                Console.SetOut(console);
                // Internet over Wi-Fi is restored even when a call fails, so later tests run
                // online.
                Connectivity.SetNetworkAccess(NetworkAccess.Internet, new[] { ConnectionProfile.WiFi });
            }
            // Substring(7) drops the "toast: " prefix of seven characters, and TrimEnd removes a
            // Windows line-end character left by splitting on \n.
            var toasts = output.ToString().Split('\n').Where(l => l.StartsWith("toast: ")).Select(l => l.Substring(7).TrimEnd('\r'));
            var noDevice = Language.Current.MessageWarningNoAvailableNetworkDevice;
            Assert.Equal(new[] { noDevice, Language.Current.MessageWarningNoInternetConnection, noDevice }, toasts);
            Assert.Equal(NetworkAccess.Internet, ((ConnectivityService)ViewModelLocator.ResolveService<IConnectivityService>()).NetworkAccess);
        }
    }
}
