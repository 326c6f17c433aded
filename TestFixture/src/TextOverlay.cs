/*
 * Sends the chosen POS mode for the current Video through the Hal facade, and lists, newest first,
 * the POS text the facade reports for that video. Video is set from outside and starts as null.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Sets how the device overlays its POS text on the selected video, and lists the text the
    /// video receives.
    /// </summary>
    public partial class TextOverlay : UserControl
    {
        private HalFacade _hal;

        public TextOverlay()
        {
            InitializeComponent();
            comboBoxPosMode.DataSource = Enum.GetValues(typeof(PosMode));
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                if (value == null) return;
                _hal = value;
                // The subscription is made here, so no text is listed until a facade is set.
                _hal.PosTextChanged += Hal_PosTextChanged;
            }
        }

        public Video Video { get; set; }

        private void buttonSet_Click(object sender, EventArgs e)
        {
            if (Video == null)
            {
                labelStatus.Text = "Select a video first.";
                return;
            }
            try
            {
                _hal.PosModeSet(Video, (PosMode)comboBoxPosMode.SelectedItem);
                labelStatus.Text = string.Format("POS mode of camera {0} set to {1}", Video.Camera.Title, comboBoxPosMode.SelectedItem);
            }
            catch (Exception ex)
            {
                // A failing call only shows its message, and the combo keeps the chosen mode.
                labelStatus.Text = ex.Message;
            }
        }

        private void Hal_PosTextChanged(Video video, string text)
        {
            if (video != Video) return;
            // Stamped with the local time at which the event is handled.
            listBoxText.Items.Insert(0, string.Format("{0:HH:mm:ss} {1}", DateTime.Now, text));
        }
    }
}
