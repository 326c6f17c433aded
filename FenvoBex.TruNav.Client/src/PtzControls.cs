/*
 * A pan-tilt-zoom direction pad. Pressing the mouse on one of the eight arrow picture boxes raises
 * that direction's event, and releasing it on any arrow raises PtzStop, so a listener gets a start
 * and a stop for each press. The arrows, their images and their mouse wiring are built by
 * InitializeComponent, which the constructor runs. The Enabled and SupportsCombinedPtz setters
 * push their value down to the child arrows.
 */
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    public partial class PtzControls : UserControl
    {
        /// <summary>
        /// Starts false without the setter running, so the diagonal arrows keep their
        /// designer-loaded Image until SupportsCombinedPtz is first assigned.
        /// </summary>
        private bool _supportsCombinedPtz;

        public PtzControls()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Declared with new, so it hides the base property. The eight arrows are updated only when
        /// the property is set through a PtzControls-typed reference; setting Enabled through a
        /// Control reference runs only the base setter.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                pictureBoxN.Enabled = value;
                pictureBoxNE.Enabled = value;
                pictureBoxE.Enabled = value;
                pictureBoxSE.Enabled = value;
                pictureBoxS.Enabled = value;
                pictureBoxSW.Enabled = value;
                pictureBoxW.Enabled = value;
                pictureBoxNW.Enabled = value;
            }
        }

        /// <summary>
        /// The setter changes only the four diagonal arrows, swapping each between its InitialImage
        /// and ImageHidden. For example, false sets pictureBoxNE.Image to Ptz_ButtonNE_Hidden and
        /// true sets it to Ptz_ButtonNE. The N, E, S and W arrows are left unchanged.
        /// </summary>
        public bool SupportsCombinedPtz
        {

            get
            {
                return _supportsCombinedPtz;
            }
            set
            {
                _supportsCombinedPtz = value;
                pictureBoxNE.Image = value ? pictureBoxNE.InitialImage : pictureBoxNE.ImageHidden;
                pictureBoxSE.Image = value ? pictureBoxSE.InitialImage : pictureBoxSE.ImageHidden;
                pictureBoxSW.Image = value ? pictureBoxSW.InitialImage : pictureBoxSW.ImageHidden;
                pictureBoxNW.Image = value ? pictureBoxNW.InitialImage : pictureBoxNW.ImageHidden;
            }
        }

        #region Events - Mouse up/down/click

        #region Controls below sender

        private void pictureBoxN_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzN();
        }

        private void pictureBoxNE_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzNE();
        }

        private void pictureBoxE_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzE();
        }

        private void pictureBoxSE_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzSE();
        }

        private void pictureBoxS_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzS();
        }

        private void pictureBoxSW_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzSW();
        }

        private void pictureBoxW_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzW();
        }

        private void pictureBoxNW_MouseDown(object sender, MouseEventArgs e)
        {
            FirePtzNW();
        }

        /// <summary>
        /// All eight arrows share this MouseUp handler, so a release raises PtzStop whichever
        /// direction the press started.
        /// </summary>
        private void pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            FirePtzStop();
        }

        #endregion

        #region Handlers

        /// <summary>
        /// One parameterless delegate serves all nine events. It carries no direction, so a
        /// listener tells directions apart by which event it subscribed to.
        /// </summary>
        public delegate void UniversalHandler();

        public event UniversalHandler PtzN;

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed. Every Fire method
        /// below follows the same pattern.
        /// </summary>
        private void FirePtzN()
        {
            if (null != PtzN)
            {
                PtzN();
            }
        }

        public event UniversalHandler PtzNE;

        private void FirePtzNE()
        {
            if (null != PtzNE)
            {
                PtzNE();
            }
        }

        public event UniversalHandler PtzE;

        private void FirePtzE()
        {
            if (null != PtzE)
            {
                PtzE();
            }
        }

        public event UniversalHandler PtzSE;

        private void FirePtzSE()
        {
            if (null != PtzSE)
            {
                PtzSE();
            }
        }

        public event UniversalHandler PtzS;

        private void FirePtzS()
        {
            if (null != PtzS)
            {
                PtzS();
            }
        }

        public event UniversalHandler PtzSW;

        private void FirePtzSW()
        {
            if (null != PtzSW)
            {
                PtzSW();
            }
        }

        public event UniversalHandler PtzW;

        private void FirePtzW()
        {
            if (null != PtzW)
            {
                PtzW();
            }
        }

        public event UniversalHandler PtzNW;

        private void FirePtzNW()
        {
            if (null != PtzNW)
            {
                PtzNW();
            }
        }

        /// <summary>
        /// Raised on mouse release. It is the only event that ends a movement started by any of the
        /// eight direction events.
        /// </summary>
        public event UniversalHandler PtzStop;

        private void FirePtzStop()
        {
            if (null != PtzStop)
            {
                PtzStop();
            }
        }

        #endregion

        #endregion
    }
}
