namespace DeviceManager
{
    /// <summary>
    /// A firmware version split into its parts, e.g. V3.4b gives 3, 4 and the code of 'b'.
    /// </summary>
    public class FirmwareInfo
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Rev { get; set; }
    }
}
