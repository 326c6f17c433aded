namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Table and column names of the Device table, for SQL built in code.
    /// </summary>
    public static class DeviceTable
    {
        public const string TableName = "Device";
        public const string DEVICE_ID_FIELD = "DeviceId";
        public const string TITLE_FIELD = "Title";
    }
}
