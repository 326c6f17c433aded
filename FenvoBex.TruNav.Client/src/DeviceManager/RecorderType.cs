namespace DeviceManager
{
    /// <summary>
    /// Kinds of recorder in the storage calculator's recorder data.
    /// </summary>
    public enum RecorderType
    {
        Nvr,
        Dvr,
        Hybrid
    }
}
