/*
 * Builds its controls in code: a checked camera list filling the form and an OK/Cancel row at the
 * bottom. The Cameras setter checks each camera whose Id is in the door marker's LinkedCameras.
 * Each toggle raises CameraSelected with the new state, and after OK the getter returns the
 * checked cameras.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Chooses the cameras linked to a door from the cameras of the map; checking one highlights
    /// its marker.
    /// </summary>
    public class FormLinkedCameras : Form
    {
        public delegate void CameraSelectedHandler(Camera camera, bool isSelected);

        public event CameraSelectedHandler CameraSelected;

        private readonly CheckedListBox checkedListBoxCameras;
        private readonly MarkerDoor _marker;

        public FormLinkedCameras(MarkerDoor marker)
        {
            _marker = marker;
            Text = CoordinatorText.GetText(TextId.FormMapLinkCameras) + " - " + marker.Text;
            Width = 360;
            Height = 320;
            StartPosition = FormStartPosition.CenterParent;
            checkedListBoxCameras = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "Title" };
            // ItemCheck runs before the state changes, so the new state comes from e.NewValue;
            // inside this handler CheckedItems still holds the old set.
            checkedListBoxCameras.ItemCheck += (s, e) =>
            {
                if (CameraSelected != null)
                    CameraSelected((Camera)checkedListBoxCameras.Items[e.Index], e.NewValue == CheckState.Checked);
            };
            // Right-to-left flow puts the first added button, Cancel, at the right edge with OK to
            // its left.
            FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Controls.Add(buttonOk);
            // The list is added before the panel, so docking lays out the bottom panel first and
            // the filled list takes the space left above it.
            Controls.Add(checkedListBoxCameras);
            Controls.Add(panelButtons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Set: the cameras offered, those already linked checked. Get: the checked cameras.
        /// </summary>
        public List<Camera> Cameras
        {
            get { return checkedListBoxCameras.CheckedItems.Cast<Camera>().ToList(); }
            set
            {
                checkedListBoxCameras.Items.Clear();
                foreach (Camera camera in value)
                    checkedListBoxCameras.Items.Add(camera, _marker.LinkedCameras.Contains(camera.Id));
            }
        }
    }
}
