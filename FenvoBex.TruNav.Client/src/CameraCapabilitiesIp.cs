/*
 * Shows a read-only, grouped Yes/No table of what an IP camera supports. Assigning the write-only
 * Camera property clears the list and, for a non-null camera, rebuilds it from that camera's
 * Capabilities. The rebuild adds three groups in a fixed order (format, resolution, operations),
 * and each row is a capability name with a localized Yes or No. Column headers are localized in
 * the constructor after the designer layout is built.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Camera component displaying IP camera capabilities
    /// </summary>
    public class CameraCapabilitiesIp : UserControl
    {
        private IContainer components;
        private ListView listView;
        private ColumnHeader columnHeaderCapability;
        private ColumnHeader columnHeaderSupported;

        /// <summary>
        /// Write-only, so there is no getter to read back which camera is shown; every assignment
        /// triggers a rebuild.
        /// </summary>
        public Camera Camera
        {
            set { Populate(value); }
        }

        public CameraCapabilitiesIp()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the localized text replaces the designer's English
            // header text.
            columnHeaderCapability.Text = CoordinatorText.GetText(TextId.Capability);
            columnHeaderSupported.Text = CoordinatorText.GetText(TextId.Supported);
        }

        /// <summary>
        /// Populate list view with camera capability information
        /// </summary>
        private void Populate(Camera camera)
        {
            // Clearing happens before the null check, so assigning null leaves an empty list
            // rather than the previous camera's rows.
            listView.Items.Clear();

            if (camera == null) return;

            // Suspends repainting while rows are added; EndUpdate must follow, or the control
            // stays frozen.
            listView.BeginUpdate();

            DoPopulate(camera);

            listView.EndUpdate();
        }

        /// <summary>
        /// Rows appear in the order the AddProperty calls run, each under the group created just
        /// before it.
        /// </summary>
        private void DoPopulate(Camera camera)
        {
            ListViewGroup group = AddGroup(CoordinatorText.GetText(TextId.Format));
            AddProperty(group, "MPEG4", camera.Capabilities.VideoFormatMpeg4Part2);
            AddProperty(group, "H264", camera.Capabilities.VideoFormatH264);
            AddProperty(group, CoordinatorText.GetText(TextId.MJPEG), camera.Capabilities.VideoFormatMotionJpeg);
            // Yes if either the live or the playback stream count exceeds one; for example, 1 live
            // and 2 playback streams gives Yes.
            AddProperty(group, CoordinatorText.GetText(TextId.MultipleStreams), camera.Capabilities.LiveStreams > 1 || camera.Capabilities.PlaybackStreams > 1);
            AddProperty(group, CoordinatorText.GetText(TextId.HighResolution), camera.Capabilities.VideoResolutionMegaPixel);
            // When both bandwidth arrays are null the row is left out entirely rather than shown
            // as No.
            if (camera.Capabilities.LiveBandwidthsKbps != null ||
                camera.Capabilities.PlaybackBandwidthsKbps != null)
            {
                // Yes only when a non-null array holds more than one rate; for example, live rates
                // of length 1 and playback null gives No.
                AddProperty(group, CoordinatorText.GetText(TextId.MultipleBitrates),
                    (camera.Capabilities.LiveBandwidthsKbps != null && camera.Capabilities.LiveBandwidthsKbps.Length > 1) ||
                    (camera.Capabilities.PlaybackBandwidthsKbps != null && camera.Capabilities.PlaybackBandwidthsKbps.Length > 1));
            }

            group = AddGroup(CoordinatorText.GetText(TextId.Resolution));
            AddProperty(group, "NTSC", camera.Capabilities.VideoResolutionNtsc);
            AddProperty(group, "PAL", camera.Capabilities.VideoResolutionPal);

            group = AddGroup(CoordinatorText.GetText(TextId.Operations));
            AddProperty(group, CoordinatorText.GetText(TextId.Quality), camera.Capabilities.SupportsQuality);
            // Authentication is derived from the password length limit: a limit of 0 shows No, any
            // positive limit shows Yes.
            AddProperty(group, CoordinatorText.GetText(TextId.Authentication), camera.Capabilities.MaxPasswordLength > 0);
            AddProperty(group, CoordinatorText.GetText(TextId.MotionDetection), camera.Capabilities.SupportsMotionDetectionEvent);
            AddProperty(group, "PTZ", camera.Capabilities.SupportsPtz);
            AddProperty(group, CoordinatorText.GetText(TextId.Rotation), camera.Capabilities.SupportsRotation);
            AddProperty(group, CoordinatorText.GetText(TextId.Configuration), camera.Capabilities.SupportsConfiguration);
        }

        /// <summary>
        /// Registers the group with the list view before returning it, so items created with it
        /// land under that heading.
        /// </summary>
        private ListViewGroup AddGroup(string name)
        {
            ListViewGroup group = new ListViewGroup(name);
            listView.Groups.Add(group);
            return group;
        }

        /// <summary>
        /// The name fills the first column, and the localized Yes or No fills the second as a
        /// sub-item.
        /// </summary>
        private void AddProperty(ListViewGroup group, string name, bool value)
        {
            ListViewItem item = new ListViewItem(name, group);

            string valueString = value ? CoordinatorText.GetText(TextId.Yes) : CoordinatorText.GetText(TextId.No);
            item.SubItems.Add(valueString);

            listView.Items.Add(item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listView = new ListView();
            this.columnHeaderCapability = new ColumnHeader();
            this.columnHeaderSupported = new ColumnHeader();
            this.SuspendLayout();
            //
            // listView
            //
            this.listView.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderCapability,
                this.columnHeaderSupported});
            this.listView.Dock = DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.Location = new Point(0, 0);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(347, 286);
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            //
            // columnHeaderCapability
            //
            this.columnHeaderCapability.Text = "Capability";
            this.columnHeaderCapability.Width = 153;
            //
            // columnHeaderSupported
            //
            this.columnHeaderSupported.Text = "Supported";
            this.columnHeaderSupported.Width = 94;
            //
            // CameraCapabilitiesIp
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.listView);
            this.Name = "CameraCapabilitiesIp";
            this.Size = new Size(347, 286);
            this.ResumeLayout(false);
        }
    }
}
