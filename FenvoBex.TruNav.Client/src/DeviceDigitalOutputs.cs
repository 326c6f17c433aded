/*
 * A dialog, built in code, that turns the chosen digital outputs of one device into map markers.
 * AddDeviceDigitalOutputs must run before the dialog is shown. It lists the device's outputs whose
 * CameraSlot is -1 and that have no marker on the given map yet, all checked. When OK is clicked,
 * AddMarkers builds a marker for each output still checked and hands the batch to the map
 * configure coordinator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Chooses which of a device's own digital outputs are placed on the map as markers; outputs
    /// already on the map are left out.
    /// </summary>
    public class DeviceDigitalOutputs : Form
    {
        private readonly CheckedListBox checkedListBoxOutputs;
        /// <summary>
        /// Set by AddDeviceDigitalOutputs and read by AddMarkers, so AddMarkers depends on that
        /// call having happened first.
        /// </summary>
        private Device _device;

        public DeviceDigitalOutputs()
        {
            Width = 340;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            checkedListBoxOutputs = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "Title" };
            FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttonOk.Click += (s, e) => AddMarkers();
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Controls.Add(buttonOk);
            Controls.Add(checkedListBoxOutputs);
            Controls.Add(panelButtons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        public void AddDeviceDigitalOutputs(Device device, MapControl map)
        {
            _device = device;
            Text = device.Title;
            checkedListBoxOutputs.Items.Clear();
            foreach (DigitalOutput output in device.DigitalOutputs.Where(o => o.CameraSlot == -1))
            {
                // A marker already matches when both the device id and the output number agree, so
                // outputs of other devices with the same number still show.
                bool onMap = map.MarkerDeviceDigitalOutputs.Any(m => m.DeviceId == device.Id && m.DigitalOutputNumber == output.Number);
                if (!onMap)
                    checkedListBoxOutputs.Items.Add(output, true);
            }
        }

        private void AddMarkers()
        {
            List<MarkerDeviceDigitalOutput> markers = new List<MarkerDeviceDigitalOutput>();
            foreach (DigitalOutput output in checkedListBoxOutputs.CheckedItems)
            {
                MarkerDeviceDigitalOutput marker = new MarkerDeviceDigitalOutput();
                marker.DeviceId = _device.Id;
                marker.DigitalOutputNumber = output.Number;
                // An untitled output 3 on a device titled "Gate" becomes "Gate 3"; a titled output
                // keeps its own title.
                marker.Text = string.IsNullOrEmpty(output.Title) ? string.Format("{0} {1}", _device.Title, output.Number) : output.Title;
                markers.Add(marker);
            }
            // If nothing is checked, the map configure coordinator is not called at all.
            if (markers.Count > 0)
                Builder.CoordinatorFormMapConfigure.MapAddDeviceDigitalOutputs(markers);
        }
    }
}
