/*
 * Fills a details list with one row per property of the Capabilities object of the device it is
 * given, read by reflection. The property can only be set and the control keeps no device.
 * Clearing comes first, so a null device or null capabilities leaves the list empty.
 */
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists what a device supports, one capability a line, on the device properties form.
    /// </summary>
    public partial class DeviceCapabilities : UserControl
    {
        public DeviceCapabilities()
        {
            InitializeComponent();
        }

        public Device Device
        {
            set
            {
                listViewCapabilities.Items.Clear();
                if (value == null || value.Capabilities == null)
                {
                    return;
                }
                foreach (System.Reflection.PropertyInfo property in value.Capabilities.GetType().GetProperties())
                {
                    // Indexers are skipped because GetValue with no index arguments cannot read
                    // them.
                    if (property.GetIndexParameters().Length == 0)
                    {
                        // string.Format shows a null property value as an empty cell.
                        listViewCapabilities.Items.Add(new ListViewItem(new[] { property.Name, string.Format("{0}", property.GetValue(value.Capabilities, null)) }));
                    }
                }
            }
        }
    }
}
