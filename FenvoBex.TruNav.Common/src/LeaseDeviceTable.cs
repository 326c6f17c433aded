namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Table and column names of the LeaseDevice table, for SQL built in code.
    /// </summary>
    public static class LeaseDeviceTable
    {
        public const string TableName = "LeaseDevice";
        public const string LEASE_DEVICE_ID_FIELD = "LeaseDeviceId";
        public const string DEVICE_ID_FIELD = "DeviceId";
        public const string USER_ID_FIELD = "UserId";
        public const string DEVICE_TITLE_FIELD = "DeviceTitle";
    }
}
