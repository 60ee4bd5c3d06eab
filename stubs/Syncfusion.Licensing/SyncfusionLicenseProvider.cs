// Stand-in for the Syncfusion.Licensing package: SyncfusionLicenseProvider.RegisterLicense as App calls it.
namespace Syncfusion.Licensing
{
    /// <summary>Takes the key the app registers. Nothing here checks it and no key is made here.</summary>
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
