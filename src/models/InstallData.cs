/*
 * Plain settable holder for a device address, a vendor and one install flag.
 */
namespace AppReg.models
{
    /// <summary>
    /// Installation code contents
    /// </summary>
    public class InstallData
    {
        public string DeviceAddress { get; set; }

        public string Vendor { get; set; }

        public bool Install { get; set; }
    }
}
