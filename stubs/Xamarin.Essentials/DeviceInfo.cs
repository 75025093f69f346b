// Stand-in for Xamarin.Essentials (device part): DeviceInfo, read from the machine the device
// stand-in runs on.
using System.IO;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        const string VendorFile = "/sys/class/dmi/id/sys_vendor";

        public static string Manufacturer => File.Exists(VendorFile) ? File.ReadAllText(VendorFile).Trim() : "Unknown";
    }
}
