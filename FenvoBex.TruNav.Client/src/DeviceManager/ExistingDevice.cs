namespace DeviceManager
{
    /// <summary>
    /// A device that the navigator tree already holds.
    /// </summary>
    public class ExistingDevice
    {
        public int Id { get; set; }
        public string IPAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string MacAddress { get; set; }
    }
}
