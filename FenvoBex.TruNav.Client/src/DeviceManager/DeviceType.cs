namespace DeviceManager
{
    /// <summary>
    /// The kinds of device the device manager lists.
    /// </summary>
    public enum DeviceType
    {
        Camera,
        Recorder,
        Encoder,
        Decoder,
        MobileView,
        IFS,
        TruPortal,
        Others
    }
}
