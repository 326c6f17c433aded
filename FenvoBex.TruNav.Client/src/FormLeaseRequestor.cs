/*
 * Dialog in which the current user asks, or forces, another connected user to give up a lease on a
 * device. The caller fills LeaseDevicesForConnectedUsers, User and DeviceName before the form
 * loads, because Load builds the user list and the force rule from them. Request and Force post a
 * transfer request through Builder.CoordinatorDataStore, lock the controls and start a one-shot
 * timer that polls the store every three seconds against a 40-second budget. A reply to this
 * user's request either removes the holder's lease and closes the dialog, or, if rejected, unlocks
 * the controls for another try. Every path that closes the dialog on its own sets
 * TransferAccepted.
 */
using FenvoBex.TruNav.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Timers;

namespace FenvoBex.TruNav.Client
{
	public partial class FormLeaseRequestor : Form
	{
		#region Fields

		/// <summary>
		/// Reply budget in seconds. Each tick subtracts 3, so it runs 40, 37, ..., 4, 1, then 0,
		/// and the dialog gives up on the fifteenth tick, about 45 seconds after sending.
		/// </summary>
		private const int LEASE_TRANSFER_TIMEOUT = 40; // seconds
		private const double TIMER_INTERVAL = 3000; // msec

		/// <summary>
		/// One-shot timer: each Start gives a single Elapsed, so polling goes on only while the
		/// handler calls Start again.
		/// </summary>
		private System.Timers.Timer _leaseRequestIntervalTimer;
		
		private List<LeaseDevice> _leaseDevicesForConnectedUsers;
		/// <summary>
		/// Seconds left to wait for a reply; reset to the full budget each time a request is sent.
		/// </summary>
		private int _leaseTransferTimeout = LEASE_TRANSFER_TIMEOUT;
		private string _deviceName;
		private User _user;
		/// <summary>
		/// Only UpdateControlsAndReturnResponse sets this, to true; nothing in this form sets it to
		/// false.
		/// </summary>
		private bool _transferAccepted;

		private LeaseDevice _leaseDevice;
		private LeaseTransferRequest _leaseTransferRequest;
		private List<LeaseTransferRequest> _requestsForUser = new List<LeaseTransferRequest>();

		#endregion Fields

		#region Properties

		public List<LeaseDevice> LeaseDevicesForConnectedUsers
		{
			get { return _leaseDevicesForConnectedUsers; }
			set { _leaseDevicesForConnectedUsers = value; }
		}

		public string DeviceName
		{
			get { return _deviceName; }
			set { _deviceName = value; }
		}

		public User User
		{
			get { return _user; }
			set { _user = value; }
		}

		public bool TransferAccepted
		{
			get { return _transferAccepted; }
			set { _transferAccepted = value; }
		}

		public LeaseDevice LeaseDevice
		{
			get { return _leaseDevice; }
			set { _leaseDevice = value; }
		}

		#endregion Properties

		#region Constructors

		public FormLeaseRequestor()
		{
			InitializeComponent();

			_leaseRequestIntervalTimer = new System.Timers.Timer(TIMER_INTERVAL);
			_leaseRequestIntervalTimer.AutoReset = false;
			_leaseRequestIntervalTimer.Elapsed += new ElapsedEventHandler(LeaseRequestIntervalTimer_Elapsed);
			// Runs Elapsed on the form's UI thread, so the handler can touch controls directly.
			_leaseRequestIntervalTimer.SynchronizingObject = this;
		}

		#endregion Constructors

		#region Public Methods

		public void SetMessageLogScrollToBottom()
		{
			textBoxMessage.Focus();
			textBoxMessageLog.SelectionStart = textBoxMessageLog.Text.Length;
			textBoxMessageLog.ScrollToCaret();
		}

		#endregion Public Methods

		#region Event handlers

		private void FormLeaseRequestor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Stops a pending tick so it cannot poll or close the form again while it is closing.
			_leaseRequestIntervalTimer.Stop();
		}
		
		private void comboBoxConnectedUsers_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Whether Force is allowed depends on the selected holder, so it is checked again on
			// each change, and the old conversation is cleared.
			this.buttonForce.Enabled = CanUserForceConnection();
			this.textBoxMessageLog.Text = string.Empty;
		}

		private void buttonForce_Click(object sender, EventArgs e)
		{
			// The holder is matched by the user name shown in the combo box; the first lease with
			// that name is used.
			_leaseDevice =
				_leaseDevicesForConnectedUsers.Find(delegate(LeaseDevice l)
				{
					return l.User.Name ==  comboBoxConnectedUsers.Text;
				});

			if(IsLeaseDeviceValid())
			{
				AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_RequestorForce),Builder.CoordinatorDataStore.CurrentUser.Name), textBoxMessage.Text);
				// The true flag marks a forced request; the reply starts as NilResult with an
				// empty response, which the timer reads as "not answered yet".
				Builder.CoordinatorDataStore.LeaseTransferRequestAdd(_leaseDevice, _leaseDevice.User.Id, true, textBoxMessage.Text, LeaseTransferAcceptResult.NilResult, string.Empty);
				UpdateControlsAndWaitForResponse();
			}
			else
			{
				this.AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_UserNoLongerConnected), this.comboBoxConnectedUsers.Text),string.Empty);
				this.UpdateControlsAndReturnResponse();
			}
		}

		private void buttonRequest_Click(object sender, EventArgs e)
		{
			_leaseDevice =
				_leaseDevicesForConnectedUsers.Find(delegate(LeaseDevice l)
				{
					return l.User.Name ==  comboBoxConnectedUsers.Text;
				});

			if(IsLeaseDeviceValid())
			{
				AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_RequestorRequest), Builder.CoordinatorDataStore.CurrentUser.Name), textBoxMessage.Text);
				// Same as Force but with the flag false, so the holder may refuse.
				Builder.CoordinatorDataStore.LeaseTransferRequestAdd(_leaseDevice, _leaseDevice.User.Id, false, textBoxMessage.Text, LeaseTransferAcceptResult.NilResult, string.Empty);
				UpdateControlsAndWaitForResponse();
			}
			else
			{
				this.AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_UserNoLongerConnected), this.comboBoxConnectedUsers.Text),string.Empty);
				this.UpdateControlsAndReturnResponse();
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void textBoxMessage_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Swallows Enter so it adds no line break to the message.
			if (e.KeyChar == (char)'\r')
			{
				e.Handled = true;
			}
		}

		private void LeaseRequestIntervalTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				// Both a spent budget and a lease that has left the store end the wait with the
				// same "no longer connected" message.
				if((_leaseTransferTimeout == 0) || !IsLeaseDeviceValid())
				{
					AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_UserNoLongerConnected), comboBoxConnectedUsers.Text), string.Empty);
					UpdateControlsAndReturnResponse();
					return;
				}

				// Expired leases are purged here, after the validity check above, so a lease
				// removed now is seen on the next tick.
				Builder.CoordinatorDataStore.LeaseDeviceDeleteExpired();

				// Only the first request found for the holder's user and client is examined.
				List<LeaseTransferRequest> requestList =
					Builder.CoordinatorDataStore.LeaseTransferRequestGet(_leaseDevice.User.Id, _leaseDevice.ClientId, false);

				if((requestList != null) && (requestList.Count > 0))
				{
					_leaseTransferRequest = requestList[0];

					// NilResult means the holder has not answered yet, so polling goes on.
					if (_leaseTransferRequest.TransferAccepted != LeaseTransferAcceptResult.NilResult)
					{
						// A reply is acted on only if the request came from the current user; it
						// is deleted first so a later tick cannot handle it twice.
						if (_leaseTransferRequest.UserId == Builder.CoordinatorDataStore.CurrentUser.Id)
						{
							Builder.CoordinatorDataStore.LeaseTransferRequestDelete(_leaseTransferRequest.Id);
							ProcessLeaseDeviceTransferRequest();
						}
						else
						{
							_leaseRequestIntervalTimer.Start();
						}
					}
					else
					{
						_leaseRequestIntervalTimer.Start();
					}
				}
				else
				{
					_leaseRequestIntervalTimer.Start();
				}
			}
			catch(Exception ex)
			{
				// Errors go to the main form's status bar; a tick that throws before reaching
				// Start leaves the timer stopped.
				Builder.FormMain.ShowStatusMessageError(ex.Message);
			}
			finally
			{
				// Runs after every tick, including the early return and exceptions: it subtracts 3
				// seconds and clamps at 0 (from 1 it goes to 0, not -2).
				if (_leaseTransferTimeout >= TIMER_INTERVAL/1000)
				{
					_leaseTransferTimeout -= (int)(TIMER_INTERVAL / 1000);
				}
				else
				{
					_leaseTransferTimeout = 0;
				}
			}
		}

		#endregion Event handlers

		#region Control event handling

		private bool IsLeaseDeviceValid()
		{
			// A lease counts as valid only while the store still returns it by its id.
			if(Builder.CoordinatorDataStore.LeaseDeviceGet(_leaseDevice.Id) == null)
			{
				return false;
			}
			return true;
		}

		private void ProcessLeaseDeviceTransferRequest()
		{
			// Any answer other than RequestRejected is treated as acceptance.
			if(_leaseTransferRequest.TransferAccepted != LeaseTransferAcceptResult.RequestRejected)
			{
				this.AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_RequestorAccepted), _leaseTransferRequest.UserName), _leaseTransferRequest.MessageResponse);
				// The holder's lease is removed from the store before the dialog closes.
				Builder.CoordinatorDataStore.LeaseDeviceDeleteForRequestee(_leaseTransferRequest.LeaseDevice);
				UpdateControlsAndReturnResponse();
			}
			else
			{
				this.AddMessageLog(string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_RequestorRejected), _leaseTransferRequest.UserName), _leaseTransferRequest.MessageResponse);
				// After a rejected reply the user may send another message, and polling stops
				// until then.
				EnableControlsAndWaitForUserInput();
			}
		}

		/// <summary>
		/// This method sets the text on the form controls.  By providing a single
		/// method to set the form text we aid in localization.
		/// </summary>
		private void LocalizeControls()
		{
			this.Text = string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_Title), _deviceName);
			this.labelInstructions.Text = string.Format(CoordinatorText.GetText(TextId.FormLeaseRequestor_LabelInstructions), _deviceName);
			this.buttonForce.Text = CoordinatorText.GetText(TextId.FormLeaseRequestor_ButtonForce);
			this.buttonRequest.Text = CoordinatorText.GetText(TextId.FormLeaseRequestor_ButtonRequest);
		}
		
		//--------------------------------------------------------------------------------
		/// <summary>
		/// This method sets the form controls to the current values
		/// </summary>
		//--------------------------------------------------------------------------------
		private void PopulateControls()
		{
			List<string> usernames = new List<string>();
			usernames.Clear();

			// One name per lease, sorted alphabetically; duplicate names stay in the list.
			foreach(LeaseDevice leaseDevice in _leaseDevicesForConnectedUsers)
			{
				usernames.Add(leaseDevice.User.Name);
			}
			usernames.Sort();

			comboBoxConnectedUsers.DataSource = usernames;
			comboBoxConnectedUsers.DisplayMember = "value";

			buttonForce.Enabled = this.CanUserForceConnection();
		}

		private bool CanUserForceConnection()
		{
			LeaseDevice leaseDevice =
				_leaseDevicesForConnectedUsers.Find(delegate(LeaseDevice l)
				{
					return l.User.Name ==  comboBoxConnectedUsers.Text;
				});

			// A lower ConnectionPriority number wins: with the current user at 1 and the holder at
			// 2, Force is enabled; if both are equal it stays disabled.
			return (User.ConnectionPriority < leaseDevice.ConnectionPriority);
		}

		#endregion Control event handling

		#region Form event handling

		//================================================================================
		/// <summary>
		/// Form load event.
		/// </summary>
		//================================================================================
		private void FormLeaseRequestor_Load(object sender, EventArgs e)
		{
			this.PopulateControls();
			this.LocalizeControls();
		}

		#endregion Form event handling

		#region Private helper methods

		private void UpdateControlsAndReturnResponse()
		{
			// Set on every path that ends the dialog here: acceptance, timeout or a user who is
			// gone.
			_transferAccepted = true;

			this.textBoxMessage.Text = string.Empty;
			this.comboBoxConnectedUsers.Enabled = false;
			this.textBoxMessage.Enabled = false;
			this.buttonForce.Enabled = false;
			this.buttonRequest.Enabled = false;

			this.labelCloseToContinue.Visible = true;

			// Closing raises FormClosing, which stops the timer, so no further tick runs.
			this.Close();
		}

		private void UpdateControlsAndWaitForResponse()
		{
			textBoxMessage.Text = string.Empty;
			comboBoxConnectedUsers.Enabled = false;
			textBoxMessage.Enabled = false;
			buttonForce.Enabled = false;
			buttonRequest.Enabled = false;

			// The budget is refilled here, so a new request after a rejection gets the full 40
			// seconds.
			_leaseTransferTimeout = LEASE_TRANSFER_TIMEOUT;
			_leaseRequestIntervalTimer.Start();
		}

		private void EnableControlsAndWaitForUserInput()
		{
			comboBoxConnectedUsers.Enabled = true;
			textBoxMessage.Enabled = true;
			// Force is checked again rather than simply enabled, because the priority rule still
			// applies.
			buttonForce.Enabled = this.CanUserForceConnection();
			buttonRequest.Enabled = true;

			_leaseRequestIntervalTimer.Stop();
			
			textBoxMessage.Focus();
		}

		private void AddMessageLog(string systemMessage, string userMessage)
		{
			textBoxMessageLog.Text.Trim();
            // Each entry is the system line, a space, the user's message, then a blank line as a
            // separator.
            string text = systemMessage + " " + userMessage + Environment.NewLine + Environment.NewLine;
			textBoxMessageLog.Select(0, 0);
			// The entry is appended at the end, and the log then scrolls to show it.
			textBoxMessageLog.AppendText(text);
			SetMessageLogScrollToBottom();
		}

		#endregion Private helper methods
	}
}
