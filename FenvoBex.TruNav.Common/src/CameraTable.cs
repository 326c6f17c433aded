namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Table and column names of the Camera table, for SQL built in code.
    /// </summary>
    public static class CameraTable
    {
        public const string TableName = "Camera";
        public const string CAMERA_ID_FIELD = "CameraId";
    }
}
