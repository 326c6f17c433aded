/*
 * Shows a video camera as a marker on a map. It keeps the camera's state and id, flashes a colored
 * highlight for a few seconds when an event is reported, and moves the alarm-output markers tied
 * to the same camera when it is recentered. Each detection method sets a color, turns the
 * highlight on and starts a shared timer; that timer's tick clears the highlight and stops the
 * timer. SetCenter works out how far the marker moved on screen and hands that offset to the
 * linked alarm outputs before it updates its own location.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using FenvoBex.TruNav.Common;
using System.Collections.Generic;
using System.Linq;

namespace FenvoBex.TruNav.Client
{
    public class MarkerCamera : Marker
    {
        public enum CameraState
        {
            Close,
            Open,
            Motion,
            Alarm,
            Offline
        }

        private CameraState _state;
        /// <summary>
        /// The setter calls UpdateImage on every assignment, even when the value is unchanged.
        /// UpdateImage does nothing in this class, so redrawing depends on a subclass overriding
        /// it.
        /// </summary>
        public CameraState State
        {
            get
            {
                return _state;
            }

            set
            {
                _state = value;
                UpdateImage();
            }
        }

        private int _cameraId = -1;
        /// <summary>
        /// The id is copied into Tag. Alarm-output markers are matched to this camera by comparing
        /// their CameraId with this value, and the default is -1.
        /// </summary>
        public int CameraId
        {
            get
            {
                return _cameraId;
            }
            set
            {
                _cameraId = value;
                Tag = value;
            }
        }

        #region Constructors

        public MarkerCamera() :
            base(Category.Video)
        {
            InitializeComponent();
        }

        #endregion

        #region User Interface

        protected virtual void UpdateImage()
        {
        }

        #endregion

        /// <summary>
        /// The highlight color identifies the event: yellow for motion, red for alarm, magenta for
        /// VCA, dark blue for video loss and orange for the access panel.
        /// </summary>
        public virtual void MotionDetected()
        {
            HighlightColor = Color.Yellow;
            Highlighted = true;
            timerNotifications.Start();
        }

        public virtual void AlarmDetected()
        {
            HighlightColor = Color.Red;
            Highlighted = true;
            timerNotifications.Start();
        }

        public virtual void VcaDetected()
        {
            HighlightColor = Color.Magenta;
            Highlighted = true;
            timerNotifications.Start();
        }

        public virtual void VideolossDetected()
        {
            HighlightColor = Color.DarkBlue;
            Highlighted = true;
            timerNotifications.Start();
        }

        public virtual void AccessPanelDetected()
        {
            HighlightColor = Color.Orange;
            Highlighted = true;
            timerNotifications.Start();
        }

        /// <summary>
        /// The timer is set to 5000 ms in InitializeComponent, so a highlight lasts about five
        /// seconds. The timer stops itself here, so it fires only once.
        /// </summary>
        private void timerNotifications_Tick(object sender, EventArgs e)
        {
            HighlightColor = Color.Transparent;
            Highlighted = false;
            timerNotifications.Stop();
        }

        /// <summary>
        /// The incoming center is in magnified coordinates and is stored divided by magnification,
        /// so a zero magnification gives infinite or NaN values. Example: the old normalized center
        /// is (10,10) at Magnification 2, and the new center is (30,40) at 3; the offset is (30−20,
        /// 40−20) = (10,20). The offset reads Magnification before _magnification is reassigned.
        /// </summary>
        public override void SetCenter(System.Drawing.PointF center, float magnification)
        {
            PointF previousNormalizedCenter = NormalizedCenter;
            NormalizedCenter = new System.Drawing.PointF(center.X / magnification, center.Y / magnification);

            float xMove = (NormalizedCenter.X * magnification) - (previousNormalizedCenter.X * Magnification);
            float yMove = (NormalizedCenter.Y * magnification) - (previousNormalizedCenter.Y * Magnification);
            UpdateCameraAlarmMarkersLocation(this, xMove, yMove);

            _magnification = magnification;
            UpdateLocation();
        }

        /// <summary>
        /// Linked alarm outputs move only while every one of them is still in its default position.
        /// A single moved output blocks all of them. The method also returns early when there is no
        /// marker, no map, or no matching output.
        /// </summary>
        private void UpdateCameraAlarmMarkersLocation(MarkerCamera marker, float x, float y)
        {
            if (marker == null || marker.Map == null || marker.Map.MarkerAlarmOutputs.Count == 0)
            {
                return;
            }

            List<MarkerAlarmOutput> alarmOutputMarkers = marker.Map.MarkerAlarmOutputs.FindAll(m => m.CameraId == marker.CameraId).ToList();
            if (alarmOutputMarkers == null || alarmOutputMarkers.Count == 0)
            {
                return;
            }

            var any = alarmOutputMarkers.FirstOrDefault(m => m.CameraId == marker.CameraId && m.IsMarkerInDefaultPosition == false);
            if (any != null)
            {
                // Do not move digital or video alarm outputs, if there's any previous alarm output whose 
                // default position is changed, to different location.
                return;
            }

            foreach (MarkerAlarmOutput markerAlarmOutput in alarmOutputMarkers)
            {
                markerAlarmOutput.FireMarkerMoved(marker, x, y);
            }
        }
        #region System Generated

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer timerNotifications;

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
            this.components = new System.ComponentModel.Container();
            this.timerNotifications = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            this.pictureBox.ErrorImage = global::FenvoBex.TruNav.Client.Properties.Resources.CameraBrickGray_E;
            this.pictureBox.Image = global::FenvoBex.TruNav.Client.Properties.Resources.CameraBrickGray_E;
            this.pictureBox.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.CameraBrickGray_E;
            this.pictureBox.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.timerNotifications.Interval = 5000;
            this.timerNotifications.Tick += new System.EventHandler(this.timerNotifications_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MarkerCamera";
            this.Size = new System.Drawing.Size(32, 32);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
