using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The notifier panel: lists the newest device notifications as they arrive, plays the user's
    /// notification sound, and opens the Event Center.
    /// </summary>
    public class Notifier : UserControl
    {
        private const int MaxItems = 200;

        public event UniversalHandler ShowEventCenter;

        private ListView listViewNotifications;
        private LinkLabel linkLabelEventCenter;
        private bool _isPaused;

        public Notifier()
        {
            linkLabelEventCenter = new LinkLabel { Dock = DockStyle.Top, Height = 20, Text = "Event Center" };
            linkLabelEventCenter.LinkClicked += (s, e) => { if (ShowEventCenter != null) ShowEventCenter(); };
            listViewNotifications = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            listViewNotifications.Columns.Add("Time", 130);
            listViewNotifications.Columns.Add("Device", 110);
            listViewNotifications.Columns.Add("Event", 160);
            listViewNotifications.DoubleClick += (s, e) => { if (ShowEventCenter != null) ShowEventCenter(); };
            Controls.Add(listViewNotifications);
            Controls.Add(linkLabelEventCenter);
        }

        /// <summary>
        /// A notification from the server (standalone) or the data store's activity polling.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedNotification(Notification notification)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Notification>(CoordinatorDataStore_LastActivityChangedNotification), notification);
                return;
            }
            NotificationAdd(notification.Timestamp, notification.DeviceAddress, notification.Type.ToString());
        }

        /// <summary>
        /// Puts a notification at the top of the list and plays the sound unless paused.
        /// </summary>
        public void NotificationAdd(DateTime time, string source, string text)
        {
            ListViewItem item = new ListViewItem(new[] { time.ToString("g"), source, text });
            listViewNotifications.Items.Insert(0, item);
            while (listViewNotifications.Items.Count > MaxItems)
                listViewNotifications.Items.RemoveAt(MaxItems);
            if (!_isPaused)
                NotifierSound.PlayNotificationSound(Builder.CoordinatorSettings.User.NotificationSoundType);
            _isPaused = false;
        }

        /// <summary>
        /// Silences the next notification that arrives while notifications are being acknowledged.
        /// </summary>
        public void Pause()
        {
            _isPaused = true;
        }

        /// <summary>
        /// Ends a pause once the acknowledging is done, so the next notification sounds again.
        /// </summary>
        public void Resume()
        {
            _isPaused = false;
        }

        /// <summary>
        /// The list's menu follows the main window when it moves or resizes.
        /// </summary>
        public void UpdateContextMenuLocation()
        {
            if (listViewNotifications.ContextMenuStrip != null && listViewNotifications.ContextMenuStrip.Visible)
                listViewNotifications.ContextMenuStrip.Close();
        }
    }
}
