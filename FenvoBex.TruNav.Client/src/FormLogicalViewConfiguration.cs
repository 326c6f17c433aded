/*
 * A dialog that builds a logical view, meaning an ordered list of cameras plus a trimmed title.
 * The user drags items from the navigator tree onto the list box. A single camera or camera view
 * is added as is, while a panoramic camera, encoder or whole device expands into its visible
 * cameras, and cameras already listed by Id are skipped. The list box is the only store of
 * cameras: the private CameraList and the LogicalView getter rebuild from its items on every read.
 * Closing with any result other than Cancel runs HasValidationErrors, which keeps the dialog open
 * until it has a name and at least one camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client.Properties;
using TruNavCommon = FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class FormLogicalViewConfiguration : Form
    {
        #region Class Members
        /// <summary>
        /// Holds the object given to the LogicalView setter, or one created on the first read.
        /// Later reads update and return this same instance.
        /// </summary>
        private TruNavCommon.LogicalView _view;
        #endregion

        #region Properties
        public TruNavCommon.LogicalView LogicalView
        {
            get
            {
                // An empty list yields null even when a view was set, so callers must handle null.
                if (CameraList.Count == 0)
                    return null;

                if (_view == null)
                    _view = new TruNavCommon.LogicalView();

                // Copies the current list-box contents and trimmed name into the view on every
                // read, so the view reflects edits made after it was set.
                _view.CameraList = CameraList;
                _view.Title = Title;
                
                return _view;
            }
            set
            {
                // The value must not be null, because its CameraList and Title are read
                // immediately.
                _view = value;
                CameraList = _view.CameraList;
                Title = _view.Title;
            }
        }

        /// <summary>
        /// Each read builds a new List from the list box items, so changes to the returned list do
        /// not reach the dialog. Reads are called inside loops elsewhere, which repeats this copy.
        /// </summary>
        private List<Camera> CameraList
        {
            get
            {
                List<Camera> cameraList = new List<Camera>();
                foreach (Camera camera in listBoxCameras.Items)
                    cameraList.Add(camera);
                return cameraList;
            }
            set
            {
                // Appends to whatever the list box already holds; existing items are not cleared.
                foreach (Camera camera in value)
                    listBoxCameras.Items.Add(camera);
            }
        }

        private string Title
        {
            // Trimmed on read, so "  Lobby " becomes "Lobby". The setter stores the text
            // untrimmed.
            get { return textBoxLogicalViewName.Text.Trim(); }
            set { textBoxLogicalViewName.Text = value; }
        }
        #endregion

        #region Constructor
        public FormLogicalViewConfiguration()
        {
            InitializeComponent();
            // Turns off drops on the navigator so that the list box is the drop target.
            navigator.AllowDrop = false;
            Localize();
        }

        /// <summary>
        /// Localize all text that appears in our GUI
        /// </summary>
        private void Localize()
        {
            // Replaces the designer's English captions with text looked up by id. The window title
            // and the header label use the same id.
            Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.FormLogicalViewConfigurationTitle);
            labelDescription.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.FormLogicalViewConfigurationTitle); 
            buttonCancel.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.ButtonCancel);
            buttonDelete.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.ButtonDelete);
            buttonOK.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.ButtonOK);
            labelTitle.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.Title);
            labelCamerasList.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.FormLogicalViewConfigurationCameraListLabel);
            labelMessage.Text = TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.FormLogicalViewConfigurationDragMessage);
            toolTip.SetToolTip(buttonUp, TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.ToolTipMoveUp));
            toolTip.SetToolTip(buttonDown, TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.ToolTipMoveDown));
        }
        #endregion

        #region Event Handlers
        private void FormLogicalViewConfiguration_Shown(object sender, EventArgs e)
        {
            // Devices are loaded when the form is shown, not in the constructor, and focus goes to
            // the name box.
            navigator.PopulateDevices();
            textBoxLogicalViewName.Focus();
        }

        private void listBoxCameras_DragDrop(object sender, DragEventArgs e)
        {
            // Drop formats are keyed by full type name and tried in a fixed order: Camera,
            // CameraView, CameraPanoramic, Encoder, Device. The first format present is handled
            // and the method returns.
            Camera camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            if (camera != null)
            {
                AddCameraToList(camera);
                return;
            }

            CameraView cameraView = e.Data.GetData(typeof(CameraView).FullName) as CameraView;
            if (cameraView != null)
            {
                AddCameraToList(cameraView);
                return;
            }

            // Only visible views of the panoramic camera are added; hidden ones are skipped.
            CameraPanoramic cameraPanoramicData = e.Data.GetData(typeof(CameraPanoramic).FullName) as CameraPanoramic;
            if (cameraPanoramicData != null)
            {
                foreach (CameraView camView in cameraPanoramicData.Cameras)
                {
                    if (camView.IsVisible)
                        AddCameraToList(camView);
                }

                return;
            }

            Encoder encoderData = e.Data.GetData(typeof(Encoder).FullName) as Encoder;
            if (encoderData != null)
            {
                foreach (Camera cameraData in encoderData.Cameras)
                {
                    if (cameraData.IsVisible)
                        AddCameraToList(cameraData);
                }
                return;
            }

            // A device adds its visible direct cameras first, then its visible panoramic views,
            // then its visible encoder cameras. AddCameraToList drops repeats by Id.
            Device deviceData = e.Data.GetData(typeof(Device).FullName) as Device;
            if (deviceData != null)
            {
                foreach (Camera cameraData in deviceData.Cameras)
                {
                    if (cameraData.IsVisible)
                        AddCameraToList(cameraData);
                }

                foreach (CameraPanoramic panoramicData in deviceData.PanoramicCameras)
                {
                    foreach (CameraView CameraView in panoramicData.Cameras)
                    {
                        if (CameraView.IsVisible)
                        {
                            AddCameraToList(CameraView);
                        }
                    }
                }

                foreach (Encoder encData in deviceData.Encoders)
                {
                    foreach (Camera cameraData in encData.Cameras)
                    {
                        if (cameraData.IsVisible)
                        {
                            AddCameraToList(cameraData);
                        }
                    }
                }
            }
        }

        private void listBoxCameras_DragEnter(object sender, DragEventArgs e)
        {
            DragDropSetCursor(e);
        }

        /// <summary>
        /// Decides whether the drag cursor allows a drop. The effect starts as None and becomes All
        /// only when the payload is one of the five known types and is not already fully present in
        /// the list.
        /// </summary>
        private void DragDropSetCursor(DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            int index = 0;
            
            Camera camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            CameraView cameraView = e.Data.GetData(typeof(CameraView).FullName) as CameraView;
            Device deviceData = e.Data.GetData(typeof(Device).FullName) as Device;
            Encoder encoder = e.Data.GetData(typeof(Encoder).FullName) as Encoder;
            CameraPanoramic cameraPan = e.Data.GetData(typeof(CameraPanoramic).FullName) as CameraPanoramic;
            if (camera == null && cameraView == null && 
                deviceData == null && encoder == null && cameraPan == null)
            {
                return;
            }
            // A payload with a single Camera is refused if its Id is already listed. A single
            // CameraView gets no such check.
            if (camera != null)
            {
                // check if camera is already in the list
                foreach (Camera cam in CameraList)
                {
                    if (camera.Id == cam.Id)
                    {
                        return;
                    }     
                }
            }
            // The match count runs across the device's cameras, encoder cameras and panoramic views. It
            // is compared each time against the total count of those cameras.
            if (deviceData != null)
            {
                index = 0;
                // Worked example: a device has 2 cameras and one encoder with 1 camera, so the
                // total is 3. If all three Ids are already listed, index reaches 3 and the drop is
                // refused. If only two are listed, index ends at 2 and the drop is allowed.
                int deviceCameraCount = deviceData.Cameras.Count;
                foreach (Encoder encData in deviceData.Encoders)
                    deviceCameraCount += encData.Cameras.Count;
                foreach (CameraPanoramic pan in deviceData.PanoramicCameras)
                    deviceCameraCount += pan.Cameras.Count;
                foreach (Camera camData in deviceData.Cameras)
                {
                    foreach (Camera cam in CameraList)
                    {
                        if (camData.Id == cam.Id)
                        {
                            index++;
                        }
                        if (index == deviceCameraCount)
                        {
                            return;
                        }
                    }
                }
                
                foreach (Encoder encData in deviceData.Encoders)
                {
                    foreach (Camera encCam in encData.Cameras)
                    foreach (Camera cam in CameraList)
                    {
                        if (encCam.Id == cam.Id)
                        {
                            index++;
                        }
                        if (index == deviceCameraCount)
                        {
                            return;
                        }
                    }    
                }
                
                foreach (CameraPanoramic pan in deviceData.PanoramicCameras)
                {
                    foreach (Camera panCam in pan.Cameras)
                    foreach (Camera cam in CameraList)
                    {
                        if (panCam.Id == cam.Id)
                        {
                            index++;
                        }
                        if (index == deviceCameraCount)
                        {
                            return;
                        }
                    }
                }
            }
            if (encoder != null)
            {
                // Same rule for an encoder: if it has 4 cameras and all 4 are listed, index
                // reaches 4 and the drop is refused. An encoder with no cameras is refused when
                // the list is non-empty, because 0 equals 0 on the first comparison.
                index = 0;
                foreach (Camera camData in encoder.Cameras)
                {
                    foreach (Camera cam in CameraList)
                    {
                        if (camData.Id == cam.Id)
                        {
                            index++;
                        }
                        if (index == encoder.Cameras.Count)
                        {
                            return;
                        }
                    }
                }
            }
            if (cameraPan != null)
            {
                // Same counting for a panoramic camera's views, restarting from zero.
                index = 0;
                foreach (Camera camData in cameraPan.Cameras)
                {
                    foreach (Camera cam in CameraList)
                    {
                        if (camData.Id == cam.Id)
                        {
                            index++;
                        }
                        if (index == cameraPan.Cameras.Count)
                        {
                            return;
                        }
                    }
                }
            }

            // Reached when the payload would add at least one camera not yet listed, or when the
            // list is empty.
            e.Effect = DragDropEffects.All;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Delete is enabled only while an item is selected, so this removes the selected
            // camera.
            Camera currentCamera = listBoxCameras.SelectedItem as Camera;
            listBoxCameras.Items.Remove(currentCamera);
        }

        private void listBoxCameras_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonDelete.Enabled = listBoxCameras.SelectedItems.Count > 0;
            // Selecting a list entry also selects the matching node in the navigator tree, when
            // one is found.
            if (listBoxCameras.SelectedItem != null)
                NavigatorLogicalViewCameraSelected(listBoxCameras.SelectedItem as Camera);
        }

        private void FormLogicalViewConfiguration_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel closes without validation. Any other result validates and cancels the close
            // on failure, leaving the error marks visible.
            if (DialogResult == DialogResult.Cancel)
                return;

            e.Cancel = HasValidationErrors();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Clears old marks and validates. Because the OK button's DialogResult is OK, the form
            // then tries to close, and FormClosing repeats the check to decide whether it may.
            errorProvider.Clear();
            HasValidationErrors();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns true when validation failed. A name of only spaces counts as empty. Both errors
        /// can be shown at once.
        /// </summary>
        private bool HasValidationErrors()
        {
            bool validationFailed = false;
            // Both a non-blank name and at least one camera are present, so every error mark is
            // cleared and false is returned.
            if (listBoxCameras.Items.Count > 0 && textBoxLogicalViewName.Text.Trim().Length > 0)
            {
                errorProvider.Clear();
                return validationFailed;
            }
            if (textBoxLogicalViewName.Text.Trim().Length == 0)
            {
                errorProvider.SetError(textBoxLogicalViewName, TruNavCommon.CoordinatorText.GetText(TruNavCommon.TextId.RequiredFieldValidation));
                validationFailed = true;
            }
            if (listBoxCameras.Items.Count == 0)
            {
                // Unlike the name error, this message is fixed English text and is not looked up
                // by id.
                errorProvider.SetError(listBoxCameras, "Please select at least one camera to define your logical view.");
                validationFailed = true;
            }
            return validationFailed;
        }

        private void MoveUp()
        {
            // Example: with index 2, a copy is inserted at 1, the original shifts to 3 and is
            // removed, and the selection moves to 1. The first item or no selection (-1) does
            // nothing.
            int index = listBoxCameras.SelectedIndex;
            if (index > 0)
            {
                listBoxCameras.Items.Insert(index - 1, listBoxCameras.Items[index]);
                listBoxCameras.Items.RemoveAt(index + 1);
                listBoxCameras.SelectedIndex = (index - 1);
            }
        }

        private void MoveDown()
        {
            // Example: with index 1 in a list of 4, a copy is inserted at 3, the original at 1 is
            // removed so the copy lands at 2, and 2 is selected. The last item or no selection
            // does nothing.
            int index = listBoxCameras.SelectedIndex;
            if ((index < (listBoxCameras.Items.Count - 1)) && (index != -1))
            {
                listBoxCameras.Items.Insert(index + 2, listBoxCameras.Items[index]);
                listBoxCameras.Items.RemoveAt(index);
                listBoxCameras.SelectedIndex = (index + 1);
            }
        }

        private void AddCameraToList(Camera c)
        {
            // Duplicates are judged by Id, not by reference, so two objects for the same camera
            // count as one. An empty list adds the camera at once.
            if (CameraList.Count == 0)
            { 
                listBoxCameras.Items.Add(c);
            }
            else
            {
                foreach (Camera cam in CameraList)
                {
                    if (c.Id == cam.Id)
                    {
                        return;
                    }
                }
                listBoxCameras.Items.Add(c);

            }
        }
        #endregion

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveUp();
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveDown();
        }

        private void NavigatorLogicalViewCameraSelected(Camera camera)
        {
            // A null camera or one with no tree node leaves the navigator's selection unchanged.
            if (camera == null)
            {
                return;
            }
            var cameraTreeNode = navigator.FindCameraTreeNode(camera);

            if (cameraTreeNode == null)
            {
                return;
            }

            navigator.SelectedNode = cameraTreeNode;            
        }
    }
}
