using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a device from an address book import with its line and the error message for it.
    /// </summary>
    public class AddressBookDeviceInfo
    {
        public Device Device;
        public int LineNumber;
        public string Line;
        public string ErrorMessage;
        public string CameraIdList;

        public AddressBookDeviceInfo(Device device, int lineNumber, string line, string errorMessage)
        {
            this.Device = device;
            this.LineNumber = lineNumber;
            this.Line = line;
            this.ErrorMessage = errorMessage;
        }
    }
}
