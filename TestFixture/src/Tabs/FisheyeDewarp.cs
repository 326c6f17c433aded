using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture.Tabs
{
    /// <summary>
    /// Opens a dewarped view of the selected fisheye video, with the chosen mount and display
    /// type. The mount type is also read when a fisheye camera is opened from the navigator.
    /// </summary>
    public partial class FisheyeDewarp : UserControl
    {
        private HalFacade _hal;

        public delegate void VideoHandler(Video video);

        /// <summary>
        /// Asks the main form to show the new view in a tile.
        /// </summary>
        [Browsable(true)]
        public event VideoHandler VideoOpen;

        public FisheyeDewarp()
        {
            InitializeComponent();
            comboBoxMountType.DataSource = Enum.GetValues(typeof(DewarpMountType));
            comboBoxDisplayType.DataSource = Enum.GetValues(typeof(DewarpDisplayType));
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                if (value == null) return;
                _hal = value;
            }
        }

        public Video Video { get; set; }

        public DewarpMountType MountType
        {
            get { return comboBoxMountType.SelectedItem == null ? default(DewarpMountType) : (DewarpMountType)comboBoxMountType.SelectedItem; }
        }

        private void buttonOpenView_Click(object sender, EventArgs e)
        {
            if (Video == null)
            {
                labelStatus.Text = "Select a fisheye video first.";
                return;
            }
            var view = new VideoView(Video.Camera);
            view.MountType = MountType;
            view.DisplayType = (DewarpDisplayType)comboBoxDisplayType.SelectedItem;
            view.IsDewarpStream = true;
            view.Parent = Video;
            labelStatus.Text = string.Format("{0} view of camera {1}", view.DisplayType, Video.Camera.Title);
            if (VideoOpen != null) VideoOpen(view);
        }
    }
}
