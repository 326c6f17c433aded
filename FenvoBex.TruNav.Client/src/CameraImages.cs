/*
 * Names each navigator camera icon by kind (brick, dome, fisheye, virtual) and state, with each
 * value set to the matching Navigator.ImageIndex entry, so casting a member to an integer gives
 * the same number as that entry.
 */
namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Camera icons of the navigator tree: each value is its slot in Navigator.ImageIndex.
    /// </summary>
    public enum CameraImages
    {
        BrickCamera = Navigator.ImageIndex.CameraBrickOff,
        BrickCameraStreaming = Navigator.ImageIndex.CameraBrickOn,
        BrickCameraHotTile = Navigator.ImageIndex.CameraBrickHotTileOff,
        BrickCameraHotTileStreaming = Navigator.ImageIndex.CameraBrickHotTileOn,
        DomeCamera = Navigator.ImageIndex.CameraDomeOff,
        DomeCameraStreaming = Navigator.ImageIndex.CameraDomeOn,
        DomeCameraHotTile = Navigator.ImageIndex.CameraDomeHotTileOff,
        DomeCameraHotTileStreaming = Navigator.ImageIndex.CameraDomeHotTileOn,
        FisheyeCamera = Navigator.ImageIndex.CameraFishEyeOff,
        FisheyeCameraStreaming = Navigator.ImageIndex.CameraFishEyeOn,
        /// <summary>
        /// The fisheye hot-tile values use the CameraFishEyeView entries ending in Hot, named
        /// differently from the other kinds.
        /// </summary>
        FisheyeCameraHotTile = Navigator.ImageIndex.CameraFishEyeViewOffHot,
        FisheyeCameraHotTileStreaming = Navigator.ImageIndex.CameraFishEyeViewOnHot,
        VirtualCamera = Navigator.ImageIndex.VStreamOff,
        VirtualCameraStreaming = Navigator.ImageIndex.VStreamOn
    }
}
