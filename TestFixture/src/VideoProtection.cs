/*
 * A panel that sends protect or unprotect requests for the checked cameras and lists the outcomes.
 * The host sets Hal and Device. Setting Device refills the checked list with CameraItem wrappers.
 * Protect gathers the checked cameras and passes them to the facade with the two picker times,
 * then reports through StatusMessage. Outcomes arrive only through the public
 * Hal_VideoProtectCompleted and Hal_VideoProtectAborted methods, which add rows to the results
 * list. Hal has to be set before any button is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Protects the recordings of the checked cameras of the selected device over a time range
    /// from being overwritten, or lifts that protection, and lists how each request ended.
    /// </summary>
    public partial class VideoProtection : UserControl
    {
        /// <summary>
        /// Once set, this stays set, because the Hal setter ignores null.
        /// </summary>
        private HalFacade _hal;
        private Device _device;

        public delegate void StringHandler(string text);

        [Browsable(true)]
        public event StringHandler StatusMessage;

        public VideoProtection()
        {
            InitializeComponent();
            // The default range is the hour that ends when the control is constructed.
            dateTimePickerFrom.Value = DateTime.Now.AddHours(-1);
            dateTimePickerTo.Value = DateTime.Now;
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // Assigning null is ignored, so Protect and Abort keep the last facade.
                if (value == null) return;
                _hal = value;
            }
        }

        public Video Video { get; set; }

        /// <summary>
        /// The device's cameras fill the list to check.
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                // Assigning the same device again returns here, so the list is not refilled and
                // the user's check marks are kept.
                if (value == _device) return;
                _device = value;
                // The list is cleared before the null check, so assigning null leaves it empty.
                checkedListBoxCameras.Items.Clear();
                if (_device == null) return;
                foreach (var camera in _device.Cameras)
                {
                    // The wrapper shows the camera title through ToString and keeps the Camera
                    // object for Protect.
                    checkedListBoxCameras.Items.Add(new CameraItem(camera));
                }
            }
        }

        private void FireStatusMessage(string message)
        {
            // With no subscriber, the message is dropped.
            if (StatusMessage != null) StatusMessage(message);
        }

        private void Protect(bool isProtected)
        {
            var cameras = new List<Camera>();
            // The cast relies on the list holding CameraItem objects, which is what the Device
            // setter adds.
            foreach (CameraItem item in checkedListBoxCameras.CheckedItems)
            {
                cameras.Add(item.Camera);
            }
            // With nothing checked, the user gets a hint and no request is sent.
            if (cameras.Count == 0)
            {
                FireStatusMessage("Check the cameras first.");
                return;
            }
            try
            {
                // Success here means only that the request was accepted; the result row is added
                // later by the Hal_ handlers.
                _hal.VideoProtect(cameras, dateTimePickerFrom.Value, dateTimePickerTo.Value, isProtected);
                FireStatusMessage(isProtected ? "Protecting video..." : "Unprotecting video...");
            }
            catch (Exception ex)
            {
                // Any failure of the request is shown as status text instead of escaping the click
                // handler.
                FireStatusMessage(ex.Message);
            }
        }

        private void buttonProtect_Click(object sender, EventArgs e)
        {
            Protect(true);
        }

        private void buttonUnprotect_Click(object sender, EventArgs e)
        {
            Protect(false);
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
            if (_device == null) return;
            // Abort applies to the whole device, whatever cameras are checked.
            _hal.VideoProtectAbort(_device);
        }

        /// <summary>
        /// The isProtected flag picks the label for the row; for example, false gives
        /// "Unprotected".
        /// </summary>
        public void Hal_VideoProtectCompleted(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected)
        {
            AddResult(isProtected ? "Protected" : "Unprotected", cameras, startTime, endTime);
        }

        public void Hal_VideoProtectAborted(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected)
        {
            AddResult(isProtected ? "Protect aborted" : "Unprotect aborted", cameras, startTime, endTime);
        }

        /// <summary>
        /// Camera titles are joined with ", ", so cameras titled Door and Yard give "Door, Yard",
        /// and an empty list gives an empty column. Times use a sortable 24-hour format. Each row
        /// is inserted at index 0, so the newest outcome is at the top.
        /// </summary>
        private void AddResult(string result, List<Camera> cameras, DateTime startTime, DateTime endTime)
        {
            var titles = new List<string>();
            foreach (var camera in cameras)
            {
                titles.Add(camera.Title);
            }
            var item = new ListViewItem(result);
            item.SubItems.Add(string.Join(", ", titles));
            item.SubItems.Add(startTime.ToString("yyyy-MM-dd HH:mm:ss"));
            item.SubItems.Add(endTime.ToString("yyyy-MM-dd HH:mm:ss"));
            listViewResults.Items.Insert(0, item);
        }

        private class CameraItem
        {
            public CameraItem(Camera camera)
            {
                Camera = camera;
            }

            public Camera Camera { get; private set; }

            /// <summary>
            /// This is the text that the checked list box displays for the item.
            /// </summary>
            public override string ToString()
            {
                return Camera.Title;
            }
        }
    }
}
