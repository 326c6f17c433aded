/*
 * Presents messages and status in a strip at the bottom of a window. The message, server and
 * joystick properties are write-only setters that change label text, images and tooltips, and a
 * one-second timer refreshes the CPU and memory text. Clicks on the CPU and user name labels are
 * passed on as events for the owner to handle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The main window's bottom bar: status and error messages, the logged-in user, server and
    /// joystick state, CPU load and the memory the program uses, refreshed every second.
    /// </summary>
    public partial class StatusBar : UserControl
    {
        public delegate void UniversalHandler();

        public event UniversalHandler CpuClick;
        public event UniversalHandler UserNameClick;

        private double _memoryUsedInTime;

        public StatusBar()
        {
            InitializeComponent();
            toolTip.SetToolTip(labelUserName, CoordinatorText.GetText(TextId.StatusBar_ToolTipLabelUsername));
            toolTip.SetToolTip(labelCpu, CoordinatorText.GetText(TextId.StatusBar_ToolTipPictureBoxCpu));
            // Sets the no-joystick image and tooltip at start; the server picture stays empty
            // until ServerOnline is first set.
            JoystickConnected = false;
        }

        public string Message
        {
            set
            {
                // Uses the control's own ForeColor, which undoes the red left by an earlier
                // ErrorMessage.
                labelMessage.ForeColor = ForeColor;
                labelMessage.Text = value;
            }
        }

        public string ErrorMessage
        {
            set
            {
                labelMessage.ForeColor = Color.Red;
                labelMessage.Text = value;
            }
        }

        public bool ServerOnline
        {
            set
            {
                pictureBoxServer.Image = value ? Resources.DeviceOnline_GreenBox : Resources.DeviceOffline_RedBox;
                toolTip.SetToolTip(pictureBoxServer, CoordinatorText.GetText(value ? TextId.StatusBar_ToolTipServerOnline : TextId.StatusBar_ToolTipServerOffline));
            }
        }

        public bool JoystickConnected
        {
            set
            {
                pictureBoxJoystick.Image = value ? Resources.Joystick_Yes : Resources.Joystick_No;
                // With a joystick the tooltip is cleared to an empty string.
                toolTip.SetToolTip(pictureBoxJoystick, value ? string.Empty : CoordinatorText.GetText(TextId.StatusBar_ToolTipNoJoystick));
            }
        }

        /// <summary>
        /// Private memory of this process in MB at the last refresh.
        /// </summary>
        public double MemoryUsedInTime
        {
            // Stays 0 until the first timer tick, one second after the timer starts.
            get { return _memoryUsedInTime; }
        }

        public float CurrentMemoryUtilizationInMb
        {
            get { return (float)_memoryUsedInTime; }
        }

        public void ShowUserName()
        {
            labelUserName.Text = Builder.CoordinatorDataStore.UserName;
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            using (var process = Process.GetCurrentProcess())
            {
                // Bytes to megabytes: 157286400 bytes / 1024 / 1024 = 150.0. The Process object is
                // disposed on each tick.
                _memoryUsedInTime = process.PrivateMemorySize64 / 1024.0 / 1024.0;
            }
            // The memory is rounded to a whole number, so 150.4 MB shows as 150 MB.
            labelCpu.Text = string.Format("CPU {0}%  {1:0} MB", Builder.CpuMonitor.CpuLoad, _memoryUsedInTime);
        }

        private void labelCpu_Click(object sender, EventArgs e)
        {
            // Nothing happens when no handler is attached.
            if (CpuClick != null)
            {
                CpuClick();
            }
        }

        private void labelUserName_Click(object sender, EventArgs e)
        {
            if (UserNameClick != null)
            {
                UserNameClick();
            }
        }
    }
}
