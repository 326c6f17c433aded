/*
 * A vertical splitter with a clickable arrow image that collapses the splitter to position 0 and
 * restores it. Setting IsCollapsed to true saves SplitPosition and drops MinSize to 0. Setting it
 * to false restores MinSize 210 and the saved position. Both directions refresh the arrow. The
 * arrow is chosen from the Dock side and the collapsed state. It is re-centred vertically on every
 * resize, and the splitter's width equals the auto-sized image width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Client.Properties;

namespace FenvoBex.TruNav.Client
{
    public class CustomSplitterVertical : Splitter
    {
        private PictureBox _collapseButton;
        /// <summary>
        /// Written only when collapsing, so until the first collapse it holds 0.
        /// </summary>
        private int _positionBeforeCollapsing;
        private bool _isCollapsed;
        private IContainer components;

        public int PositionBeforeCollapsing
        {
            get { return _positionBeforeCollapsing; }
            set { _positionBeforeCollapsing = value; }
        }

        public bool IsCollapsed
        {
            get
            {
                return _isCollapsed;
            }
            set
            {
                _isCollapsed = value;

                if (IsCollapsed)
                {
                    // The position is saved before MinSize and SplitPosition are changed; saving
                    // it afterwards would store 0.
                    PositionBeforeCollapsing = SplitPosition;
                    // MinSize drops to 0 before SplitPosition is set, so the new position is not
                    // below the minimum.
                    MinSize = 0;
                    SplitPosition = 0;
                }
                else
                {
                    // Expanding always resets MinSize to 210, whatever it was before collapsing.
                    MinSize = 210;
                    SplitPosition = PositionBeforeCollapsing;
                }

                _collapseButton.Image = GetImage();
            }
        }

        public CustomSplitterVertical()
        {
            InitializeComponent();

            _collapseButton = new PictureBox();
            _collapseButton.Click += new EventHandler(CollapseButton_Click);
            _collapseButton.Image = GetImage();
            _collapseButton.SizeMode = PictureBoxSizeMode.AutoSize;
            _collapseButton.Cursor = Cursors.Hand;
            Controls.Add(_collapseButton);
            // With AutoSize the PictureBox takes the image's size, so the splitter is exactly as
            // wide as the arrow.
            Width = _collapseButton.Width;
        }

        private Image GetImage()
        {
            // When docked Left, an expanded splitter shows the left arrow and a collapsed one
            // shows the right arrow. Docking on any other side reverses the pair.
            if (Dock == DockStyle.Left)
            {
                if (!IsCollapsed)
                    return Resources.Splitter_ArrowLeft;
                else
                    return Resources.Splitter_ArrowRight;
            }
            else
            {
                if (!IsCollapsed)
                    return Resources.Splitter_ArrowRight;
                else
                    return Resources.Splitter_ArrowLeft;
            }
        }

        private void CollapseButton_Click(object sender, EventArgs e)
        {
            IsCollapsed = !IsCollapsed;
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);

            // These overrides can run while the button is still null, before the constructor has
            // created it.
            if (_collapseButton == null)
                return;

            // This picks the arrow for the expanded state and ignores IsCollapsed.
            if (Dock == DockStyle.Left)
                _collapseButton.Image = Resources.Splitter_ArrowLeft;
            else
                _collapseButton.Image = Resources.Splitter_ArrowRight;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (_collapseButton == null)
                return;

            // This centres the button vertically. For example, a height of 200 and a 20-pixel
            // image give a Top of 90.
            _collapseButton.Top = (Height - _collapseButton.Height) / 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
