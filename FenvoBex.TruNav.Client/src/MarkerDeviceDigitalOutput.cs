/*
 * Map marker for a device digital output. It stores a device id and an output number, and shows
 * one of three images chosen by its trigger state. Its position, ids and text are saved to and
 * restored from an XML fragment. Setting TriggerState changes the picture at once, and FromXml
 * resets the state to None after loading. The context menu offers Delete while editing; in view
 * mode it offers On when the state is Off and Off when it is On, and both raise the base
 * double-click notification.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class MarkerDeviceDigitalOutput : Marker
    {
        /// <summary>
        /// Only three distinct values exist. The extra names are aliases of Off (1) or On (2), so
        /// Triggered, Set and On are equal. The numeric value is also the image index used by
        /// UpdateImage.
        /// </summary>
        public enum AlarmTriggerState
        {
            None = 0,
            Off = 1,
            On = 2,
            Initial = Off,
            Normal = Off,
            Set = On,
            Triggered = On,
            NotTriggered = Off
        }

        private AlarmTriggerState _state;
        public AlarmTriggerState TriggerState
        {
            get { return _state; }
            // Every assignment replaces pictureBox.Image, even if the value has not changed.
            set { _state = value;  UpdateImage(); }
        }

        private int _deviceId = -1;
        public int DeviceId
        {
            get { return _deviceId; }
            // Tag is shared with DigitalOutputNumber, and whichever setter ran last decides it.
            // After FromXml, Tag holds the output number.
            set { _deviceId = value; Tag = value; }
        }

        private int _triggerOutputNumber = -1;
        public int DigitalOutputNumber
        {
            get { return _triggerOutputNumber; }
            set { _triggerOutputNumber = value; Tag = value;}
        }

        /// <summary>
        /// The slot of the device output, which the marker keeps as its output number.
        /// </summary>
        public int DeviceSlot
        {
            // Reads the same backing field as DigitalOutputNumber; no separate slot value is kept.
            get { return _triggerOutputNumber; }
        }
        private bool _isEdit = true;
        public override bool IsReadOnly
        {
            set
            {
                // Stores the inverse: read-only true sets _isEdit to false, which puts the context
                // menu in view mode.
                _isEdit = (value) ? false: true;
            }
        }

        public MarkerDeviceDigitalOutput()
            : base(Category.AlarmOutput)
        {
            InitializeComponent();
            // Taken after InitializeComponent, so it records the designer size of 32 by 32.
            NormalizedSize = Size;

            deleteToolStripMenuItem.Text = CoordinatorText.GetText(TextId.CommonDeletePopupMenu);
            alarmOutputOffToolStripMenuItem.Text = CoordinatorText.GetText(TextId.NavigatorMarkerOutputOff);
            alarmOutputOnToolStripMenuItem.Text = CoordinatorText.GetText(TextId.NavigatorMarkerOutputOn);
        }

        private void UpdateImage()
        {
            // Casts the state straight to an image index: None gives 0, Off gives 1 and On gives
            // 2. Any other value has no image in the list.
            pictureBox.Image = imageList.Images[(int)TriggerState];
        }

        #region Save and restore

        public override string ToXml()
        {
            var buffer = new StringBuilder();
            buffer.Append("<MarkerDeviceDigitalOutput>");
            // Only the coordinates use the invariant culture, so the decimal point stays a dot
            // whatever the machine's locale.
            buffer.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            buffer.AppendFormat("<DeviceId>{0}</DeviceId>", DeviceId);
            buffer.AppendFormat("<DigitalOutputNumber>{0}</DigitalOutputNumber>", DigitalOutputNumber);
            buffer.AppendFormat("<Text>{0}</Text>", System.Security.SecurityElement.Escape(Text));
            buffer.Append("</MarkerDeviceDigitalOutput>");
            return buffer.ToString();
        }

        public override void FromXml(XmlNode markerNode)
        {
            if (markerNode == null) return;
            if (markerNode.FirstChild == null) return;

            // Children are read by position, not by name, so they must come in the order ToXml
            // writes them: Center, DeviceId, DigitalOutputNumber, Text. A missing sibling or a
            // non-integer id throws.
            var innerNode = markerNode.FirstChild;
            var pointXCord = ParseFloat(innerNode.Attributes["x"].Value);
            var pointYCord = ParseFloat(innerNode.Attributes["y"].Value);
            NormalizedCenter = new PointF(pointXCord, pointYCord);
            innerNode = innerNode.NextSibling;
            DeviceId = int.Parse(innerNode.InnerText);
            innerNode = innerNode.NextSibling;
            DigitalOutputNumber = int.Parse(innerNode.InnerText);
            innerNode = innerNode.NextSibling;
            Text = innerNode.InnerText;
            // The saved XML holds no trigger state, so a restored marker starts at None until
            // TriggerState is set.
            TriggerState = AlarmTriggerState.None;
        }
        #endregion

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireMarkerDeleteRequested();
        }

        private void onToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // On and Off raise the same notification with null args, so a handler can tell them
            // apart only by reading TriggerState.
            FireMarkerDoubleClicked(this, null);
        }

        private void offToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireMarkerDoubleClicked(this, null);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {            
            if (_isEdit)
            {
                deleteToolStripMenuItem.Visible = true;
                alarmOutputOnToolStripMenuItem.Visible = false;
                alarmOutputOffToolStripMenuItem.Visible = false;
            }
            else //view mode
            {
                // A None state in view mode hides all three items, leaving an empty menu.
                if (TriggerState == MarkerDeviceDigitalOutput.AlarmTriggerState.None)
                {
                    alarmOutputOnToolStripMenuItem.Visible = false;
                    alarmOutputOffToolStripMenuItem.Visible = false;
                    deleteToolStripMenuItem.Visible = false;
                }
                else if (_state == MarkerDeviceDigitalOutput.AlarmTriggerState.Off)
                {
                    deleteToolStripMenuItem.Visible = false;
                    alarmOutputOnToolStripMenuItem.Visible = true;
                    alarmOutputOffToolStripMenuItem.Visible = false;
                }
                else if (_state == MarkerDeviceDigitalOutput.AlarmTriggerState.On)
                {
                    deleteToolStripMenuItem.Visible = false;
                    alarmOutputOnToolStripMenuItem.Visible = false;
                    alarmOutputOffToolStripMenuItem.Visible = true;
                }
            }
        }
    }
}
