/*
 * Presents an incoming request for a leased device to its current holder and records the answer.
 * Once LeaseTransferRequest is set, loading the form localizes the text and calls
 * UpdateUserMessagesAndControls. That method either allows a forced request at once, or enables
 * the Allow/Deny controls and starts a one-shot timer that re-arms itself each second as a
 * countdown. Each answer path ends in UpdateLeaseTransfer: Allow, Deny, countdown expiry, closing
 * the form with the buttons still enabled, or the lease vanishing from the data store. It writes
 * the response to the data store when the lease still exists, logs it in the read-only log box and
 * disables the controls.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shown to the user who holds the lease on a device when another user requests access to it.
    /// The user can type a message and allow or deny the request before the response time runs out;
    /// a forced request is allowed automatically. The response is logged and written to the data store.
    /// </summary>
    public partial class FormLeaseRequestee : Form
    {
        #region Constants

        /// <summary>
        /// Number of countdown ticks the holder has to answer; with the one-second interval the
        /// label shows 30 down to 0, and the request times out on the tick that shows 0.
        /// </summary>
        private const int LEASE_TRANSFER_TIMEOUT = 30;
        /// <summary>
        /// Timer interval in milliseconds, giving one countdown tick per second.
        /// </summary>
        private const double LEASE_TRANSFER_TIMER_INTERVAL = 1000;

        #endregion

        #region Fields

        private System.Timers.Timer _leaseTransferIntervalTimer;
        /// <summary>
        /// Set true only while UpdateLeaseTransfer closes the cameras and disconnects the device
        /// for an allowed request; every path through that method leaves it false.
        /// </summary>
        private bool _accessAllowed;
        private LeaseTransferRequest _leaseTransferRequest;
        /// <summary>
        /// Remaining ticks; reset to 30 for each non-forced request and decremented after every
        /// tick, and the timer is not re-armed once it drops below zero.
        /// </summary>
        private int _leaseTransferTimeout = LEASE_TRANSFER_TIMEOUT;

        #endregion

        #region Initialization

        /// <summary>
        /// Creates instace.
        /// </summary>
        public FormLeaseRequestee()
        {
            InitializeComponent();
            _leaseTransferIntervalTimer = new System.Timers.Timer(LEASE_TRANSFER_TIMER_INTERVAL);
            _leaseTransferIntervalTimer.Elapsed += new System.Timers.ElapsedEventHandler(LeaseTransferIntervalTimer_Elapsed);
            // One-shot timer: the Elapsed handler re-arms it in its finally block, so a new tick
            // starts only after the previous one has finished.
            _leaseTransferIntervalTimer.AutoReset = false;
            // Raises Elapsed through this form, so the handler runs on the UI thread and may touch
            // controls directly.
            _leaseTransferIntervalTimer.SynchronizingObject = this;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A forced request is answered Allow immediately and no countdown is started; otherwise
        /// the controls are enabled, the countdown reset to its full value and the timer started.
        /// </summary>
        public void UpdateUserMessagesAndControls()
        {
            if (_leaseTransferRequest.ForceTransfer)
            { 
                // automatically start a force lease transfer
                AddMessageLog(string.Format(CoordinatorText.GetText(TextId.LeaseTransferForcedToMessage), _leaseTransferRequest.UserName),
                    _leaseTransferRequest.MessageRequest);
                UpdateLeaseTransfer(LeaseTransferAcceptResult.Allow);
            }
            else
            {
                // user needs to respond
                EnableControls();
                AddMessageLog(string.Format(CoordinatorText.GetText(TextId.LeaseTransferReceivedFromMessage), _leaseTransferRequest.UserName),
                    _leaseTransferRequest.MessageRequest);
                _leaseTransferTimeout = LEASE_TRANSFER_TIMEOUT;
                _leaseTransferIntervalTimer.Start();
            }
        }
        #endregion

        #region Private Methods

        private void SetMessageLogScrollToBottom()
        {
            textBoxMessage.Focus();
            textBoxMessageLog.SelectionStart = textBoxMessageLog.Text.Length; //Set the current caret position at the end
            textBoxMessageLog.ScrollToCaret(); //Now scroll it automatically
        }

        /// <summary>
        /// Set user interface text.
        /// </summary>
        private void LocalizeControls()
        {
            this.Text = CoordinatorText.GetText(TextId.RequestToRevokeLease);
            // Reads the requester's user name and the device title from the request, so the
            // request must be assigned before the form loads.
            labelInstructions.Text = string.Format(CoordinatorText.GetText(TextId.RequestInstructions), _leaseTransferRequest.UserName, _leaseTransferRequest.LeaseDevice.Device.Title);
            labelTimeToRespond.Text = CoordinatorText.GetText(TextId.TimeToRespond);
            labelSeconds.Text = CoordinatorText.GetText(TextId.Seconds);
            buttonAllow.Text = CoordinatorText.GetText(TextId.Allow);
            buttonDeny.Text = CoordinatorText.GetText(TextId.Deny);
        }

        /// <summary>
        /// Called when form is loaded.
        /// </summary>
        private void FormLeaseRequestee_Load(object sender, EventArgs e)
        {
            LocalizeControls();
            UpdateUserMessagesAndControls();
        }

        /// <summary>
        /// Called when form is closeding.
        /// </summary>
        private void FormLeaseRequestee_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The buttons stay enabled only while no answer has been given, because
            // UpdateLeaseTransfer always ends by disabling them; closing unanswered therefore
            // records Deny, and closing after an answer records nothing more.
            if (buttonAllow.Enabled)
            {
                _leaseTransferIntervalTimer.Stop();
                UpdateLeaseTransfer(LeaseTransferAcceptResult.Deny);
            }
        }

        private void LeaseTransferIntervalTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // When the lease record has vanished the request is ended as Allow, and setting
                // the count to 0 lets the finally block take it to -1 so the timer is not
                // restarted.
                if (!IsLeaseDeviceValid())
                { // the lease device may be closed or removed, no longer operational, end the lease transfer
                    UpdateLeaseTransfer(LeaseTransferAcceptResult.Allow);
                    _leaseTransferTimeout = 0;
                    return;
                }
                labelTimeout.Text = _leaseTransferTimeout.ToString();
                // Trace: counts 30 down to 1 only show the seconds left; on the tick showing 0 the
                // request is recorded as Timeout, then the finally block drops the count to -1 and
                // the countdown ends.
                if (_leaseTransferTimeout == 0)
                {
                    UpdateLeaseTransfer(LeaseTransferAcceptResult.Timeout);
                    Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.LeaseTimedOut));
                }
                else
                {
                    Builder.FormMain.ShowStatusMessageError(string.Format(CoordinatorText.GetText(TextId.LeaseTimeOutSeconds), _leaseTransferTimeout));
                }
            }
            catch (Exception ex)
            {
                // An error is only shown in the status bar; the finally block still decrements and
                // re-arms, so the countdown goes on.
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
            finally
            {
                _leaseTransferTimeout--;
                if (_leaseTransferTimeout >= 0)
                {
                    _leaseTransferIntervalTimer.Start();
                }
            }
        }

        private void buttonAllow_Click(object sender, EventArgs e)
        {
            // Stops the countdown so no further tick is raised for this request before the answer
            // is recorded.
            _leaseTransferIntervalTimer.Stop();
            UpdateLeaseTransfer(LeaseTransferAcceptResult.Allow);
        }

        private void buttonDeny_Click(object sender, EventArgs e)
        {
            _leaseTransferIntervalTimer.Stop();
            UpdateLeaseTransfer(LeaseTransferAcceptResult.Deny);
        }

        private void textBoxMessage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows Enter so the multiline message box never gets a line break typed into it.
            if (e.KeyChar == (char)Keys.Enter)
                e.Handled = true;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Closing runs FormLeaseRequestee_FormClosing, which records Deny if the request is
            // still unanswered.
            this.Close();
        }

        /// <summary>
        /// Enable input controls, waiting on user input.
        /// </summary>
        private void EnableControls()
        {
            textBoxMessage.Text = string.Empty;
            textBoxMessage.Enabled = true;
            buttonAllow.Enabled = true;
            buttonDeny.Enabled = true;
            labelTimeToRespond.Visible = true;
            // Shows the full count before the first tick overwrites it.
            labelTimeout.Text = LEASE_TRANSFER_TIMEOUT.ToString();
            labelTimeout.Visible = true;
            labelSeconds.Visible = true;
        }

        /// <summary>
        /// Disable input controls.
        /// </summary>
        private void DisableControls()
        {
            textBoxMessage.Text = string.Empty;
            textBoxMessage.Enabled = false;
            buttonAllow.Enabled = false;
            buttonDeny.Enabled = false;
            // Hiding the countdown labels frees the spot where labelCloseToContinue appears after
            // an allowed request.
            labelTimeToRespond.Visible = false;
            labelTimeout.Visible = false;
            labelSeconds.Visible = false;
        }

        /// <summary>
        /// Update lease transfer request with user response value.
        /// </summary>
        /// <param name="userResponse">
        /// Allow = 0,  Deny = 1,  Timeout = 2
        /// </param>
        private void UpdateLeaseTransfer(LeaseTransferAcceptResult userResponse)
        {
            _accessAllowed = false;
            // Hidden first; only the Allow branch shows it again.
            labelCloseToContinue.Visible = false;
            Builder.FormMain.ShowStatusMessage("");
            // The requester's record is looked up by name; its Id is used only if the lease still
            // exists.
            User fromUser = Builder.CoordinatorDataStore.UserGet(_leaseTransferRequest.UserName);
            string systemMessage = string.Empty;
            string userMessage = string.Empty;
            if (userResponse == LeaseTransferAcceptResult.Allow)
            { 
                _accessAllowed = true;
                if (IsLeaseDeviceValid())
                { // if the device is still valid (i.e. not closed) proceed with transfer allowed
                    Builder.CoordinatorViewer.CamerasClose(_leaseTransferRequest.LeaseDevice.Device);
                    Builder.CoordinatorHal.DisconnectSync(_leaseTransferRequest.LeaseDevice.Device);
                    // Blocks the UI thread for one second after disconnecting, before the response
                    // is recorded.
                    System.Threading.Thread.Sleep(1000);
                }
                _accessAllowed = false;
                systemMessage = string.Format(CoordinatorText.GetText(TextId.LeaseTransferMessageUserAccepted), Builder.CoordinatorDataStore.CurrentUser.Name);
                // The typed message is read here, before DisableControls at the end clears the
                // box.
                userMessage = textBoxMessage.Text;
                labelCloseToContinue.Visible = true;
            }
            else if (userResponse == LeaseTransferAcceptResult.Deny)
            {
                systemMessage = string.Format(CoordinatorText.GetText(TextId.LeaseTransferMessageUserDenied), Builder.CoordinatorDataStore.CurrentUser.Name);
                userMessage = textBoxMessage.Text;
            }
            else if (userResponse == LeaseTransferAcceptResult.Timeout)
            {
                // A timeout is logged with the denied text, and the timed-out text is used as the
                // user's message.
                systemMessage = string.Format(CoordinatorText.GetText(TextId.LeaseTransferMessageUserDenied), Builder.CoordinatorDataStore.CurrentUser.Name);
                userMessage = CoordinatorText.GetText(TextId.LeaseTimedOut);
            }
            // Checked again after the Allow branch, which may have disconnected the device; if the
            // lease is gone only a device-closed line is logged and nothing is written to the data
            // store.
            if (IsLeaseDeviceValid())
            { // if the device is still valid write a response message to the database
                Builder.CoordinatorDataStore.LeaseTransferRequestAdd(_leaseTransferRequest.LeaseDevice, fromUser.Id,
                    _leaseTransferRequest.ForceTransfer, userMessage, userResponse, userMessage);
                AddMessageLog(systemMessage, userMessage);
            }
            else
            { // device was probably closed
                AddMessageLog(string.Format(CoordinatorText.GetText(TextId.DeviceClosed), Builder.CoordinatorDataStore.CurrentUser.Name), string.Empty);
            }
            DisableControls();
        }

        private bool IsLeaseDeviceValid()
        {
            // Valid means the data store still returns a lease for this id; the device itself is
            // not queried.
            var lease = Builder.CoordinatorDataStore.LeaseDeviceGet(_leaseTransferRequest.LeaseDevice.Id);
            if (lease == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Append system and user message to message log.
        /// </summary>
        private void AddMessageLog(string systemMessage, string userMessage)
        {
            textBoxMessageLog.Text.Trim();
            // Example: system text "X denied" and user text "busy" append "X denied busy" followed
            // by a blank line; an empty user message leaves a trailing space.
            string logText = systemMessage + " " + userMessage + Environment.NewLine + Environment.NewLine;
            textBoxMessageLog.Select(0, 0);
            textBoxMessageLog.AppendText(logText);
            // Moves focus back to the message box and scrolls the log to its newest entry.
            SetMessageLogScrollToBottom();
        }

        #endregion

        #region Properties

        public bool AccessAllowed
        {
            get { return _accessAllowed; }
            set { _accessAllowed = value; }
        }
        /// <summary>
        /// Must be assigned before the form is shown, since Load uses it both to localize the text
        /// and to start handling the request.
        /// </summary>
        public LeaseTransferRequest LeaseTransferRequest
        {
            get { return _leaseTransferRequest; }
            set { _leaseTransferRequest = value; }
        }
        #endregion
    }
}
