/*
 * Collects the configuration traffic in a list view and shows the XML of the selected row below
 * it. Both public add methods only format the row text from a device or a camera, then hand it to
 * AddMessage, which keeps the XML in the row's Tag for the selection handler to read back.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Lists the configuration traffic between the hal and the devices: one row per event, and the
    /// XML of the selected row. Closing only hides the viewer.
    /// </summary>
    public partial class FormXmlViewer : Form
    {
        public FormXmlViewer()
        {
            InitializeComponent();
        }

        public void AddMessageDevice(string message, Device device, string xml)
        {
            AddMessage(string.Format("{0} - {1} ({2})", message, device.Title, device.Address), xml);
        }

        public void AddMessageCamera(string message, Camera camera, string xml)
        {
            // A camera without a Device gives an empty title, e.g. "Retrieved - , camera Cam1".
            AddMessage(string.Format("{0} - {1}, camera {2}", message, camera.Device == null ? "" : camera.Device.Title, camera.Title), xml);
        }

        private void AddMessage(string text, string xml)
        {
            // Callers may be on another thread; BeginInvoke reposts the call to the UI thread and
            // returns at once, so the row appears later.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, string>(AddMessage), text, xml);
                return;
            }
            // Gives times such as "14:03:07.125".
            var item = new ListViewItem(DateTime.Now.ToString("HH:mm:ss.fff"));
            item.SubItems.Add(text);
            item.Tag = xml;
            listViewMessages.Items.Add(item);
        }

        private void listViewMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A Tag that is not a string gives null, which the text box shows as empty text.
            textBoxXml.Text = listViewMessages.SelectedItems.Count == 0 ? string.Empty : listViewMessages.SelectedItems[0].Tag as string;
        }

        private void FormXmlViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as application exit, let the form really close.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Hide();
        }
    }
}
