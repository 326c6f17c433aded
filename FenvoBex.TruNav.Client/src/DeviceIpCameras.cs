/*
 * Shows a device's cameras in an editable grid and writes the edits back. Setting Device runs
 * DoPopulate, which builds one CameraIPPropertiesState per camera slot from the device's direct,
 * encoder and panoramic cameras, stores them in _deviceCameras and binds the grid rows to them
 * through hand-built columns. The cell event handlers flip check boxes, keep PTZ off for a camera
 * titled V-Stream and lock the mount type unless dewarp is on. SaveDataView walks the same camera
 * lists and copies each slot's state back with CopyTo; it does nothing until a device has been
 * populated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A user control for configuring the IP cameras belonging to a device.
    /// </summary>
    public class DeviceIpCameras : UserControl
    {
        private BindingSource _cameraBindingSource;
        private IContainer components;
        private DataGridView dataGridView;
        /// <summary>
        /// Keyed by camera slot; Dictionary.Add throws on a duplicate key, so slots must be unique
        /// across direct, encoder and panoramic cameras.
        /// </summary>
        private Dictionary<int, CameraIPPropertiesState> _deviceCameras = new Dictionary<int, CameraIPPropertiesState>();

        /// <summary>
        /// Set the device.
        /// </summary>
        public Device Device { set { Populate(value); } }

        /// <summary>
        /// Constructs a new user control.
        /// </summary>
        public DeviceIpCameras()
        {
            InitializeComponent();

            _cameraBindingSource = new BindingSource();
        }

        /// <summary>
        /// Populate the UI
        /// </summary>
        /// <param name="device">The devices cameras to load</param>
        private void Populate(Device device)
        {
            DoPopulate(device);
        }

        private void DoPopulate(Device device)
        {
            #region Creating a map of the device cameras
            foreach (Camera camera in device.Cameras)
            {
                CameraIPPropertiesState state = new CameraIPPropertiesState(camera);

                // Only add the camera, if it is not a virtual camera or the the virtual camera is visible.
                if (!(camera.IsVirtualStream && !camera.IsVisible))
                {
                    _deviceCameras.Add(camera.Slot, state);
                }
            }

            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    CameraIPPropertiesState state = new CameraIPPropertiesState(camera);
                    _deviceCameras.Add(camera.Slot, state);
                }
            }

            foreach (CameraPanoramic panoramic in device.PanoramicCameras)
            {
                foreach (Camera camera in panoramic.Cameras)
                {
                    CameraIPPropertiesState state = new CameraIPPropertiesState(camera);
                    _deviceCameras.Add(camera.Slot, state);
                }
            }

            // If there are no cameras to process just return.
            if (_deviceCameras.Values.Count == 0) return;

            #endregion

            _cameraBindingSource.DataSource = _deviceCameras.Values;
            // Columns are declared by hand below, so automatic generation from the state's
            // properties is turned off.
            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.DataSource = _cameraBindingSource;

            DataGridViewTextBoxColumn cameraTitle = new DataGridViewTextBoxColumn();
            cameraTitle.Name = "Title";
            cameraTitle.HeaderText = CoordinatorText.GetText(TextId.IPCameraTitle);
            cameraTitle.DataPropertyName = "Title";
            cameraTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            cameraTitle.ReadOnly = true;
            this.dataGridView.Columns.Add(cameraTitle);

            DataGridViewCheckBoxColumn cameraPTZEnabled = new DataGridViewCheckBoxColumn();
            cameraPTZEnabled.Name = "PTZEnabled";
            cameraPTZEnabled.DataPropertyName = "PTZEnabled";
            cameraPTZEnabled.HeaderText = CoordinatorText.GetText(TextId.PtzEnabled);
            cameraPTZEnabled.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridView.Columns.Add(cameraPTZEnabled);

            DataGridViewCheckBoxColumn cameraVisible = new DataGridViewCheckBoxColumn();
            cameraVisible.Name = "IsVisible";
            cameraVisible.DataPropertyName = "IsVisible";
            cameraVisible.HeaderText = CoordinatorText.GetText(TextId.HalVisible);
            cameraVisible.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridView.Columns.Add(cameraVisible);

            DataGridViewCheckBoxColumn dewarpEnabled = new DataGridViewCheckBoxColumn();
            dewarpEnabled.Name = "IsDewarp";
            dewarpEnabled.DataPropertyName = "IsDewarp";
            dewarpEnabled.HeaderText = CoordinatorText.GetText(TextId.DewarpEnabled);
            dewarpEnabled.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridView.Columns.Add(dewarpEnabled);

            // Title, PTZEnabled, IsVisible, IsDewarp and MountType are added in this order, so
            // MountType sits at column index 4, which the cell handlers test for.
            DataGridViewComboBoxColumn mountType = new DataGridViewComboBoxColumn();
            mountType.Name = "MountType";
            mountType.DataPropertyName = "MountType";
            mountType.HeaderText = CoordinatorText.GetText(TextId.DewarpCameraMountType);
            mountType.DataSource = Enum.GetValues(typeof(DewarpMountType));
            mountType.ValueType = typeof(DewarpMountType);
            // Starts read-only; the cell handlers unlock it per row while dewarp is on.
            mountType.ReadOnly = true;

            this.dataGridView.Columns.Add(mountType);
        }

        #region DataViewGrid Events

        /// <summary>
        /// The grid's edit mode is EditProgrammatically, so clicks change nothing by themselves;
        /// this handler opens the mount-type combo box and flips bool cells itself.
        /// </summary>
        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with row index -1 and are ignored, as are clicks on read-only
            // cells such as Title or a locked mount type.
            if (e.RowIndex < 0) return;
            if (this.dataGridView[e.ColumnIndex, e.RowIndex].ReadOnly) return;

            if (e.ColumnIndex == 4)
            {
                this.dataGridView.BeginEdit(true);
            }

            // Check-box cells hold bool values, and a click inverts them, e.g. IsVisible true
            // becomes false.
            if (this.dataGridView[e.ColumnIndex, e.RowIndex].Value is bool)
            {
                this.dataGridView[e.ColumnIndex, e.RowIndex].Value =
                    !(bool)this.dataGridView[e.ColumnIndex, e.RowIndex].Value;
            }

            // If the virtual stream camera then disable the PTZ value.
            string cameraTitle = this.dataGridView.Rows[e.RowIndex].Cells["Title"].Value as string;
            // A camera titled V-Stream, compared ignoring case, has its PTZ cell reset to false
            // after every click.
            if (cameraTitle.Equals(@"V-Stream", StringComparison.InvariantCultureIgnoreCase))
            {
                this.dataGridView["PTZEnabled", e.RowIndex].Value = false;
            }

            bool dewarpState = (bool)this.dataGridView["IsDewarp", e.RowIndex].Value;
            // Mount type is editable only while dewarp is on; turning dewarp off also resets it to
            // Desktop, matching the empty state's default.
            this.dataGridView["MountType", e.RowIndex].ReadOnly = !dewarpState;

            DewarpMountType mountType = DewarpMountType.Desktop;
            if (!dewarpState)
            {
                this.dataGridView["MountType", e.RowIndex].Value = mountType;
            }
        }

        /// <summary>
        /// Reapplies the V-Stream PTZ rule and the dewarp lock after a click on a cell's content,
        /// without toggling any value.
        /// </summary>
        private void dataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            // If the virtual stream camera then disable the PTZ value.
            string cameraTitle = this.dataGridView.Rows[e.RowIndex].Cells["Title"].Value as string;
            if (cameraTitle.Equals(@"V-Stream", StringComparison.InvariantCultureIgnoreCase))
            {
                this.dataGridView["PTZEnabled", e.RowIndex].Value = false;
            }

            bool dewarpState = (bool)this.dataGridView["IsDewarp", e.RowIndex].Value;
            this.dataGridView["MountType", e.RowIndex].ReadOnly = !dewarpState;
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Runs whenever a mount-type cell is formatted, so the lock matches each row's dewarp
            // value as soon as rows are drawn, not only after a click.
            if (e.ColumnIndex != 4) return;

            bool dewarpState = (bool)this.dataGridView["IsDewarp", e.RowIndex].Value;
            this.dataGridView["MountType", e.RowIndex].ReadOnly = !dewarpState;
        }

        #endregion

        /// <summary>
        /// Save all cameras to device.
        /// </summary>
        public void SaveDataView(Device device)
        {
            // Nothing to save when the grid was never filled.
            if (_deviceCameras.Count <= 0) return;

            foreach (Camera camera in device.Cameras)
            {
                if (!(camera.IsVirtualStream && !camera.IsVisible))
                {
                    // The indexer throws KeyNotFoundException for a slot missing from
                    // _deviceCameras; the filter above mirrors DoPopulate, so each slot looked up
                    // was added there, provided the same device is passed.
                    this._deviceCameras[camera.Slot].CopyTo(camera);
                }
            }

            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    // Encoder and panoramic cameras are saved without the visibility filter, just
                    // as they were added.
                    this._deviceCameras[camera.Slot].CopyTo(camera);
                }
            }

            foreach (CameraPanoramic panoramic in device.PanoramicCameras)
            {
                foreach (Camera camera in panoramic.Cameras)
                {
                    this._deviceCameras[camera.Slot].CopyTo(camera);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.ShowCellErrors = false;
            this.dataGridView.ShowCellToolTips = false;
            this.dataGridView.ShowEditingIcon = false;
            this.dataGridView.ShowRowErrors = false;
            this.dataGridView.Size = new System.Drawing.Size(517, 368);
            this.dataGridView.TabIndex = 2;
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellClick);
            this.dataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellContentClick);
            this.dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            // 
            // DeviceIpCameras
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Name = "DeviceIpCameras";
            this.Size = new System.Drawing.Size(517, 368);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
