/*
 * Represents one viewer as a flat, auto-sized button. It reports a left click, or the Detach and
 * Close items of its own context menu, through events that carry the button itself. The owner
 * decides what each event does; with no handler attached an event is ignored.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The tab header of one viewer in the tabbed viewer.
    /// </summary>
    public class TabButton : Button
    {
        public delegate void TabButtonHandler(TabButton tabButton);

        public event TabButtonHandler TabClicked;
        public event TabButtonHandler TabDetatched;
        public event TabButtonHandler TabDelete;

        private bool _showAlarm;

        public TabButton(Viewer viewer)
        {
            Viewer = viewer;
            AutoSize = true;
            FlatStyle = FlatStyle.Flat;
            Margin = new Padding(1, 0, 1, 0);
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Detach", null, (s, e) => FireTabDetatched());
            ContextMenuStrip.Items.Add("Close", null, (s, e) => FireTabDelete());
        }

        protected override void OnClick(System.EventArgs e)
        {
            // Ordinary Click handlers run before TabClicked is raised.
            base.OnClick(e);
            FireTabClicked();
        }

        /// <summary>
        /// Public, so callers can raise TabClicked without an actual click.
        /// </summary>
        public void FireTabClicked()
        {
            if (TabClicked != null) TabClicked(this);
        }

        public void FireTabDetatched()
        {
            if (TabDetatched != null) TabDetatched(this);
        }

        public void FireTabDelete()
        {
            if (TabDelete != null) TabDelete(this);
        }

        public Viewer Viewer { get; private set; }

        /// <summary>
        /// An event-monitor tab is shown in red while it has an unseen alarm.
        /// </summary>
        public bool ShowAlarm
        {
            get { return _showAlarm; }
            set
            {
                _showAlarm = value;
                // Clearing the alarm restores the system text colour, not any colour set earlier.
                ForeColor = value ? Color.Red : SystemColors.ControlText;
            }
        }
    }
}
