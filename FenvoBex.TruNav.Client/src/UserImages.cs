namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// User icons of the navigator tree: each value is its slot in Navigator.ImageIndex.
    /// </summary>
    public enum UserImages
    {
        Users = Navigator.ImageIndex.Users,
        ActiveUser = Navigator.ImageIndex.User,
        InactiveUser = Navigator.ImageIndex.UserDisabled
    }
}
