namespace AppReg.models
{
    /// <summary>
    /// Device the application is installed on
    /// </summary>
    public class Device
    {
        public string Address { get; }

        public string Vendor { get; }

        public Device(string address, string vendor)
        {
            Address = address;
            Vendor = vendor;
        }
    }
}
