using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The collector panel: snapshots, clips and local recordings waiting to be exported, with
    /// Select all, Delete all, Export and the total export size. Its header collapses it.
    /// </summary>
    public class CollectorPanel : UserControl
    {
        public Panel panelBottom;
        public Button buttonSelectAll;
        public Button buttonDeleteAll;
        public Button buttonExport;
        public Button buttonBrowse;
        public Label labelTotalSize;
        public Label labelTotalSizeValue;
        public ErrorProvider errorProvider;
        public Timer timerDiskFreeSpaceMonitoring;
        private FlowLayoutPanel panelItems;
        private Label labelHeader;

        public CollectorPanel()
        {
            CollectorItems = new List<CollectorItem>();
            labelHeader = new Label { Dock = DockStyle.Top, Height = 22, Text = "Collector", TextAlign = ContentAlignment.MiddleLeft, BackColor = Color.FromArgb(45, 45, 48), ForeColor = Color.White };
            labelHeader.Click += (s, e) => { Builder.CoordinatorMain.ToggleCollector(); IsCollapsed = !IsCollapsed; };
            panelItems = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 54 };
            buttonSelectAll = new Button { Text = "Select all", Location = new Point(4, 4), AutoSize = true };
            buttonDeleteAll = new Button { Text = "Delete all", Location = new Point(90, 4), AutoSize = true };
            buttonExport = new Button { Text = "Export", Location = new Point(176, 4), AutoSize = true };
            buttonBrowse = new Button { Text = "Folder...", Location = new Point(262, 4), AutoSize = true };
            labelTotalSize = new Label { Text = "Total size:", Location = new Point(4, 32), AutoSize = true };
            labelTotalSizeValue = new Label { Location = new Point(80, 32), AutoSize = true };
            panelBottom.Controls.AddRange(new Control[] { buttonSelectAll, buttonDeleteAll, buttonExport, buttonBrowse, labelTotalSize, labelTotalSizeValue });
            errorProvider = new ErrorProvider();
            timerDiskFreeSpaceMonitoring = new Timer { Interval = 5000 };
            Controls.Add(panelItems);
            Controls.Add(panelBottom);
            Controls.Add(labelHeader);
            IsCollapsed = true;
        }

        public List<CollectorItem> CollectorItems { get; private set; }

        public List<CollectorItem> CollectorItemsSelected
        {
            get { return CollectorItems.FindAll(item => item.IsSelected); }
        }

        public string ExportFolder { get; set; }

        private bool _isCollapsed;

        /// <summary>
        /// The collector starts collapsed, as the main form lays it out. Collapsed, the items and
        /// buttons are hidden, else the buttons docked at the bottom would cover the header.
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            private set
            {
                _isCollapsed = value;
                panelItems.Visible = panelBottom.Visible = !value;
            }
        }

        /// <summary>
        /// The main form's height less this amount is what the notifier above may take, so only
        /// the header stays visible: the header plus the form's height outside the right-hand
        /// column that holds notifier and collector, the splitter between them and the border of
        /// the collector's host.
        /// </summary>
        public int CollapsedHeight
        {
            get
            {
                Form form = FindForm();
                Control column = Parent == null ? null : Parent.Parent;
                return labelHeader.Height + (form != null && column != null ? form.Height - column.Height + column.Controls.OfType<Splitter>().Sum(s => s.Height) + Parent.Height - Height : 0);
            }
        }

        public void AddCollectorItem(CollectorItem item)
        {
            CollectorItems.Add(item);
            panelItems.Controls.Add(item);
            panelItems.Controls.SetChildIndex(item, 0);
        }

        public void RemoveCollectorItem(CollectorItem item)
        {
            CollectorItems.Remove(item);
            panelItems.Controls.Remove(item);
            item.Dispose();
        }
    }
}
