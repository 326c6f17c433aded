using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a device folder from an address book import with its line and the error message for it.
    /// </summary>
    public class AddressBookDeviceFolderInfo
    {
        public DeviceFolder DeviceFolder;
        public int LineNumber;
        public string Line;
        public string ErrorMessage;

        public AddressBookDeviceFolderInfo(DeviceFolder deviceFolder, int lineNumber, string line, string errorMessage)
        {
            this.DeviceFolder = deviceFolder;
            this.LineNumber = lineNumber;
            this.Line = line;
            this.ErrorMessage = errorMessage;
        }
    }
}
