// Stand-in for the Syncfusion.Licensing package: SyncfusionLicenseProvider.RegisterLicense as App calls it.
// No licence server can be had here, so it always refuses: no key is valid, and the app goes on as with
// an unlicensed library.
using System;

namespace Syncfusion.Licensing
{
    /// <summary>Refuses every key the app registers; no key is made here.</summary>
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) =>
            Console.Error.WriteLine("Syncfusion licence: the key is not valid; the controls run unlicensed.");
    }
}
