namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// What a discovered device supports and its factory credentials, filled in by its driver.
    /// </summary>
    public class HardwareCapabilities
    {
        public string DefaultUsername = string.Empty;
        public string DefaultPassword = string.Empty;
        public int DefaultPort;
        public bool SupportsWebPage;
        public bool SupportsRebooting;
        public bool SupportsChangingIpAddress;
        public bool SupportsPing;
        public bool SupportsCheckingDefaultCredentials;
        public bool SupportsGettingFirmwareVersion;
    }
}
