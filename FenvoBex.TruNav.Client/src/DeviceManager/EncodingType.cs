namespace DeviceManager
{
    /// <summary>
    /// Video encodings of the storage calculator.
    /// </summary>
    public enum EncodingType
    {
        H264,
        H265
    }
}
