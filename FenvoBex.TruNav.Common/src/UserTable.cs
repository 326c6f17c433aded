namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Table and column names of the User table, for SQL built in code.
    /// </summary>
    public static class UserTable
    {
        public const string TableName = "User";
        public const string USER_ID_FIELD = "UserId";
        public const string USER_NAME_FIELD = "UserName";
    }
}
