// Stand-in for Syncfusion.Licensing (here in Syncfusion.Core.XForms): the licence key registration.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The app registers its key at start; the stand-in controls need no licence, so nothing is checked.</summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
