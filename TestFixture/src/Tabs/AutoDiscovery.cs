/*
 * Scans a run of consecutive addresses, starting at the one typed in and counting up, for devices
 * of the chosen type that answer on the chosen port. The Start handler reads all inputs on the UI
 * thread, ends any earlier scan, and starts Discover on a background thread. Discover tests each
 * address through the Hal facade, which must be set first, and posts hits and status text back to
 * the UI thread with BeginInvoke. The volatile _stop flag is set by Stop or Shutdown and is the
 * worker's only signal to end early.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture.Tabs
{
    /// <summary>
    /// Looks for devices of one type on a range of addresses: each address that answers on the
    /// port is listed. The scan runs on a thread of its own until it ends, Stop is clicked, or
    /// Shutdown is called.
    /// </summary>
    public partial class AutoDiscovery : UserControl
    {
        private HalFacade _hal;
        private Thread _thread;
        /// <summary>
        /// Checked once per address, so a stop takes effect only after the connection test in
        /// progress returns.
        /// </summary>
        private volatile bool _stop;

        public delegate void StringHandler(string text);

        [Browsable(true)]
        public event StringHandler StatusMessage;

        public AutoDiscovery()
        {
            InitializeComponent();
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // A null value is ignored, and the previous facade and device type list stay in
                // place.
                if (value == null) return;
                _hal = value;
                comboBoxDeviceType.DataSource = _hal.SupportedDeviceTypes;
            }
        }

        private void FireStatusMessage(string message)
        {
            if (StatusMessage == null) return;
            // Discover calls this from its worker thread; BeginInvoke queues the call on the UI
            // thread and returns without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new StringHandler(FireStatusMessage), message);
                return;
            }
            StatusMessage(message);
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            IPAddress first;
            // Checked before Shutdown, so a bad address leaves a running scan going.
            if (!IPAddress.TryParse(textBoxFirstAddress.Text, out first))
            {
                FireStatusMessage("The first address is not an IP address.");
                return;
            }
            Shutdown();
            listViewDevices.Items.Clear();
            var type = (DeviceType)comboBoxDeviceType.SelectedItem;
            var count = (int)numericUpDownCount.Value;
            var port = (int)numericUpDownPort.Value;
            // Shutdown has just set the flag, so it is cleared before the new worker starts
            // reading it.
            _stop = false;
            _thread = new Thread(() => Discover(type, first, count, port));
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            _stop = true;
        }

        /// <summary>
        /// Stops a running scan and waits for its thread to end.
        /// </summary>
        public void Shutdown()
        {
            _stop = true;
            if (_thread != null)
            {
                _thread.Join();
                _thread = null;
            }
        }

        private void Discover(DeviceType type, IPAddress first, int count, int port)
        {
            var bytes = first.GetAddressBytes();
            var found = 0;
            for (int index = 0; index < count && !_stop; index++)
            {
                var device = new Device();
                device.Type = type;
                device.Address = new IPAddress(bytes).ToString();
                device.Port = port;
                FireStatusMessage(string.Format("Discovering {0}...", device.Address));
                if (_hal.TestConnectionSync(device))
                {
                    found++;
                    // The list view may only be changed on the UI thread.
                    BeginInvoke(new Action<Device>(AddDevice), device);
                }
                // Next address: the last byte counts up and carries into the ones before it.
                for (int b = bytes.Length - 1; b >= 0 && ++bytes[b] == 0; b--) { }
            }
            FireStatusMessage(string.Format("Discovery {0}: {1} devices found", _stop ? "stopped" : "done", found));
        }

        private void AddDevice(Device device)
        {
            var item = new ListViewItem(device.Address);
            item.SubItems.Add(device.Port.ToString());
            item.SubItems.Add(device.Type.ToString());
            listViewDevices.Items.Add(item);
        }
    }
}
