namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Access-control icons of the navigator tree: each value is its slot in Navigator.ImageIndex.
    /// </summary>
    public enum ClientIcons
    {
        GlobePanelOffline = Navigator.ImageIndex.AccessControllerPanelOffline
    }
}
