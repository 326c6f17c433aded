// Stand-in for the device layer FenvoBex.Hal's CameraPanoramicConfigurationUi: edits a panoramic
// camera's configuration (XML).
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class CameraPanoramicConfigurationUi : UserControl
    {
        private readonly ConfigurationEditor _editor;

        public CameraPanoramicConfigurationUi(CameraPanoramic panoramicCamera)
        {
            PanoramicCamera = panoramicCamera;
            _editor = new ConfigurationEditor(panoramicCamera.Settings) { Dock = DockStyle.Fill };
            Controls.Add(_editor);
        }

        public CameraPanoramic PanoramicCamera { get; private set; }

        /// <summary>
        /// Keeps the edited configuration in the camera (for CameraPanoramicConfigurationSet).
        /// </summary>
        public void Save()
        {
            PanoramicCamera.Settings = _editor.Xml;
        }
    }
}
