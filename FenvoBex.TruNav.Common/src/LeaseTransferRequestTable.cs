namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Table and column names of the LeaseTransferRequest table, for SQL built in code.
    /// </summary>
    public static class LeaseTransferRequestTable
    {
        public const string TableName = "LeaseTransferRequest";
        public const string REQUEST_USER_ID_FIELD = "RequestUserId";
        public const string REQUEST_USER_NAME_FIELD = "RequestUserName";
        public const string DEVICE_TITLE_FIELD = "DeviceTitle";
    }
}
