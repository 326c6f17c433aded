namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Table and column names of the LeaseCamera table, for SQL built in code.
    /// </summary>
    public static class LeaseCameraTable
    {
        public const string TableName = "LeaseCamera";
        public const string LEASE_CAMERA_ID_FIELD = "LeaseCameraId";
        public const string LEASE_DEVICE_ID_FIELD = "LeaseDeviceId";
        public const string CAMERA_ID_FIELD = "CameraId";
        public const string CONNECTION_TYPE_FIELD = "ConnectionType";
        public const string CAMERA_TITLE_FIELD = "CameraTitle";
        public const string DEVICE_ID_FIELD = "DeviceId";
        public const string _RLM_USER_NAME = "_RlmUserName";
        public const string _RLM_DATE_TIME = "_RlmDateTime";
    }
}
