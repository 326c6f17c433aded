namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Group icons of the navigator tree: each value is its slot in Navigator.ImageIndex.
    /// </summary>
    public enum GroupImages
    {
        Groups = Navigator.ImageIndex.Groups,
        ClosedGroup = Navigator.ImageIndex.Group
    }
}
