/*
 * Shows a website as a tile: a dark caption bar with the title and a close button on top, and the
 * page address in a link label filling the rest. Clicks and double-clicks on the address, and
 * clicks on the close button, are raised as events that carry this control. Selection sets the
 * control's own background, which the padding shows as a two-pixel frame around the children.
 */
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A tile content showing a website (or an access-control panel's page). Mono has no browser
    /// engine, so the page address is shown.
    /// </summary>
    public class WebsiteControl : UserControl
    {
        public delegate void WebsiteHandler(WebsiteControl website);

        private Website _website;
        private Label labelCaption;
        private LinkLabel linkLabelUrl;
        private bool _isSelected;

        public event WebsiteHandler Clicked;
        public event WebsiteHandler DoubleClicked;
        public event WebsiteHandler Closed;

        public WebsiteControl()
        {
            labelCaption = new Label { Dock = DockStyle.Top, Height = 20, BackColor = Color.FromArgb(45, 45, 48), ForeColor = Color.White };
            linkLabelUrl = new LinkLabel { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Button buttonClose = new Button { Text = "x", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
            buttonClose.Click += (s, e) => { if (Closed != null) Closed(this); };
            labelCaption.Controls.Add(buttonClose);
            // The Fill label goes in before the Top caption, so layout docks the caption first and
            // the address gets only the space left below it.
            Controls.Add(linkLabelUrl);
            Controls.Add(labelCaption);
            linkLabelUrl.Click += (s, e) => { if (Clicked != null) Clicked(this); };
            linkLabelUrl.DoubleClick += (s, e) => { if (DoubleClicked != null) DoubleClicked(this); };
            Padding = new Padding(2);
        }

        public Website Website
        {
            get { return _website; }
            set
            {
                _website = value;
                labelCaption.Text = value == null ? "" : value.Title;
                linkLabelUrl.Text = value == null ? "" : value.Url;
            }
        }

        public AccessControlPanel AccessPanel { get; set; }

        public Color BorderColorSelected { get; set; }

        public Color BorderColorUnselected { get; set; }

        public VideoPlayer.CaptionBarMode CaptionBarDisplayMode
        {
            // Both Hide and Hidden hide the caption bar; any other mode shows it.
            set { labelCaption.Visible = value != VideoPlayer.CaptionBarMode.Hide && value != VideoPlayer.CaptionBarMode.Hidden; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                BackColor = value ? BorderColorSelected : BorderColorUnselected;
            }
        }

        public void GotoBlankPage()
        {
            // Only the shown text changes, so the Website property still returns the earlier site.
            linkLabelUrl.Text = "about:blank";
        }
    }
}
