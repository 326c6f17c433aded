/*
 * Fills a details list with one row for each public property of DeviceDiagnostics, skipping Device
 * and indexers. Each row gives the property name and its value as text. Collections are joined
 * with commas. Non-enum values from the FenvoBex.Hal namespace are expanded, one level deep, into
 * Name=value pairs of their own properties. Setting Device only sets the window caption.
 */
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows the health diagnostics of one device, one reading a line.
    /// </summary>
    public partial class FormDeviceDiagnostics : Form
    {
        public FormDeviceDiagnostics()
        {
            InitializeComponent();
        }

        public Device Device
        {
            set { Text = value.Title; }
        }

        public DeviceDiagnostics Diagnostics
        {
            set
            {
                listViewDiagnostics.Items.Clear();
                foreach (System.Reflection.PropertyInfo property in typeof(DeviceDiagnostics).GetProperties())
                {
                    if (property.Name == "Device" || property.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    object reading = property.GetValue(value, null);
                    // A string is itself enumerable, so it is excluded here; otherwise it would be
                    // split into its characters. A list of readings A and B becomes "A, B".
                    string text = reading is System.Collections.IEnumerable && !(reading is string)
                        ? string.Join(", ", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>((System.Collections.IEnumerable)reading), Describe))
                        : Describe(reading);
                    listViewDiagnostics.Items.Add(new ListViewItem(new[] { property.Name, text }));
                }
            }
        }

        private static string Describe(object reading)
        {
            if (reading == null)
            {
                return string.Empty;
            }
            if (reading.GetType().Namespace == "FenvoBex.Hal" && !reading.GetType().IsEnum)
            {
                return string.Join(" ", System.Linq.Enumerable.Select(reading.GetType().GetProperties(), p => p.Name + "=" + p.GetValue(reading, null)));
            }
            return reading.ToString();
        }
    }
}
