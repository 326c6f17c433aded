/*
 * Holds an editable snapshot of one camera's title, visibility, PTZ flag and dewarp settings for
 * the camera grid. A state is built either empty or from a camera, including the dewarp values
 * kept in the camera's Tag as a CameraInfo, and CopyTo later writes it back onto a camera.
 */
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A class that represents the state of th DeviceIPCameras UI for a specific camera.
    /// This is used to store the state of the UI.
    /// </summary>
    public class CameraIPPropertiesState
    {
        public string Title { get; set; }
        public bool PtzEnabled { get; set; }
        public bool IsVisible { get; set; }
        public bool IsDewarp { get; set; }
        public FenvoBex.Hal.DewarpMountType MountType { get; set; }

        public CameraIPPropertiesState()
        {
            this.Title = string.Empty;
            this.IsVisible = false;
            this.PtzEnabled = false;
            this.IsDewarp = false;
            this.MountType = DewarpMountType.Desktop;
        }

        /// <summary>
        /// Dewarp values are read only when Tag holds a CameraInfo with Settings; otherwise
        /// IsDewarp and MountType keep their type defaults.
        /// </summary>
        public CameraIPPropertiesState(Camera camera)
        {
            this.Title = camera.Title;
            this.IsVisible = camera.IsVisible;
            this.PtzEnabled = camera.PtzEnabled;

            CameraInfo info = camera.Tag as CameraInfo;
            if (info != null && info.Settings != null )
            {
                this.IsDewarp = info.Settings.IsDewarp;
                this.MountType = info.Settings.MountType;
            }
        }

        public void CopyTo(Camera camera)
        {
            if (camera == null) return;

            camera.Title = this.Title;
            camera.IsVisible = this.IsVisible;
            // Enabled follows visibility, so a hidden camera is also disabled.
            camera.IsEnabled = this.IsVisible;
            camera.PtzEnabled = this.PtzEnabled;

            CameraInfo info = camera.Tag as CameraInfo;
            if (info == null)
            {
                info = new CameraInfo();
                camera.Tag = info;
            }

            if (info.Settings == null)
            {
                info.Settings = new CameraSettings();
            }

            // Turning dewarp off sets Settings to null, so a state rebuilt later from this camera
            // reads IsDewarp as false.
            if (this.IsDewarp)
            {
                info.Settings.IsDewarp = this.IsDewarp;
                info.Settings.MountType = this.MountType;
            }
            else
            {
                info.Settings = null;
            }
        }
    }
}
