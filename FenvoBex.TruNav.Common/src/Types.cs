namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Explicit value 2; stored or transmitted role numbers must keep matching.
    /// </summary>
    public enum UserType
    {
        Admin = 2
    }

    public enum TileContent
    {
        /// <summary>
        /// Values are explicit, so reordering members keeps stored tile contents valid.
        /// </summary>
        Camera = 0,
        Map = 1,
        Website = 2,
        // The client's name for a camera showing live video.
        CameraLive = Camera
    }
}
