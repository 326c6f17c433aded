using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client {
    /// <summary>
    /// Camera marker drawn as an arrow that can point in one of eight directions. The image shown
    /// depends on both the camera state and Orientation.
    /// </summary>
    public class MarkerCameraBrick : MarkerCamera {
        private bool _showCameraAlarmMarkers;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageListGray;
        private System.Windows.Forms.ImageList imageListBlue;
        private System.Windows.Forms.ImageList imageListRed;
        private System.Windows.Forms.ToolStripMenuItem orientationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem northToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem northEastToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eastToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem southEastToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem southToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem southWestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem westToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem northWestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ShowCameraDigitalOutputstoolStripMenuItem;

        /// <summary>
        /// Setting the value always redraws, even when it is unchanged.
        /// </summary>
        public Direction Orientation {
            get { return _orientation; }
            set {
                _orientation = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Read-only hides orientation and delete. The outputs item is offered only when not
        /// editing; see ContextMenuStrip_Opening.
        /// </summary>
        public override bool IsReadOnly {
            set {
                orientationToolStripMenuItem.Visible = (!value);
                deleteToolStripMenuItem.Visible = (!value);
                _isEdit = (!value);
            }
        }

        #region Private Members

        private bool _isEdit = true;
        private Direction _orientation = Direction.East;

        /// <summary>
        /// The numeric order doubles as the index into each image list: North is 0, NorthEast 1,
        /// and so on up to NorthWest 7, matching the key names in InitializeComponent. The names
        /// are also the text stored in XML, so reordering or renaming breaks UpdateImage and saved
        /// markers.
        /// </summary>
        public enum Direction {
            North,
            NorthEast,
            East,
            SouthEast,
            South,
            SouthWest,
            West,
            NorthWest
        }

        #endregion

        public MarkerCameraBrick() {
            InitializeComponent();
            LocalizeControls();
        }

        #region Private Members

        /// <summary>
        /// Runs once, from the constructor. Running it again would rotate the images further.
        /// </summary>
        private void LocalizeControls() {
            orientationToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ORIENTATION);
            deleteToolStripMenuItem.Text = CoordinatorText.GetText(TextId.DELETE);

            //rotate the arrow images for each direction
            eastToolStripMenuItem.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            // RotateFlip turns clockwise. The up arrow turned 90 points east, and the up-right
            // arrow turned 90 points south-east. Turning 180 and 270 gives the south and west
            // pairs.
            southEastToolStripMenuItem.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            southToolStripMenuItem.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            southWestToolStripMenuItem.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            westToolStripMenuItem.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
            northWestToolStripMenuItem.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);

            //flip the imageList too
            Image image = imageListGray.Images[0] as Image;
            // The straight directions come from the north image at 0: turned 90 it is stored at 2
            // (East), 180 at 4 (South) and 270 at 6 (West). The same Image is rotated again after
            // each store, so each assignment must keep the image as it was at that moment.
            image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            for (int i = 2; i <= 6; i += 2) {
                imageListGray.Images[i] = image;
                image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            }

            // The diagonals come from the north-east image at 1 the same way, giving 3
            // (SouthEast), 5 (SouthWest) and 7 (NorthWest).
            image = imageListGray.Images[1] as Image;
            image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            for (int i = 3; i <= 7; i += 2) {
                imageListGray.Images[i] = image;
                image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            }
        }

        /// <summary>
        /// Offline uses gray, Open uses blue, and every other state uses red. Each list must hold
        /// eight images ordered like Direction.
        /// </summary>
        protected override void UpdateImage() {
            // Set the image based on the State.
            System.Windows.Forms.ImageList imageList;

            if (State == CameraState.Offline) {
                imageList = imageListGray;
            } else if (State == CameraState.Open) {
                imageList = imageListBlue;
            } else {
                imageList = imageListRed;
            }

            pictureBox.Image = imageList.Images[(int)_orientation];
        }

        #endregion

        #region UI Event Handlers

        private void northToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.North;
        }

        private void northEastToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.NorthEast;
        }

        private void eastToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.East;
        }

        private void southEastToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.SouthEast;
        }

        private void southToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.South;
        }

        private void southWestToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.SouthWest;
        }

        private void westToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.West;
        }

        private void northWestToolStripMenuItem_Click(object sender, EventArgs e) {
            Orientation = Direction.NorthWest;
        }

        private void brickCameraDeleteToolStripMenuItem_Click(object sender, EventArgs e) {
            FireMarkerDeleteRequested();
        }

        #endregion

        #region ToXml / FromXml

        public override string ToXml() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            stringBuilder.Append("<MarkerCameraBrick>");
            // Invariant culture keeps the decimal point a dot in any locale, so coordinates read
            // back the same, for example <Center x="0.5" y="0.25"></Center>.
            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            stringBuilder.AppendFormat("<CameraId>{0}</CameraId>", CameraId);
            // Written as the enum name, for example East, which FromXml reads back with
            // Enum.Parse.
            stringBuilder.AppendFormat("<Orientation>{0}</Orientation>", Orientation);
            stringBuilder.Append("</MarkerCameraBrick>");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Children are read by position, not by name, so they must come in the order ToXml writes
        /// them: Center, CameraId, Orientation. A null node or one with no children is ignored. A
        /// missing x or y attribute, or too few children, throws.
        /// </summary>
        public override void FromXml(System.Xml.XmlNode markerNode) {
            if (markerNode == null)
                return;

            if (markerNode.FirstChild == null)
                return;

            System.Xml.XmlNode node = markerNode.FirstChild; // <Center>...</Center>

            float nX = ParseFloat(node.Attributes["x"].Value);
            float nY = ParseFloat(node.Attributes["y"].Value);
            NormalizedCenter = new PointF(nX, nY);

            node = node.NextSibling; // <CameraId>...</CameraId>

            // If no camera is found, Text keeps its previous value.
            CameraId = int.Parse(node.InnerText);
            Hal.Camera camera = Builder.CoordinatorDataStore.CameraGet(CameraId);
            if (camera != null) {
                Text = String.Format("{0} on {1}", camera.Title, camera.Device.Title);
            }

            node = node.NextSibling; // <Orientation>...</Orientation>

            // Enum.Parse here is case sensitive and also accepts a number, so 2 maps to East.
            Orientation = (Direction)Enum.Parse(typeof(Direction), node.InnerText);
        }

        #endregion
        /// <summary>
        /// The flag starts false, so the first click shows the outputs. The menu text is updated
        /// before the map control is told.
        /// </summary>
        private void ShowCameraDigitalOutputstoolStripMenuItem_Click(object sender, EventArgs e) {
            if (_showCameraAlarmMarkers) {
                _showCameraAlarmMarkers = false;
            } else {
                _showCameraAlarmMarkers = true;
            }
            SetShowCameraDigitalOutputsContextMenuText();
            Builder.CoordinatorMapControl.ShowCameraDigitalOutputMarkers(Map, CameraId, _showCameraAlarmMarkers);
        }

        private void SetShowCameraDigitalOutputsContextMenuText()
        {
            if (_showCameraAlarmMarkers) {
                ShowCameraDigitalOutputstoolStripMenuItem.Text = CoordinatorText.GetText(TextId.HIDE_CAMERA_DIGITAL_OUTPUTS);
            } else {
                ShowCameraDigitalOutputstoolStripMenuItem.Text = CoordinatorText.GetText(TextId.SHOW_CAMERA_DIGITAL_OUTPUTS);
            }
        }

        /// <summary>
        /// The outputs item appears only when the marker is on a map with alarm output markers for
        /// this camera and the marker is not in edit mode. The text is refreshed on each opening to
        /// match the current flag.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            if (Map == null || Map.MarkerAlarmOutputs.Count == 0) {// Is Marker not on a Map?
                ShowCameraDigitalOutputstoolStripMenuItem.Visible = false;
                return;
            }

            List<MarkerAlarmOutput> markerCameraOutputs = Map.MarkerAlarmOutputs.Where(m => m.CameraId == CameraId).ToList();

            if (markerCameraOutputs == null || markerCameraOutputs.Count == 0 || _isEdit) {
                ShowCameraDigitalOutputstoolStripMenuItem.Visible = false;
                return;
            }
            ShowCameraDigitalOutputstoolStripMenuItem.Visible = true;
            SetShowCameraDigitalOutputsContextMenuText();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerCameraBrick));
            this.imageListGray = new System.Windows.Forms.ImageList(this.components);
            this.imageListBlue = new System.Windows.Forms.ImageList(this.components);
            this.imageListRed = new System.Windows.Forms.ImageList(this.components);
            this.orientationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.northToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.northEastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.southEastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.southToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.southWestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.westToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.northWestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ShowCameraDigitalOutputstoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.ErrorImage = global::FenvoBex.TruNav.Client.Properties.Resources.CameraBrickGray_E;
            this.pictureBox.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.CameraBrickGray_E;
            // 
            // imageListGray
            // 
            this.imageListGray.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGray.ImageStream")));
            this.imageListGray.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGray.Images.SetKeyName(0, "CameraBrickGray_N.png");
            this.imageListGray.Images.SetKeyName(1, "CameraBrickGray_NE.png");
            this.imageListGray.Images.SetKeyName(2, "CameraBrickGray_E.png");
            this.imageListGray.Images.SetKeyName(3, "CameraBrickGray_SE.png");
            this.imageListGray.Images.SetKeyName(4, "CameraBrickGray_S.png");
            this.imageListGray.Images.SetKeyName(5, "CameraBrickGray_SW.png");
            this.imageListGray.Images.SetKeyName(6, "CameraBrickGray_W.png");
            this.imageListGray.Images.SetKeyName(7, "CameraBrickGray_NW.png");
            // 
            // imageListBlue
            // 
            this.imageListBlue.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBlue.ImageStream")));
            this.imageListBlue.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListBlue.Images.SetKeyName(0, "CameraBrickGray_N.png");
            this.imageListBlue.Images.SetKeyName(1, "CameraBrickGray_NE.png");
            this.imageListBlue.Images.SetKeyName(2, "CameraBrickGray_E.png");
            this.imageListBlue.Images.SetKeyName(3, "CameraBrickGray_SE.png");
            this.imageListBlue.Images.SetKeyName(4, "CameraBrickGray_S.png");
            this.imageListBlue.Images.SetKeyName(5, "CameraBrickGray_SW.png");
            this.imageListBlue.Images.SetKeyName(6, "CameraBrickGray_W.png");
            this.imageListBlue.Images.SetKeyName(7, "CameraBrickGray_NW.png");
            // 
            // imageListRed
            // 
            this.imageListRed.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRed.ImageStream")));
            this.imageListRed.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRed.Images.SetKeyName(0, "CameraBrickGray_N.png");
            this.imageListRed.Images.SetKeyName(1, "CameraBrickGray_NE.png");
            this.imageListRed.Images.SetKeyName(2, "CameraBrickGray_E.png");
            this.imageListRed.Images.SetKeyName(3, "CameraBrickGray_SE.png");
            this.imageListRed.Images.SetKeyName(4, "CameraBrickGray_S.png");
            this.imageListRed.Images.SetKeyName(5, "CameraBrickGray_SW.png");
            this.imageListRed.Images.SetKeyName(6, "CameraBrickGray_W.png");
            this.imageListRed.Images.SetKeyName(7, "CameraBrickGray_NW.png");
            // 
            // orientationToolStripMenuItem
            // 
            this.orientationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.northToolStripMenuItem,
            this.northEastToolStripMenuItem,
            this.eastToolStripMenuItem,
            this.southEastToolStripMenuItem,
            this.southToolStripMenuItem,
            this.southWestToolStripMenuItem,
            this.westToolStripMenuItem,
            this.northWestToolStripMenuItem});
            this.orientationToolStripMenuItem.Name = "orientationToolStripMenuItem";
            this.orientationToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.orientationToolStripMenuItem.Text = "Orientation";
            // 
            // northToolStripMenuItem
            // 
            this.northToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.northToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.northToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUp;
            this.northToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.northToolStripMenuItem.Name = "northToolStripMenuItem";
            this.northToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.northToolStripMenuItem.Click += new System.EventHandler(this.northToolStripMenuItem_Click);
            // 
            // northEastToolStripMenuItem
            // 
            this.northEastToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.northEastToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.northEastToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUpRight;
            this.northEastToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.northEastToolStripMenuItem.Name = "northEastToolStripMenuItem";
            this.northEastToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.northEastToolStripMenuItem.Click += new System.EventHandler(this.northEastToolStripMenuItem_Click);
            // 
            // eastToolStripMenuItem
            // 
            this.eastToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.eastToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.eastToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUp;
            this.eastToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.eastToolStripMenuItem.Name = "eastToolStripMenuItem";
            this.eastToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.eastToolStripMenuItem.Click += new System.EventHandler(this.eastToolStripMenuItem_Click);
            // 
            // southEastToolStripMenuItem
            // 
            this.southEastToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.southEastToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.southEastToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUpRight;
            this.southEastToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.southEastToolStripMenuItem.Name = "southEastToolStripMenuItem";
            this.southEastToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.southEastToolStripMenuItem.Click += new System.EventHandler(this.southEastToolStripMenuItem_Click);
            // 
            // southToolStripMenuItem
            // 
            this.southToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.southToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.southToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUp;
            this.southToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.southToolStripMenuItem.Name = "southToolStripMenuItem";
            this.southToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.southToolStripMenuItem.Click += new System.EventHandler(this.southToolStripMenuItem_Click);
            // 
            // southWestToolStripMenuItem
            // 
            this.southWestToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.southWestToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.southWestToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUpRight;
            this.southWestToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.southWestToolStripMenuItem.Name = "southWestToolStripMenuItem";
            this.southWestToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.southWestToolStripMenuItem.Click += new System.EventHandler(this.southWestToolStripMenuItem_Click);
            // 
            // westToolStripMenuItem
            // 
            this.westToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.westToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.westToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUp;
            this.westToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.westToolStripMenuItem.Name = "westToolStripMenuItem";
            this.westToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.westToolStripMenuItem.Click += new System.EventHandler(this.westToolStripMenuItem_Click);
            // 
            // northWestToolStripMenuItem
            // 
            this.northWestToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.northWestToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.northWestToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ArrowUpRight;
            this.northWestToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.northWestToolStripMenuItem.Name = "northWestToolStripMenuItem";
            this.northWestToolStripMenuItem.Size = new System.Drawing.Size(76, 32);
            this.northWestToolStripMenuItem.Click += new System.EventHandler(this.northWestToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.brickCameraDeleteToolStripMenuItem_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.orientationToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.ShowCameraDigitalOutputstoolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 92);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
            // 
            // ShowCameraDigitalOutputstoolStripMenuItem
            // 
            this.ShowCameraDigitalOutputstoolStripMenuItem.Name = "ShowCameraDigitalOutputstoolStripMenuItem";
            this.ShowCameraDigitalOutputstoolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ShowCameraDigitalOutputstoolStripMenuItem.Text = "Outputs";
            this.ShowCameraDigitalOutputstoolStripMenuItem.Click += new System.EventHandler(this.ShowCameraDigitalOutputstoolStripMenuItem_Click);
            // 
            // MarkerCameraBrick
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Name = "MarkerCameraBrick";
            this.Controls.SetChildIndex(this.pictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
