using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows an access-control panel or door with the current state of its doors.
    /// </summary>
    public class FormRecentActivity : Form
    {
        public FormRecentActivity(AccessControlDevice device)
        {
            Text = CoordinatorText.GetText(TextId.AccessControl_RecentActivities);
            Width = 420;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            ListView listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listView.Columns.Add("Title", 220);
            listView.Columns.Add("State", 160);
            if (device != null)
            {
                Add(listView, device);
                foreach (AccessControlDevice child in device.Children)
                    Add(listView, child);
            }
            Controls.Add(listView);
        }

        private static void Add(ListView listView, AccessControlDevice device)
        {
            AccessControlDoor door = device as AccessControlDoor;
            AccessControlPanel panel = device as AccessControlPanel;
            string state = door != null ? door.State.ToString() : panel != null ? (panel.IsOnline ? "Online" : "Offline") : string.Empty;
            listView.Items.Add(new ListViewItem(new[] { device.Title, state }));
        }
    }
}
