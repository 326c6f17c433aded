/*
 * Reads the events of one door or panel from the access-control coordinator while the form is
 * being constructed. It lists them in a three-column details view. A door is queried through its
 * own panel and a panel directly; any other device yields an empty list. A read failure is logged
 * and leaves the list empty, so the form still opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists the recent events of an access-control panel or of one of its doors, as the panel
    /// reports them.
    /// </summary>
    public class FormRecentActivity : Form
    {
        public FormRecentActivity(AccessControlDevice device)
        {
            Text = CoordinatorText.GetText(TextId.AccessControl_RecentActivities);
            Width = 520;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            // Columns hold the local time in the short "g" pattern, the event's own text and the
            // reporting device's name.
            ListView listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listView.Columns.Add("Time", 140);
            listView.Columns.Add("Event", 240);
            listView.Columns.Add("Device", 120);
            // Both casts give null for a device of neither kind, and the door is tested first.
            AccessControlDoor door = device as AccessControlDoor;
            AccessControlPanel panel = device as AccessControlPanel;
            List<AccessControlEvent> events = new List<AccessControlEvent>();
            try
            {
                if (door != null)
                    events = Builder.CoordinatorAccessControl.GetEventsForDoor(door.Panel, door);
                else if (panel != null)
                    events = Builder.CoordinatorAccessControl.GetEventsForPanel(panel);
            }
            catch (Exception ex)
            {
                // The exception goes only to the log; the user just sees an empty list.
                CoordinatorLogging.LogError("Couldn't read the events of " + device.Title, ex);
            }
            // Newest first.
            for (int i = events.Count - 1; i >= 0; i--)
                listView.Items.Add(new ListViewItem(new[] { events[i].DateTime.ToLocalTime().ToString("g"), events[i].ToString(), events[i].DeviceName }));
            Controls.Add(listView);
        }
    }
}
