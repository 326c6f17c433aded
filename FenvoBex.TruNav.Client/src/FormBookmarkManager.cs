/*
 * Refills the bookmark list each time the window becomes visible. A user close only hides the
 * form, so the same instance is reused and refreshed on every show.
 */
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows the bookmarks of the selected camera of the active viewer; bookmarks are edited on
    /// the timeline.
    /// </summary>
    public class FormBookmarkManager : Form
    {
        private ListView listViewBookmarks;

        public FormBookmarkManager()
        {
            Text = "Bookmarks";
            Width = 480;
            Height = 320;
            listViewBookmarks = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listViewBookmarks.Columns.Add("Time", 150);
            listViewBookmarks.Columns.Add("Title", 280);
            Controls.Add(listViewBookmarks);
            VisibleChanged += (s, e) => { if (Visible) Populate(); };
            // Only a user close is turned into Hide; any other close reason lets the form really
            // close.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        private void Populate()
        {
            // Clearing first keeps repeated shows from stacking duplicate rows.
            listViewBookmarks.Items.Clear();
            // Bookmarks are fetched over the whole DateTime range for each selected player's
            // camera. "g" prints the short date and short time.
            foreach (var player in Builder.CoordinatorViewer.VideoPlayersSelected)
                foreach (var bookmark in Builder.CoordinatorBookmarks.BookmarksGet(player.Video.Camera, System.DateTime.MinValue, System.DateTime.MaxValue))
                    listViewBookmarks.Items.Add(new ListViewItem(new[] { bookmark.Timestamp.ToString("g"), bookmark.Title }));
        }
    }
}
