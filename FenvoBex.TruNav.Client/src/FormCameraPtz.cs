using System.ComponentModel;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A form for use with HAL based PTZ cameras
    /// </summary>
    /// <remarks>
    /// This form handles only PTZ cameras that are
    /// derived from <see cref="Camera"/> class.
    /// </remarks>
    public class FormCameraPtz : Form
    {
        private Video _video;
        private IContainer components;

        public CameraPtzControls cameraPtzControls;

        /// <summary>
        /// Gets / sets the video stream and camera used by the user control.
        /// </summary>
        public Video Video
        {
            get { return _video; }
            set
            {
                _video = value;
                // The controls must receive the new video before Populate rebuilds the caption, so
                // both always describe the same camera.
                cameraPtzControls.Video = _video;
                Populate();
            }
        }

        /// <summary>
        /// Constructs a new form.
        /// </summary>
        public FormCameraPtz()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it sets the colour of cameraPtzControls,
            // which does not exist before then.
            ApplyTheme();
        }

        /// <summary>
        /// Applies the official TVN theme by setting some
        /// control color.
        /// </summary>
        private void ApplyTheme()
        {
            // With no theme loaded, the designer colours and the resource icon stay in place.
            if (!Builder.CoordinatorTheme.HasTheme)
                return;

            BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;
            cameraPtzControls.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;
            this.Icon = Builder.CoordinatorTheme.Theme.AppIcon;
        }

        private void Populate()
        {
            // A form with no video, or a video with no camera, shows the bare "PTZ" caption.
            if ((_video == null) || (_video.Camera == null))
            {
                Text = @"PTZ";
                return;
            }

            // For example, device "NVR1" and camera "Lobby" give "PTZ  NVR1-Lobby", with two
            // spaces after PTZ.
            Text = string.Format(@"PTZ  {0}-{1}", _video.Camera.Device.Title, _video.Camera.Title);
        }

        /// <summary>
        /// Event handler for when the camera-driven test sequence
        /// has completed.
        /// </summary>
        public void CameraPtzControls_TestSequenceCompleted()
        {
            // Turns the controls back on after the test sequence ends.
            cameraPtzControls.EnableUi(true);
        }

        /// <summary>
        /// Event handler for when the camera-driven test sequence
        /// has started.
        /// </summary>
        public void CameraPtzControls_TestSequenceStarted()
        {
            // Turns the controls off while the camera runs its own test sequence.
            cameraPtzControls.EnableUi(false);
        }

        /// <summary>
        /// Event handler that intercepts the form's closing event
        /// to keep the form alive. This allows us to control when the
        /// form actually disposes itself.
        /// </summary>
        private void FormCameraPtz_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as application exit or Windows shutdown, are let through
            // so the form really closes and gets disposed.
            if (e.CloseReason != CloseReason.UserClosing)
                return;

            // Cancelling and hiding keeps the instance and its Video, so the same dialog can be
            // shown again.
            e.Cancel = true;
            Hide();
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCameraPtz));
            this.cameraPtzControls = new FenvoBex.TruNav.Client.CameraPtzControls();
            this.SuspendLayout();
            // 
            // cameraPtzControls
            // 
            this.cameraPtzControls.BackColor = FenvoBex.TruNav.Client.Builder.TruNavDarkGray;
            this.cameraPtzControls.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.cameraPtzControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cameraPtzControls.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cameraPtzControls.Location = new System.Drawing.Point(0, 0);
            this.cameraPtzControls.Name = "cameraPtzControls";
            this.cameraPtzControls.Padding = new System.Windows.Forms.Padding(3);
            this.cameraPtzControls.Size = new System.Drawing.Size(282, 240);
            this.cameraPtzControls.Speed = 1;
            this.cameraPtzControls.SpeedMaximum = 1;
            this.cameraPtzControls.SpeedMinimum = 1;
            this.cameraPtzControls.TabIndex = 0;
            this.cameraPtzControls.Video = null;
            // 
            // FormCameraPtz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(282, 240);
            this.Controls.Add(this.cameraPtzControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCameraPtz";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PTZ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCameraPtz_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
