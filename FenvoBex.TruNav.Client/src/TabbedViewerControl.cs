/*
 * Keeps a list of viewers, each with a TabButton in a row at the top, and hosts at most one docked
 * viewer at a time in the panel below. AddTabPage wires a tab's events to ActivateTab, DetachTab
 * and CloseTab. These keep _viewers, the two panels and _activeViewer in step and raise
 * TabDeactivated before TabActivated when the active viewer changes. Detached viewers stay in
 * _viewers with their tab until RemoveDetachedViewer is called for them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The viewer area of the main window: a row of tab buttons, one viewer per tab, and a "+"
    /// button that asks for a new tab.
    /// </summary>
    public class TabbedViewerControl : UserControl
    {
        public delegate void UniversalHandler();
        public delegate bool TabHandler(Viewer viewer);
        public delegate void ViewerHandler(Viewer viewer);

        public event UniversalHandler TabAddNew;
        /// <summary>
        /// Returns whether the owner allows the viewer's tab to be closed.
        /// </summary>
        public event TabHandler TabDelete;
        public event ViewerHandler TabActivated;
        public event ViewerHandler TabDeactivated;

        public Timer timerVideoTime;
        private FlowLayoutPanel panelTabs;
        private Panel panelViewer;
        private Button buttonAddTab;
        private readonly List<Viewer> _viewers = new List<Viewer>();
        private Viewer _activeViewer;

        public TabbedViewerControl()
        {
            timerVideoTime = new Timer { Interval = 500 };
            panelTabs = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26, WrapContents = false };
            panelViewer = new Panel { Dock = DockStyle.Fill };
            buttonAddTab = new Button { Text = "+", Width = 26, Height = 24, FlatStyle = FlatStyle.Flat };
            buttonAddTab.Click += (s, e) => { if (TabAddNew != null) TabAddNew(); };
            panelTabs.Controls.Add(buttonAddTab);
            Controls.Add(panelViewer);
            // panelTabs is added after the fill panel, so it is docked first and the viewer panel
            // takes the space below the tab row.
            Controls.Add(panelTabs);
        }

        public bool IsMaximized { get; set; }

        public List<Viewer> Viewers
        {
            get { return _viewers; }
        }

        public Viewer ActiveViewer
        {
            get { return _activeViewer; }
        }

        public List<VideoPlayer> VideoPlayers
        {
            get
            {
                // A new list is built on each read and includes detached viewers.
                List<VideoPlayer> players = new List<VideoPlayer>();
                foreach (Viewer viewer in _viewers)
                    players.AddRange(viewer.VideoPlayers);
                return players;
            }
        }

        public List<MapControl> Maps
        {
            get
            {
                List<MapControl> maps = new List<MapControl>();
                foreach (Viewer viewer in _viewers)
                    maps.AddRange(viewer.Maps);
                return maps;
            }
        }

        public List<WebsiteControl> Websites
        {
            get
            {
                List<WebsiteControl> websites = new List<WebsiteControl>();
                foreach (Viewer viewer in _viewers)
                    websites.AddRange(viewer.Websites);
                return websites;
            }
        }

        public void AddTabPage(Viewer viewer)
        {
            TabButton tabButton = new TabButton(viewer);
            viewer.Tag = tabButton;
            viewer.TabButton = tabButton;
            viewer.Dock = DockStyle.Fill;
            tabButton.TabClicked += ActivateTab;
            tabButton.TabDetatched += DetachTab;
            tabButton.TabDelete += b => CloseTab(b.Viewer);
            _viewers.Add(viewer);
            panelTabs.Controls.Add(tabButton);
            // Keeps the + button last in the row after the new tab is appended.
            panelTabs.Controls.SetChildIndex(buttonAddTab, panelTabs.Controls.Count - 1);
            // The first viewer added, or the first one after ClearTabs, becomes active at once.
            if (_activeViewer == null)
                ActivateTab(tabButton);
        }

        public void ActivateTab(TabButton tabButton)
        {
            // Clicking the tab of the viewer that is already active does nothing and raises no
            // events.
            if (tabButton == null || tabButton.Viewer == _activeViewer)
                return;
            Viewer previous = _activeViewer;
            if (previous != null)
            {
                // Only the active docked viewer sits in panelViewer; removing a detached viewer
                // that is not there has no effect.
                panelViewer.Controls.Remove(previous);
                previous.TabButton.BackColor = SystemColors.Control;
                if (TabDeactivated != null) TabDeactivated(previous);
            }
            _activeViewer = tabButton.Viewer;
            tabButton.BackColor = SystemColors.Highlight;
            // A detached viewer lives in its own window, so only its tab is highlighted.
            if (!_activeViewer.IsDetached)
                panelViewer.Controls.Add(_activeViewer);
            if (TabActivated != null) TabActivated(_activeViewer);
        }

        /// <summary>
        /// Closes a tab when its owner agrees (TabDelete); the last tab always stays.
        /// </summary>
        public void CloseTab(Viewer viewer)
        {
            // The count includes detached viewers, so the last remaining tab is kept even when it
            // is detached.
            if (_viewers.Count <= 1)
                return;
            // With no TabDelete handler the tab closes without asking.
            if (TabDelete != null && !TabDelete(viewer))
                return;
            RemoveViewer(viewer);
        }

        /// <summary>
        /// Moves a viewer into its own window; its tab stays until the window closes. The last
        /// docked viewer is not detached.
        /// </summary>
        public void DetachTab(TabButton tabButton)
        {
            Viewer viewer = tabButton.Viewer;
            // Requiring more than one docked viewer guarantees another docked viewer exists, so
            // the Find below never returns null.
            if (viewer.IsDetached || _viewers.FindAll(v => !v.IsDetached).Count <= 1)
                return;
            if (viewer == _activeViewer)
                ActivateTab(_viewers.Find(v => v != viewer && !v.IsDetached).TabButton);
            panelViewer.Controls.Remove(viewer);
            FormDetachedTab form = new FormDetachedTab();
            form.Text = tabButton.Text;
            form.Size = new Size(800, 600);
            form.Viewer = viewer;
            // The window is owned by the form that holds this control.
            form.Show(FindForm());
        }

        public void RemoveDetachedViewer(Viewer viewer)
        {
            RemoveViewer(viewer);
        }

        private void RemoveViewer(Viewer viewer)
        {
            _viewers.Remove(viewer);
            panelTabs.Controls.Remove(viewer.TabButton);
            panelViewer.Controls.Remove(viewer);
            if (viewer == _activeViewer)
            {
                // Clearing _activeViewer first makes ActivateTab see no previous viewer, so
                // TabDeactivated is not raised for the removed one; the first remaining viewer
                // becomes active.
                _activeViewer = null;
                if (_viewers.Count > 0)
                    ActivateTab(_viewers[0].TabButton);
            }
        }

        public void ClearTabs()
        {
            // Works on a copy of the list; no events are raised and the + button stays in the row.
            foreach (Viewer viewer in _viewers.ToArray())
            {
                panelTabs.Controls.Remove(viewer.TabButton);
                panelViewer.Controls.Remove(viewer);
            }
            _viewers.Clear();
            _activeViewer = null;
        }
    }
}
