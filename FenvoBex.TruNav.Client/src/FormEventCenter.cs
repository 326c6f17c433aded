/*
 * Shows notifications from the shared coordinator data store in a grid that the user filters by
 * acknowledged state, notification type checkboxes and a from/to date range. Every filter
 * control's change handler leads to RefreshGrid. RefreshGrid sets the binding source's
 * acknowledged filter, asks the data store to reload its EventCenter table using a type expression
 * built from the _filters array, and then updates which buttons are enabled and which columns are
 * visible. The _filters array mirrors the checkbox list by Filter enum index, and _initializing
 * stops refreshes while the constructor sets defaults. Grid clicks acknowledge single rows or open
 * recorded playback, CellFormatting swaps in icons and custom-event texts, and the buttons export
 * visible rows to CSV or acknowledge everything the user's permissions cover.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using HAL  = FenvoBex.Hal;
using CMN  = FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A user close only hides this window, and every time it becomes visible the date range resets
    /// to today and the grid reloads, so the same instance can be shown again and again.
    /// </summary>
    public class FormEventCenter : Form
    {
        #region Enum for filters

        /// <summary>
        /// Each value's ordinal is both the index of its entry in checkedListBoxFilters, as
        /// LocalizeControls fills it, and the index into _filters. Both lists must therefore keep
        /// the same order and length. A value inserted in the middle without a matching checkbox
        /// entry shifts every filter after it. Example: Motion is 4, the fifth localized entry.
        /// </summary>
        private enum Filter
        {
            Alarms,
            VcaAlarms,
            IntrusionAlarms,
            VideoLoss,
            Motion,
            FanFailure,
            DiskFailure,
            AuthenticationLockup,
            DiskFull,
            DevicePoweredUp,
            IllegalAccess,
            Custom,
            AccessControl,
            ObjectCounting,
            DeviceOffline,
            DeviceOnline,
            Other
        }

        #endregion

        #region Enum for notifier icons

        public enum NotifierImageIndex
        {
            Alarm,
            VideoLoss,
            Motion,
            Vca,
            Other
        }

        #endregion

        #region Private data

        /// <summary>
        /// Checked state per filter checkbox, indexed by the Filter enum. The constructor sizes it
        /// from the localized item count (17 entries), and the ItemCheck handler writes the new
        /// state into it, because the list's own checked items have not changed yet when that event
        /// fires.
        /// </summary>
        private bool[] _filters;
        /// <summary>
        /// True only while the constructor sets the default dates. The pickers' ValueChanged
        /// handlers still reach RefreshGrid then, but it returns at once instead of querying the
        /// data store before the form is set up.
        /// </summary>
        private bool _initializing;

        #endregion

        #region Elements

        private System.ComponentModel.IContainer components;
        private Panel    panelMiddle;
        private DataGridView dataGridView;
        private Button buttonClose;
        private ErrorProvider errorProvider;

        private RadioButton radioButtonViewAcknowledged;
        private RadioButton radioButtonViewUnacknowledged;
        /// <summary>
        /// The two range bounds are passed straight to the data store; From must be strictly before
        /// To, as IsValid checks.
        /// </summary>
        private DateTimePicker dateTimePickerTo;
        private DateTimePicker dateTimePickerFrom;
        private Label labelFrom;
        private Label labelTo;
        private Button buttonAcknowledgeAll;
        private Button buttonExport;
        private Label labelFilters;
        private CheckedListBox checkedListBoxFilters;
        /// <summary>
        /// Sits between the EventCenter table and the grid: its Filter selects the acknowledged
        /// state and its Sort puts the newest rows first, so every row index used in this class is
        /// in that filtered, sorted order.
        /// </summary>
        private BindingSource bindingSourceEventCenter;
        private Panel panelBottom;
        private Panel panelTop;
        /// <summary>
        /// DataStore instance that InitializeComponent wires the binding source to. The constructor
        /// then replaces the binding source's DataSource with the shared coordinator store, so the
        /// grid rows come from there.
        /// </summary>
        private Common.DataStore dataStore;
        private ToolTip toolTip;
        /// <summary>
        /// Shows the binding source's row count and is rewritten on every ListChanged.
        /// </summary>
        private Label labelINotificationCount;
        private Label labelNotifications;
        private Button buttonRefresh;

        #endregion

        #region Columns

        /// <summary>
        /// Bound to NotificationTypeCode; ShowNotificationColorCode replaces the text with a
        /// coloured box image during formatting. The hidden ColumnNotificationType is bound to the
        /// same field.
        /// </summary>
        private DataGridViewImageColumn ColumnAlarmType;
        private DataGridViewTextBoxColumn ColumnDevice;
        /// <summary>
        /// Link column bound to CameraTitle. Clicking a cell opens playback through ShowVideo, and
        /// for custom rows ShowCustomCamera shows the row's message instead of the title.
        /// </summary>
        private DataGridViewLinkColumn ColumnCamera;
        private DataGridViewTextBoxColumn ColumnAlarms;
        private DataGridViewTextBoxColumn ColumnNotificationType;
        private DataGridViewTextBoxColumn ColumnDeviceTime;
        /// <summary>
        /// Bound to _RlmDateTime, the field the binding source sorts on in descending order, so the
        /// newest row is first.
        /// </summary>
        private DataGridViewTextBoxColumn ColumnLocalTime;
        private DataGridViewTextBoxColumn ColumnMessage;
        /// <summary>
        /// Clickable image column: a click on its cell content acknowledges that row.
        /// EnableControls shows it only in the unacknowledged view.
        /// </summary>
        private DataGridViewImageColumn ColumnAcknowledge;
        /// <summary>
        /// Shown only in the acknowledged view; its text is produced by ShowAcknowledgedBy.
        /// </summary>
        private DataGridViewTextBoxColumn ColumnAcknowledgedBy;

        #endregion

        #region Private properties

        /// <summary>
        /// The two radio buttons are exclusive, so false here means the unacknowledged view is
        /// selected.
        /// </summary>
        private bool IsShowingAcknowledged
        {
            get
            {
                return (this.radioButtonViewAcknowledged.Checked);
            }
        }

        /// <summary>
        /// Reading this has side effects: every read clears all error icons and, on failure, puts
        /// the same message on both pickers. Equal values count as invalid: From 08:00:00 with To
        /// 08:00:00 fails, while To one second later passes.
        /// </summary>
        private bool IsValid
        {
            get
            {
                this.errorProvider.Clear();

                if (this.dateTimePickerFrom.Value >= this.dateTimePickerTo.Value)
                {
                    this.errorProvider.SetError(this.dateTimePickerFrom, CMN.CoordinatorText.GetText(CMN.TextId.FilterActivityInvalidDatesText));
                    this.errorProvider.SetError(this.dateTimePickerTo, CMN.CoordinatorText.GetText(CMN.TextId.FilterActivityInvalidDatesText));

                    return (false);
                }

                return (true);
            }
        }

        /// <summary>
        /// Setter-only property that turns the busy cursor on or off for the whole application.
        /// RefreshGrid sets it around PopulateGrid, which runs on the UI thread and blocks it until
        /// the data store returns.
        /// </summary>
        private bool UseWaitCursor
        {
            set
            {
                Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
                Application.UseWaitCursor = value;
                // Assigning the cursor position to itself makes Windows re-evaluate the cursor
                // shape at once instead of waiting for the next mouse move.
                Cursor.Position = Cursor.Position;
                // Pumps pending messages so the cursor change is drawn before the blocking work
                // starts; any other queued input, such as clicks, is also processed here.
                Application.DoEvents();
            }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public FormEventCenter()
        {
            // Order matters. LocalizeControls replaces the designer's checkbox entries, which
            // include an extra leading entry, with the 17 localized ones, and only then is
            // _filters sized from the item count below. This keeps the enum indexes lined up with
            // the boxes.
            this.InitializeComponent();
            this.LocalizeControls();
            this.ApplyTheme();

            // Setting the pickers below raises ValueChanged; IsValid still runs, but RefreshGrid
            // returns without loading while the flag is set.
            this._initializing = true;

            // The default range is today from 00:00:00 to 23:59:59: adding one day gives tomorrow
            // at 00:00:00, and subtracting one second gives 23:59:59 today.
            this.dateTimePickerFrom.Value = DateTime.Today;
            this.dateTimePickerTo.Value = DateTime.Today.AddDays(1).AddSeconds(-1);

            //Connect the data source to the shared data store
            this.bindingSourceEventCenter.DataSource = Builder.CoordinatorDataStore.DataStore;

            //Get the number of filter entries
            this._filters = new bool[this.checkedListBoxFilters.Items.Count];

            // From here on every filter change refreshes the grid. The first load happens when the
            // form is first shown, in FormNotifier_VisibleChanged.
            this._initializing = false;
        }

        public FormEventCenter(Form owner)
            : this()
        {
            // With an owner set, this window stays in front of the owning form and is closed along
            // with it.
            this.Owner = owner;
        }

        /// <summary>
        /// Localize the text in the controls
        /// </summary>
        private void LocalizeControls()
        {
            // Sets the form, control, column header and tooltip texts from CoordinatorText. It is
            // called only from the constructor, so the texts are fixed for the life of the
            // instance.
            this.Text = CMN.CoordinatorText.GetText(CMN.TextId.NotificationsTitle);
            this.radioButtonViewUnacknowledged.Text = CMN.CoordinatorText.GetText(CMN.TextId.ViewUnacknowledged);
            this.radioButtonViewAcknowledged.Text = CMN.CoordinatorText.GetText(CMN.TextId.ViewAcknowledged);
            this.labelFilters.Text = CMN.CoordinatorText.GetText(CMN.TextId.Filters);
            // The filter list is rebuilt here, and this item order is the contract the Filter enum
            // and _filters follow.
            this.checkedListBoxFilters.Items.Clear();
            this.checkedListBoxFilters.Items.AddRange(new object[] {
                CMN.CoordinatorText.GetText(CMN.TextId.Alarm),
                CMN.CoordinatorText.GetText(CMN.TextId.VcaAlarms),
                CMN.CoordinatorText.GetText(CMN.TextId.IntrusionAlarms),
                CMN.CoordinatorText.GetText(CMN.TextId.VideoLoss),
                CMN.CoordinatorText.GetText(CMN.TextId.Motion),
                CMN.CoordinatorText.GetText(CMN.TextId.FanFailure),
                CMN.CoordinatorText.GetText(CMN.TextId.DiskFailure),
                CMN.CoordinatorText.GetText(CMN.TextId.AuthenticationLockup),
                CMN.CoordinatorText.GetText(CMN.TextId.DiskFull),
                CMN.CoordinatorText.GetText(CMN.TextId.DevicePoweredUp),
                CMN.CoordinatorText.GetText(CMN.TextId.IllegalAccess),
                CMN.CoordinatorText.GetText(CMN.TextId.Custom),
                CMN.CoordinatorText.GetText(CMN.TextId.AccessControl),
                CMN.CoordinatorText.GetText(CMN.TextId.ObjectCounting),
                CMN.CoordinatorText.GetText(CMN.TextId.DeviceOffline),
                CMN.CoordinatorText.GetText(CMN.TextId.DeviceOnline),
                CMN.CoordinatorText.GetText(CMN.TextId.Other)});
            this.labelFrom.Text = CMN.CoordinatorText.GetText(CMN.TextId.FilterActivityFromText);
            this.labelTo.Text = CMN.CoordinatorText.GetText(CMN.TextId.FilterActivityToText);

            // ColumnAlarmType keeps its empty header because it only shows an icon.
            this.ColumnDevice.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.Device);
            this.ColumnCamera.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.Camera);
            this.ColumnAlarms.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.Alarms);
            this.ColumnNotificationType.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.NotificationType);
            this.ColumnDeviceTime.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.DeviceTime);
            this.ColumnLocalTime.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.LocalTime);
            this.ColumnMessage.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.Message);
            this.ColumnAcknowledge.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.Acknowledge);
            this.ColumnAcknowledgedBy.HeaderText = CMN.CoordinatorText.GetText(CMN.TextId.AcknowledgedBy);

            this.buttonExport.Text = CMN.CoordinatorText.GetText(CMN.TextId.Export);
            this.labelNotifications.Text = CMN.CoordinatorText.GetText(CMN.TextId.EventCenterCount);
            this.buttonRefresh.Text = CMN.CoordinatorText.GetText(CMN.TextId.Refresh);
            this.buttonAcknowledgeAll.Text = CMN.CoordinatorText.GetText(CMN.TextId.AcknowledgeAll);
            this.buttonClose.Text = CMN.CoordinatorText.GetText(CMN.TextId.Done);

            this.toolTip.SetToolTip(this.radioButtonViewUnacknowledged, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterViewUnacknowledged));
            this.toolTip.SetToolTip(this.radioButtonViewAcknowledged, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterViewAcknowledged));
            this.toolTip.SetToolTip(this.checkedListBoxFilters, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterFilters));
            this.toolTip.SetToolTip(this.dateTimePickerFrom, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterStartDate));
            this.toolTip.SetToolTip(this.dateTimePickerTo, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterEndDate));
            this.toolTip.SetToolTip(this.buttonExport, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterExport));
            this.toolTip.SetToolTip(this.buttonAcknowledgeAll, CMN.CoordinatorText.GetText(CMN.TextId.EventCenterAcknowledgeAll));
            this.toolTip.SetToolTip(this.buttonClose, CMN.CoordinatorText.GetText(CMN.TextId.Done));
        }

        /// <summary>
        /// Apply the theme to the form
        /// </summary>
        private void ApplyTheme()
        {
            // Without a loaded theme, the colours and images set in InitializeComponent stay as
            // they are.
            if (!Builder.CoordinatorTheme.HasTheme)
            {
                return;
            }

            Icon = Builder.CoordinatorTheme.Theme.AppIcon;
            this.panelTop.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;
            this.dataGridView.BackgroundColor = Builder.CoordinatorTheme.Theme.NavigatorBackgroundColor.Color;
            this.checkedListBoxFilters.BackColor = Builder.CoordinatorTheme.Theme.NavigatorBackgroundColor.Color;
            // Background images are cleared so the panel image and form image do not cover the
            // theme colours set around them.
            this.panelBottom.BackgroundImage = null;
            this.panelBottom.BackColor = Builder.CoordinatorTheme.Theme.StatusBarColor.Color;
            this.BackgroundImage = null;
        }

        /// <summary>
        /// Get the header for an export
        /// </summary>
        /// <returns>The export header</returns>
        private List<string> GetExportHeader()
        {
            // Eight headers in the same order as the eight values each GetExportData row holds.
            // The grid's local time column has no counterpart here, so adding or moving an export
            // column means changing both methods together.
            return (new List<string>() {
                CMN.CoordinatorText.GetText(CMN.TextId.Device),
                CMN.CoordinatorText.GetText(CMN.TextId.Camera),
                CMN.CoordinatorText.GetText(CMN.TextId.Alarms),
                CMN.CoordinatorText.GetText(CMN.TextId.NotificationType),
                CMN.CoordinatorText.GetText(CMN.TextId.DeviceTime),
                CMN.CoordinatorText.GetText(CMN.TextId.Message),
                CMN.CoordinatorText.GetText(CMN.TextId.Acknowledged),
                CMN.CoordinatorText.GetText(CMN.TextId.AcknowledgedBy)});
        }

        /// <summary>
        /// Get the data for an export
        /// </summary>
        /// <returns>The export data</returns>
        private List<List<object>> GetExportData()
        {
            //Allocate the data to return
            List<List<object>> data = new List<List<object>>();

            //Copy the data over
            for (int index = 0; index < this.bindingSourceEventCenter.Count; index++)
            {
                //Get the row
                CMN.DataStore.EventCenterRow row = GetRow(index);

                //Create a row
                List<object> rowOut = new List<object>();

                //Add the column data
                rowOut.Add(row.DeviceTitle);

                // A null camera title is exported as an empty string.
                if (!row.IsCameraTitleNull())
                {
                    // The export walks the binding source rather than the table, so it holds
                    // exactly the rows the grid shows, with the acknowledged filter and
                    // newest-first sort applied, and each row yields eight values in header order.
                    rowOut.Add(row.CameraTitle);
                }
                else
                {
                    rowOut.Add(string.Empty);
                }
                rowOut.Add(row.Alarms);
                rowOut.Add(row.NotificationTypeCode);
                // Device time is written with DateTime.ToString, which uses the current culture's
                // default format, not the grid's yyyy-MM-dd HH:mm:ss.
                rowOut.Add(row.StartDateTime.ToString());
                rowOut.Add(row.Message);

                // Nullable columns are tested by name before the typed properties are read,
                // because those properties throw on DBNull; a null acknowledged flag is exported
                // as false.
                if (row.IsNull("IsAcknowledged"))
                {
                    rowOut.Add(false);
                }
                else
                {
                    rowOut.Add(row.IsAcknowledged);
                }

                // A null name is exported as an empty string. Otherwise the value is written
                // exactly as held in the row; only the grid's ShowAcknowledgedBy passes it through
                // Decrypt.
                if (row.IsNull("AcknowledgedByName"))
                {
                    rowOut.Add(string.Empty);
                }
                else
                {
                    rowOut.Add(row.AcknowledgedByName);
                }

                //Add the row
                data.Add(rowOut);
            }

            //Return the data
            return (data);
        }

        #region GUI

        private void FormNotifier_FormClosing(object sender, FormClosingEventArgs e)
        {
            #region Check for abort

            // Only a user-initiated close becomes a hide. Closes for other reasons, such as the
            // application exiting, the owner closing or Windows shutting down, go ahead so the
            // form can be disposed.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }

            #endregion

            //Do not actually close the window
            //Simply hide the form
            e.Cancel = true;
            // Hiding raises VisibleChanged, whose handler returns early for an invisible form; the
            // next show resets the dates and reloads.
            this.Visible = false;
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            CsvExporter.ExportCsv(null, this.GetExportHeader(), this.GetExportData());
        }

        private void buttonAcknowledgeAll_Click(object sender, EventArgs e)
        {
            #region Check for abort

            // Nothing is done in the acknowledged view or when the grid is empty; the count
            // checked is the filtered binding source, not the whole table.
            if (this.IsShowingAcknowledged || this.bindingSourceEventCenter.Count == 0)
            {
                return;
            }

            // Only a Yes answer proceeds.
            if (MessageBox.Show(CMN.CoordinatorText.GetText(CMN.TextId.NotificationDeleteAll), CMN.CoordinatorText.GetText(CMN.TextId.NotificationDeleteAllCaption), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            #endregion

            // Notifications are paused around the bulk acknowledgement and resumed in finally, so
            // a failure anywhere in the try block still resumes them; Resume also runs if Pause
            // itself throws.
            try
            {
                //Pause notifications
                Builder.Notifier.Pause();

                //Now acknowledge them all
                this.AcknowledgeAll();
            }
            catch (Exception ex)
            {
                // The failure is logged and reported but not rethrown. Acknowledgements sent
                // before the failure are not undone here.
                CMN.CoordinatorLogging.LogError("Couldn't acknowledge all notifications", ex);

                //Alert the user
                string message = CMN.CoordinatorText.GetText(CMN.TextId.NotificationCantAcknowledgeAllQuery);
                string caption = CMN.CoordinatorText.GetText(CMN.TextId.NotificationCantAcknowledgeAll);
                MessageBox.Show(message, caption);
            }
            finally
            {
                //Resume notifications
                Builder.Notifier.Resume();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, where a user-initiated close is turned into a hide.
            this.Close();
        }

        /// <summary>
        /// Acknowledges at the widest scope the user's permissions allow. With server-level
        /// permission, one call covers everything. Otherwise, a device with device-level permission
        /// is acknowledged as a whole and its cameras are skipped. Failing that, each direct camera
        /// and each encoder camera is checked on its own. Example: for a device with cameras 3 and
        /// 4 where only 4 is permitted, one camera-level call is made, for 4. Access panels are
        /// handled afterwards in a separate pass.
        /// </summary>
        private void AcknowledgeAll()
        {
            //If the user has server-level permissions to acknowledge, call it once and we're done
            if (Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsAtServerLevel)
            {
                // The early return keeps the per-device and per-camera calls from repeating what
                // the server-wide call already did.
                Builder.CoordinatorDataStore.EventCenterAcknowledgeAll();
                return;
            }

            //For every device
            foreach (HAL.Device device in Builder.CoordinatorDataStore.Devices)
            {
                //Is the user allowed to acknowledge all notifications for this device?
                if (Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForDevice(device.Id))
                {
                    //Then acknowledge all notifications for this device
                    Builder.CoordinatorDataStore.EventCenterAcknowledgeAllForDevice(device.Id);
                    // Skips this device's camera and encoder loops, since the device-wide call
                    // already covered them.
                    continue;
                }

                //Go through every camera
                foreach (HAL.Camera camera in device.Cameras)
                {
                    //Is the user allowed to acknowledge all notifications for this camera?
                    if (Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForCamera(camera.Id))
                    {
                        //Then acknowledge all notifications for this camera
                        Builder.CoordinatorDataStore.EventCenterAcknowledgeAllForCamera(camera.Id);
                        continue;
                    }
                }

                //Repeat for each DVS camera
                foreach (HAL.Encoder encoder in device.Encoders)
                {
                    foreach (HAL.Camera camera in encoder.Cameras)
                    {
                        //Is the user allowed to acknowledge all notifications for this camera?
                        if (Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForCamera(camera.Id))
                        {
                            //Then acknowledge all notifications for this camera
                            Builder.CoordinatorDataStore.EventCenterAcknowledgeAllForCamera(camera.Id);
                            continue;
                        }
                    }
                }
            }

            //For every access panel
            foreach (CMN.AccessControlPanel panel in Builder.CoordinatorDataStore.AccessControlPanels)
            {
                //Is the user allowed to acknowledge all notifications for this panel?
                if (Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForAccessPanel(panel.Id))
                {
                    //Then acknowledge all notifications for this panel
                    Builder.CoordinatorDataStore.EventCenterAcknowledgeAllForDevice(panel.Id);
                    // Panel notifications go through the same per-device acknowledge call, keyed
                    // by the panel's id; a panel without permission is left as it is.
                    continue;
                }
            }
        }

        /// <summary>
        /// ItemCheck fires before the list updates its checked state, so e.NewValue is the only
        /// reliable source of the new state. It is copied into _filters before the refresh reads
        /// it.
        /// </summary>
        private void checkedListBoxFilters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //Remember the state
            this._filters[e.Index] = e.NewValue == CheckState.Checked;

            //Update the grid
            this.RefreshGrid();
            return;
        }

        /// <summary>
        /// An invalid range (From at or after To) leaves the grid showing the previous results, and
        /// both pickers keep the error icon until a later change makes the range valid.
        /// </summary>
        private void dateTimePickerFrom_ValueChanged(object sender, EventArgs e)
        {
            //If there are no errors
            if (this.IsValid)
            {
                this.RefreshGrid();
            }
        }

        /// <summary>
        /// Same rule as for the From picker: whichever picker change makes the range valid again
        /// triggers the refresh.
        /// </summary>
        private void dateTimePickerTo_ValueChanged(object sender, EventArgs e)
        {
            //If there are no errors
            if (this.IsValid)
            {
                this.RefreshGrid();
            }
        }

        /// <summary>
        /// Switching views raises CheckedChanged on both radio buttons. Each handler acts only for
        /// the button that became checked, so one switch means one refresh.
        /// </summary>
        private void radioButtonViewUnacknowledged_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.radioButtonViewUnacknowledged.Checked)
            {
                return;
            }
            this.RefreshGrid();
        }

        private void radioButtonViewAcknowledged_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.radioButtonViewAcknowledged.Checked)
            {
                return;
            }
            this.RefreshGrid();
        }

        /// <summary>
        /// Runs for clicks on cell content and dispatches by column: the acknowledge image
        /// acknowledges the row, and the camera link opens video. Header clicks arrive with a row
        /// index of -1 and are ignored by the first check.
        /// </summary>
        private void dataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            #region Check for abort

            //Skip invalid cells
            if ((e.ColumnIndex < 0) || (e.RowIndex < 0))
            {
                return;
            }

            //Get the index of the row as provided by the datagridview.
            //Sometimes comes in higher than the number of rows, strange
            if (e.RowIndex >= this.bindingSourceEventCenter.Count)
            {
                return;
            }

            //Get the column
            DataGridViewColumn column = this.dataGridView.Columns[e.ColumnIndex];

            #endregion

            //Handle checkbox
            if (e.ColumnIndex == this.ColumnAcknowledge.Index)
            {
                // If the user lacks permission, the row stays as it was and no message is shown.
                this.AcknowledgeNotification(e.RowIndex);
            }
            else if (e.ColumnIndex == this.ColumnCamera.Index)
            {
                // Opens recorded video for the row's camera or, for a custom row, for the cameras
                // of its custom notification.
                this.ShowVideo(e.RowIndex);
            }

            return;
        }

        /// <summary>
        /// Raised for every cell as it is painted. Only four columns get custom values; all other
        /// columns keep their bound values.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == this.ColumnAlarmType.Index)
            {
                this.ShowNotificationColorCode(e);
            }
            else if (e.ColumnIndex == this.ColumnMessage.Index)
            {
                this.ShowCustomMessage(e);
            }
            else if (e.ColumnIndex == this.ColumnCamera.Index)
            {
                this.ShowCustomCamera(e);
            }
            else if (e.ColumnIndex == this.ColumnAcknowledgedBy.Index)
            {
                this.ShowAcknowledgedBy(e);
            }
        }

        /// <summary>
        /// Works out which cameras a clicked row refers to and opens playback for each at the row's
        /// StartDateTime. Before opening, it checks that the camera and its device still exist, the
        /// device is connected, the user may view playback, and the camera is still on the device.
        /// Any failed check shows a message and ends the whole method. For a custom row with
        /// cameras 12 and 15 whose device for 15 is offline, playback for 12 has already opened and
        /// 15 is not opened.
        /// </summary>
        private void ShowVideo(int rowIndex)
        {
            #region Check for abort

            //Get the row
            CMN.DataStore.EventCenterRow row = GetRow(rowIndex);
            if (row == null)
            {
                return;
            }

            //Skip video loss recovery
            HAL.NotificationType type = HAL.NotificationType.Other;
            Enum.TryParse(row.NotificationTypeCode, true, out type);
            switch (type)
            {
                // A VideoLossRecovery row opens no video.
                case HAL.NotificationType.VideoLossRecovery:
                    return;
            }

            //Get a list of camera ids that may trigger a video playback
            List<int> cameraIds = new List<int>();

            //If this is a custom notification
            if (type == HAL.NotificationType.Custom)
            {
                // For a custom row, row.Message is matched against the custom notification titles,
                // and that notification's conditions supply the camera ids. An unmatched title
                // gives an empty list, so nothing opens.
                cameraIds = this.CustomNotificationCamerasRetrieve(row.Message);
            }
            else
            {
                //Skip device notifications
                if (row.IsDeviceNotification)
                {
                    return;
                }

                //Skip missing cameras
                if (row.IsCameraIdNull())
                {
                    return;
                }

                //Just send the one
                cameraIds.Add(row.CameraId);
            }

            //For every camera id to play video on
            foreach (int id in cameraIds)
            {
                //Find the camera
                HAL.Camera camera = Builder.CoordinatorNavigator.Navigator.CameraFind(id);
                // The camera is looked up through the navigator, so a camera removed since the
                // notification was raised shows an error here.
                if (camera == null)
                {
                    //Alert the user
                    string message = CMN.CoordinatorText.GetText(CMN.TextId.EventCenterDeviceNoLongerInSystem);
                    string caption = CMN.CoordinatorText.GetText(CMN.TextId.Error);
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //Find the device
                HAL.Device device = camera.Device;
                if (device == null)
                {
                    //Alert the user
                    string message = CMN.CoordinatorText.GetText(CMN.TextId.CameraNoDevice);
                    string caption = CMN.CoordinatorText.GetText(CMN.TextId.Error);
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //Check if the device is current offline/reconnecting
                if (!device.IsConnected)
                {
                    // DeviceIsOffline is a format string that takes the device title.
                    MessageBox.Show(string.Format(CMN.CoordinatorText.GetText(CMN.TextId.DeviceIsOffline), device.Title), CMN.CoordinatorText.GetText(CMN.TextId.DeviceIsOfflineCaption), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                //Check if the user has permission to view playback video
                if (!this.CanUserViewPlaybackVideo(id))
                {
                    //Alert the user
                    string message = CMN.CoordinatorText.GetText(CMN.TextId.CameraNoPermission);
                    string caption = CMN.CoordinatorText.GetText(CMN.TextId.NotificationCameraNoPermission);
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //Check if the camera is still available on the device
                if (!this.IsCameraAvailable(device.Id, id))
                {
                    //Alert the user
                    string message = CMN.CoordinatorText.GetText(CMN.TextId.EventCenterDeviceNoLongerInSystem);
                    string caption = CMN.CoordinatorText.GetText(CMN.TextId.Error);
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                #endregion

                //Go to the next available tab
                Builder.CoordinatorViewer.SwitchToNextAvailableTab();

                //Playback
                Builder.CoordinatorViewer.CameraOpenPlayback(camera, row.StartDateTime, true);
            }
        }

        /// <summary>
        /// Uses only the first custom notification whose title equals the given text, ignoring
        /// case, and takes camera ids from its conditions. Conditions whose DeviceIdOrPanelId is
        /// 1000000 or more are left out: conditions (5, 12) and (1000003, 4) give [12]. Duplicate
        /// ids are kept, so ShowVideo would open the same camera twice. No match returns an empty
        /// list.
        /// </summary>
        private List<int> CustomNotificationCamerasRetrieve(string customTitle)
        {
            //Get the list of custom events
            CMN.SettingsCustomNotification settings = Builder.CoordinatorDataStore.Settings.CustomNotificationGet();

            //Allocate the cameras
            List<int> cameraIds = new List<int>();

            foreach (CMN.CustomNotification custom in settings.CustomNotifications)
            {
                if (custom.Title.Equals(customTitle, StringComparison.InvariantCultureIgnoreCase))
                {
                    //Go through all conditions
                    foreach (CMN.CustomNotificationCondition condition in custom.NotificationConditions)
                    {
                        //Skip access control panels
                        if (condition.DeviceIdOrPanelId < 1000000)
                        {
                            cameraIds.Add(condition.CameraIdOrDoorId);
                        }
                    }

                    return cameraIds;
                }
            }

            //Return cameras
            return cameraIds;
        }

        /// <summary>
        /// Checks the current user's VideoPlaybackView permission on the camera's directory node.
        /// </summary>
        private bool CanUserViewPlaybackVideo(int cameraId)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(Common.DirectoryNodeType.Camera, cameraId, Common.PermissionCodeEnum.VideoPlaybackView);
        }

        /// <summary>
        /// Confirms the camera still belongs to the device as the navigator now sees it. It
        /// searches direct cameras, cameras behind encoders, and panoramic head cameras, and also
        /// returns false when the device itself is gone.
        /// </summary>
        private bool IsCameraAvailable(int deviceId, int cameraId)
        {
            #region Check for abort

            //Make sure the device with the active event exists
            HAL.Device device = Builder.CoordinatorNavigator.Navigator.DeviceFind(deviceId);
            if (device == null)
            {
                return false;
            }

            #endregion

            //Find the camera in question
            foreach (HAL.Camera camera in device.Cameras)
            {
                if (camera.Id == cameraId)
                {
                    //Found it
                    return true;
                }
            }

            //Find the camera in question
            foreach (HAL.Encoder encoder in device.Encoders)
            {
                foreach (HAL.Camera camera in encoder.Cameras)
                {
                    if (camera.Id == cameraId)
                    {
                        //Found it
                        return true;
                    }
                }
            }

            //Find the camera in question
            foreach (HAL.CameraPanoramic cameraPanoramic in device.PanoramicCameras)
            {
                foreach (HAL.Camera panoramicHeadCamera in cameraPanoramic.Cameras)
                {
                    if (panoramicHeadCamera.Id == cameraId)
                    {
                        //Found it
                        return true;
                    }
                }
            }

            //Did not find it
            return false;
        }

        #endregion

        #region Update the grid

        /// <summary>
        /// Single entry point for every reload: filter checks, valid date changes, view switches,
        /// the Refresh button and each show. It does nothing while _initializing is set.
        /// </summary>
        private void RefreshGrid()
        {
            #region Check for abort

            if (this._initializing)
            {
                return;
            }

            #endregion

            //Show the hard busy cursor
            this.UseWaitCursor = true;
            // PopulateGrid catches its own exceptions, so the cursor is restored below even when
            // loading fails.
            this.PopulateGrid();
            this.EnableControls();

            //Restore the cursor
            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Works in two stages. The binding source filter limits the shown rows to the chosen
        /// acknowledged state, and the data store is asked to reload its EventCenter table for the
        /// same state, the type expression and the picker range.
        /// </summary>
        private void PopulateGrid()
        {
            try
            {
                //Convert filter to a notification code
                String notificationType = this.GetNotificationTypeFilter();

                // A bool formats as True or False, giving for example IsAcknowledged=False in the
                // unacknowledged view, a literal that DataView filter syntax accepts.
                bindingSourceEventCenter.Filter = String.Format("IsAcknowledged={0}", IsShowingAcknowledged);

                //Find the new data
                Builder.CoordinatorDataStore.EventCenterPopulate(this.IsShowingAcknowledged, notificationType, this.dateTimePickerFrom.Value, this.dateTimePickerTo.Value);
            }
            catch (CMN.ServerNotFoundException)
            {
                // Both failure paths log the error and show the same server-not-responding message
                // to the user.
                CMN.CoordinatorLogging.LogError(new Exception("Couldn't populate EventCenter grid. Server not found"));

                //Alert the user
                string caption = CMN.CoordinatorText.GetText(CMN.TextId.SystemEventServerNotRespondingError);
                MessageBox.Show(CMN.CoordinatorText.GetText(CMN.TextId.EventCenterServerNotResponding), caption);
            }
            catch (Exception ex)
            {
                CMN.CoordinatorLogging.LogError("Couldn't populate EventCenter grid", ex);

                //Alert the user
                string caption = CMN.CoordinatorText.GetText(CMN.TextId.SystemEventServerNotRespondingError);
                MessageBox.Show(CMN.CoordinatorText.GetText(CMN.TextId.EventCenterServerNotResponding), caption);
            }
        }

        /// <summary>
        /// Check if the filter in question is selected
        /// </summary>
        /// <param name="filter">the index of the filter list</param>
        /// <returns>true if enabled</returns>
        private bool IsFilterSelected(Filter filter)
        {
            #region Check for abort

            //If there's no filter
            if (_filters == null)
            {
                // A null or empty array, as before the constructor sizes it, reads as not
                // selected.
                return false;
            }

            //If the list is empty
            if (_filters.Length == 0)
            {
                return false;
            }

            //If the list is too short
            if (_filters.Length < (int)filter)
            {
                return false;
            }

            #endregion

            //Return whether this item is checked
            return (this._filters[(int)filter]);
        }

        /// <summary>
        /// Builds an OR expression of NotificationTypeCode comparisons from the checked filters,
        /// where one filter can stand for several codes. Example: Motion and DiskFull checked give
        /// "NotificationTypeCode='Motion' OR NotificationTypeCode='DiskFull'". With nothing
        /// checked, the result is an empty string. The order in which terms are added does not
        /// change what the expression matches.
        /// </summary>
        private String GetNotificationTypeFilter()
        {
            //Allocate the filters
            List<string> filters = new List<string>();

            if (this.IsFilterSelected(Filter.Alarms))
            {
                filters.Add("NotificationTypeCode='Alarm'");
            }

            // Eleven VCA codes. ShowNotificationColorCode gives the same eleven the magenta icon,
            // so both lists must change together.
            if (this.IsFilterSelected(Filter.VcaAlarms))
            {
                filters.Add("NotificationTypeCode='Vca'");
                filters.Add("NotificationTypeCode='VcaAudioException'");
                filters.Add("NotificationTypeCode='VcaCrossLine'");
                filters.Add("NotificationTypeCode='VcaDefocusDetection'");
                filters.Add("NotificationTypeCode='VcaFaceDetection'");
                filters.Add("NotificationTypeCode='VcaIntrusion'");
                filters.Add("NotificationTypeCode='VcaSceneChange'");
                filters.Add("NotificationTypeCode='VcaRegionEnter'");
                filters.Add("NotificationTypeCode='VcaRegionExit'");
                filters.Add("NotificationTypeCode='VcaUnattendedBaggage'");
                filters.Add("NotificationTypeCode='VcaObjectRemoval'");
            }

            // Seventeen intrusion codes, the same set that ShowNotificationColorCode gives the
            // intrusion red icon.
            if (this.IsFilterSelected(Filter.IntrusionAlarms))
            {
                filters.Add("NotificationTypeCode='IntrusionAlarm'");
                filters.Add("NotificationTypeCode='IntrusionArmingAlarm'");
                filters.Add("NotificationTypeCode='IntrusionBurglaryAlarm'");
                filters.Add("NotificationTypeCode='IntrusionDisarmingAlarm'");
                filters.Add("NotificationTypeCode='IntrusionEmergencyAlarm'");
                filters.Add("NotificationTypeCode='IntrusionExitAlarm'");
                filters.Add("NotificationTypeCode='IntrusionFireAlarm'");
                filters.Add("NotificationTypeCode='IntrusionGasAlarm'");
                filters.Add("NotificationTypeCode='IntrusionGeneralAlarm'");
                filters.Add("NotificationTypeCode='IntrusionHighTemperatureAlarm'");
                filters.Add("NotificationTypeCode='IntrusionHoldupAlarm'");
                filters.Add("NotificationTypeCode='IntrusionLowTemperatureAlarm'");
                filters.Add("NotificationTypeCode='IntrusionMedicalAlarm'");
                filters.Add("NotificationTypeCode='IntrusionPanicAlarm'");
                filters.Add("NotificationTypeCode='IntrusionTamperAlarm'");
                filters.Add("NotificationTypeCode='IntrusionUserCodeTamperAlarm'");
                filters.Add("NotificationTypeCode='IntrusionWaterAlarm'");
            }

            if (this.IsFilterSelected(Filter.VideoLoss))
            {
                filters.Add("NotificationTypeCode='VideoLoss'");
            }

            if (this.IsFilterSelected(Filter.Motion))
            {
                filters.Add("NotificationTypeCode='Motion'");
            }

            if (this.IsFilterSelected(Filter.FanFailure))
            {
                // The stored code text is FanFailed, not the enum name FanFailure.
                filters.Add("NotificationTypeCode='FanFailed'");
            }

            if (this.IsFilterSelected(Filter.DiskFailure))
            {
                filters.Add("NotificationTypeCode='DiskFailed'");
            }

            if (this.IsFilterSelected(Filter.AuthenticationLockup))
            {
                filters.Add("NotificationTypeCode='AuthenticationLockup'");
            }

            if (this.IsFilterSelected(Filter.DiskFull))
            {
                filters.Add("NotificationTypeCode='DiskFull'");
            }

            if (this.IsFilterSelected(Filter.DevicePoweredUp))
            {
                filters.Add("NotificationTypeCode='DevicePoweredUp'");
            }

            if (this.IsFilterSelected(Filter.IllegalAccess))
            {
                filters.Add("NotificationTypeCode='IllegalAccess'");
            }

            if (this.IsFilterSelected(Filter.Custom))
            {
                filters.Add("NotificationTypeCode='Custom'");
            }

            if (this.IsFilterSelected(Filter.DeviceOffline))
            {
                filters.Add("NotificationTypeCode='DeviceOffline'");
            }

            if (this.IsFilterSelected(Filter.DeviceOnline))
            {
                filters.Add("NotificationTypeCode='DeviceOnline'");
            }

            // Eleven access control codes. Each contains Access, which AcknowledgeNotification
            // uses to choose the access panel permission.
            if (this.IsFilterSelected(Filter.AccessControl))
            {
                filters.Add("NotificationTypeCode='AccessControl'");
                filters.Add("NotificationTypeCode='AccessControlDoorOffline'");
                filters.Add("NotificationTypeCode='AccessControlDoorTampered'");
                filters.Add("NotificationTypeCode='AccessControlDoorTamperedReader'");
                filters.Add("NotificationTypeCode='AccessControlDoorTamperedRequestToExit'");
                filters.Add("NotificationTypeCode='AccessControlDoorTamperedAuxiliary'");
                filters.Add("NotificationTypeCode='AccessControlDoorForcedOpen'");
                filters.Add("NotificationTypeCode='AccessControlDoorHeldOpen'");
                filters.Add("NotificationTypeCode='AccessControlDoorLocked'");
                filters.Add("NotificationTypeCode='AccessControlDoorUnlocked'");
                filters.Add("NotificationTypeCode='AccessControlDoorLockedOut'");
            }

            // Other also covers LensCovered, which the icon switch shows in orange alongside the
            // hardware faults.
            if (this.IsFilterSelected(Filter.Other))
            {
                filters.Add("NotificationTypeCode='Other'");
                filters.Add("NotificationTypeCode='LensCovered'");
            }

            if (this.IsFilterSelected(Filter.ObjectCounting))
            {
                filters.Add("NotificationTypeCode='ObjectCounting'");
            }

            //Combine all the filters
            String filter = String.Join(" OR ", filters.ToArray());

            //Return the filter
            return (filter);
        }

        /// <summary>
        /// Acknowledge All needs both the permission and the unacknowledged view, and Export needs
        /// at least one visible row. The acknowledge and acknowledged-by columns swap with the
        /// view, so only one of them is visible at a time.
        /// </summary>
        private void EnableControls()
        {
            this.buttonExport.Enabled = this.bindingSourceEventCenter.Count > 0;
            this.buttonAcknowledgeAll.Enabled = Builder.CoordinatorPermissions.CanUserAcknowledgeAll() && this.radioButtonViewUnacknowledged.Checked;
            this.ColumnAcknowledge.Visible = !this.IsShowingAcknowledged;
            this.ColumnAcknowledgedBy.Visible = this.IsShowingAcknowledged;
        }

        /// <summary>
        /// Maps a grid row index to the typed row through the binding source. Its order, filtered
        /// and newest first, is the order the grid displays, so grid indexes can be used directly.
        /// An out-of-range index, or an item that is not a DataRowView, gives null.
        /// </summary>
        private CMN.DataStore.EventCenterRow GetRow(int rowIndex)
        {
            #region Check for abort

            //Confirm bounds
            if ((rowIndex < 0) || (rowIndex >= this.bindingSourceEventCenter.Count))
            {
                return null;
            }

            DataRowView view = this.bindingSourceEventCenter[rowIndex] as DataRowView;
            if (view == null)
            {
                return null;
            }

            #endregion

            return (view.Row as CMN.DataStore.EventCenterRow);
        }

        /// <summary>
        /// Returns true when nothing is left to do (the row is gone or already acknowledged) or the
        /// acknowledgement was sent, and false only when permission is lacking. The permission
        /// checked depends on the row. A type code containing ACCESS in any case, such as
        /// AccessControlDoorHeldOpen, uses the access panel permission for DeviceId. Otherwise, a
        /// row with a camera id, such as Motion on camera 7, uses camera permission; any other row
        /// uses device permission.
        /// </summary>
        private bool AcknowledgeNotification(int rowIndex)
        {
            #region Check for abort

            //Get the row
            CMN.DataStore.EventCenterRow row = GetRow(rowIndex);
            if (row == null)
            {
                //Since it's already gone or something
                return (true);
            }

            //Skip already acknowledged
            if (row.IsAcknowledged)
            {
                return (true);
            }

            #endregion

            bool allowedToDelete;
            if (row.NotificationTypeCode.ToString().ToUpperInvariant().Contains("ACCESS"))
            {
                allowedToDelete = Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForAccessPanel(row.DeviceId);
            }
            //What camera, device is this on, and can the user acknowledge notifications for it?
            else if (!row.IsCameraIdNull())
            {
                allowedToDelete = Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForCamera(row.CameraId);
            }
            else
            {
                allowedToDelete = Builder.CoordinatorPermissions.CanUserAcknowledgeNotificationsForDevice(row.DeviceId);
            }

            //If the user is not allowed to acknowledge, skip it
            if (!allowedToDelete)
            {
                return (false);
            }

            //Acknowledge
            Builder.CoordinatorDataStore.EventCenterAcknowledge(row);
            return (true);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Fires after every filter change and data store reload. Position 0 is the newest row
        /// because of the descending _RlmDateTime sort, and the count label always matches what the
        /// grid shows.
        /// </summary>
        private void bindingSourceEventCenter_ListChanged(object sender, ListChangedEventArgs e)
        {
            //If the list has any entries
            if (this.bindingSourceEventCenter.Count > 0)
            {
                //Show the newest notification at the top
                this.bindingSourceEventCenter.Position = 0;
            }

            //Update the label of the count of notifications
            this.labelINotificationCount.Text = this.bindingSourceEventCenter.Count.ToString();
        }

        #endregion

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // Reloads with the current view, filters and range unchanged.
            this.RefreshGrid();
        }

        #region Change in visibility

        /// <summary>
        /// Visibility is changing
        /// </summary>
        private void FormNotifier_VisibleChanged(object sender, EventArgs e)
        {
            #region Check for abort

            // Each show resets the range to today and reloads, discarding any range the user chose
            // before. The pickers raise ValueChanged only when a value actually changes. On the
            // same day neither fires, and only the explicit refresh below runs. On a later day,
            // From moves to today first and is then after yesterday's To, so the error icons
            // appear briefly. Setting To then makes the range valid and refreshes, followed by the
            // explicit refresh.
            if (!this.Visible)
            {
                return;
            }

            #endregion

            //Set the default range
            this.dateTimePickerFrom.Value = DateTime.Today;
            this.dateTimePickerTo.Value = DateTime.Today.AddDays(1).AddSeconds(-1);

            this.RefreshGrid();
            return;
        }

        #endregion

        #region Customizations

        /// <summary>
        /// Turns the NotificationTypeCode text of the type column into a coloured box image by
        /// parsing it case-insensitively into HAL.NotificationType. Groups share a colour: all VCA
        /// codes are magenta, hardware and disk faults with their recoveries are orange, and all
        /// intrusion codes use the intrusion red. Types without a case here get gray.
        /// </summary>
        private void ShowNotificationColorCode(DataGridViewCellFormattingEventArgs e)
        {
            if (e == null || e.Value == null)
            {
                return;
            }

            HAL.NotificationType type = HAL.NotificationType.Other;
            try
            {
                Enum.TryParse(e.Value.ToString(), true, out type);
            }
            catch (Exception ex)
            {
                //Show a solid gray color instead
                e.Value = Client.Properties.Resources.AlarmViewer_GrayBox;
                CMN.CoordinatorLogging.LogError(string.Format("Couldn't determine color of notifier item (type={0})", e.Value), ex);
                return;
            }

            switch (type)
            {
                case HAL.NotificationType.Alarm:
                    e.Value = Client.Properties.Resources.AlarmViewer_RedBox;
                    break;

                case HAL.NotificationType.VideoLoss:
                case HAL.NotificationType.VideoLossRecovery:
                    e.Value = Client.Properties.Resources.AlarmViewer_BlueBox;
                    break;

                case HAL.NotificationType.Motion:
                    e.Value = Client.Properties.Resources.AlarmViewer_YellowBox;
                    break;

                case HAL.NotificationType.Vca:
                case HAL.NotificationType.VcaAudioException:
                case HAL.NotificationType.VcaCrossLine:
                case HAL.NotificationType.VcaDefocusDetection:
                case HAL.NotificationType.VcaFaceDetection:
                case HAL.NotificationType.VcaIntrusion:
                case HAL.NotificationType.VcaSceneChange:
                case HAL.NotificationType.VcaRegionEnter:
                case HAL.NotificationType.VcaRegionExit:
                case HAL.NotificationType.VcaUnattendedBaggage:
                case HAL.NotificationType.VcaObjectRemoval:
                    e.Value = Client.Properties.Resources.AlarmViewer_MagentaBox;
                    break;

                case HAL.NotificationType.LensCovered:
                case HAL.NotificationType.FanFailed:
                case HAL.NotificationType.FanFailureRecovery:
                case HAL.NotificationType.DiskFull:
                case HAL.NotificationType.DiskFailed:
                case HAL.NotificationType.DiskFailureRecovery:
                case HAL.NotificationType.DiskInconsistency:
                case HAL.NotificationType.DiskInconsistencyRecovery:
                case HAL.NotificationType.DiskUnformatted:
                case HAL.NotificationType.DiskUnformattedRecovery:
                case HAL.NotificationType.DiskRecordingStopped:
                    e.Value = Client.Properties.Resources.AlarmViewer_OrangeBox;
                    break;

                case HAL.NotificationType.IntrusionAlarm:
                case HAL.NotificationType.IntrusionArmingAlarm:
                case HAL.NotificationType.IntrusionBurglaryAlarm:
                case HAL.NotificationType.IntrusionDisarmingAlarm:
                case HAL.NotificationType.IntrusionEmergencyAlarm:
                case HAL.NotificationType.IntrusionExitAlarm:
                case HAL.NotificationType.IntrusionFireAlarm:
                case HAL.NotificationType.IntrusionGasAlarm:
                case HAL.NotificationType.IntrusionGeneralAlarm:
                case HAL.NotificationType.IntrusionHighTemperatureAlarm:
                case HAL.NotificationType.IntrusionHoldupAlarm:
                case HAL.NotificationType.IntrusionLowTemperatureAlarm:
                case HAL.NotificationType.IntrusionMedicalAlarm:
                case HAL.NotificationType.IntrusionPanicAlarm:
                case HAL.NotificationType.IntrusionTamperAlarm:
                case HAL.NotificationType.IntrusionUserCodeTamperAlarm:
                case HAL.NotificationType.IntrusionWaterAlarm:
                    e.Value = Client.Properties.Resources.AlarmViewer_IntrusionRed;
                    break;

                case HAL.NotificationType.Custom:
                    e.Value = Client.Properties.Resources.AlarmViewer_RedGrayBox;
                    break;

                case HAL.NotificationType.DeviceOffline:
                    e.Value = Client.Properties.Resources.Navigator_DeviceOffline;
                    break;

                case HAL.NotificationType.DeviceOnline:
                    e.Value = Client.Properties.Resources.DeviceOnline_GreenBox;
                    break;

                case HAL.NotificationType.ObjectCounting:
                    e.Value = Client.Properties.Resources.AlarmViewer_BrowBox;
                    break;

                default:
                    e.Value = Client.Properties.Resources.AlarmViewer_GrayBox;
                    break;
            }
        }

        /// <summary>
        /// Format the custom notification values
        /// </summary>
        private void ShowCustomMessage(DataGridViewCellFormattingEventArgs e)
        {
            #region Check for abort

            // Only Custom rows are changed. Their message is replaced by the fixed text Logical
            // Event, which is not taken from CoordinatorText, while the message itself appears in
            // the Camera column through ShowCustomCamera. Setting FormattingApplied tells the grid
            // the value needs no further formatting.
            if (e == null || e.Value == null)
            {
                return;
            }

            CMN.DataStore.EventCenterRow row = GetRow(e.RowIndex);
            if (row == null)
            {
                return;
            }

            //Cases where we don't mess with it
            if (!String.Equals(row.NotificationTypeCode, "Custom", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            #endregion

            //For custom events - display a generic label instead of the command that spawned it
            e.Value = "Logical Event";
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Format the custom notification cameras
        /// </summary>
        private void ShowCustomCamera(DataGridViewCellFormattingEventArgs e)
        {
            #region Check for abort

            // For Custom rows, the camera link shows row.Message, the same text ShowVideo matches
            // against custom notification titles, instead of the bound camera title. Other rows
            // keep their camera title.
            if (e == null || e.Value == null)
            {
                return;
            }

            CMN.DataStore.EventCenterRow row = GetRow(e.RowIndex);
            if (row == null)
            {
                return;
            }

            //Cases where we don't mess with it
            if (!String.Equals(row.NotificationTypeCode, "Custom", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            #endregion

            //For custom events - display the name of the custom event instead of the command that spawned it
            e.Value = row.Message;
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Format the username that acknowledged the notification
        /// </summary>
        private void ShowAcknowledgedBy(DataGridViewCellFormattingEventArgs e)
        {
            #region Check for abort

            // Displays AcknowledgedByName after passing it through the data store's Decrypt with
            // the fixed first argument used here. Only the displayed value changes; the row keeps
            // its stored text, which is what GetExportData writes.
            if (e == null || e.Value == null)
            {
                return;
            }

            CMN.DataStore.EventCenterRow row = GetRow(e.RowIndex);
            if (row == null)
            {
                return;
            }

            #endregion

            e.Value = Builder.CoordinatorDataStore.Decrypt(19, row.AcknowledgedByName);
            e.FormattingApplied = true;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the binding source, error provider and tool
            // tip, which were all created on it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEventCenter));
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnAlarmType = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCamera = new System.Windows.Forms.DataGridViewLinkColumn();
            this.ColumnAlarms = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNotificationType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDeviceTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLocalTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAcknowledge = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnAcknowledgedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceEventCenter = new System.Windows.Forms.BindingSource(this.components);
            this.dataStore = new Common.DataStore();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.labelFrom = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelFilters = new System.Windows.Forms.Label();
            this.checkedListBoxFilters = new System.Windows.Forms.CheckedListBox();
            this.radioButtonViewAcknowledged = new System.Windows.Forms.RadioButton();
            this.radioButtonViewUnacknowledged = new System.Windows.Forms.RadioButton();
            this.buttonAcknowledgeAll = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelINotificationCount = new System.Windows.Forms.Label();
            this.labelNotifications = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelMiddle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceEventCenter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataStore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonClose.Location = new System.Drawing.Point(834, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 21);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // panelMiddle
            // 
            this.panelMiddle.BackColor = System.Drawing.SystemColors.Control;
            this.panelMiddle.Controls.Add(this.dataGridView);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMiddle.ForeColor = System.Drawing.Color.Transparent;
            this.panelMiddle.Location = new System.Drawing.Point(1, 159);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.panelMiddle.Size = new System.Drawing.Size(923, 444);
            this.panelMiddle.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.BackgroundColor = System.Drawing.Color.Black;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnAlarmType,
            this.ColumnDevice,
            this.ColumnCamera,
            this.ColumnAlarms,
            this.ColumnNotificationType,
            this.ColumnDeviceTime,
            this.ColumnLocalTime,
            this.ColumnMessage,
            this.ColumnAcknowledge,
            this.ColumnAcknowledgedBy});
            this.dataGridView.DataSource = this.bindingSourceEventCenter;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView.Location = new System.Drawing.Point(2, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
            this.dataGridView.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dataGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.dataGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridView.RowTemplate.ReadOnly = true;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(919, 444);
            this.dataGridView.TabIndex = 8;
            this.dataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellContentClick);
            this.dataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_CellFormatting);
            // 
            // ColumnAlarmType
            // 
            this.ColumnAlarmType.DataPropertyName = "NotificationTypeCode";
            this.ColumnAlarmType.HeaderText = "";
            this.ColumnAlarmType.Name = "ColumnAlarmType";
            this.ColumnAlarmType.ReadOnly = true;
            this.ColumnAlarmType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColumnAlarmType.Width = 25;
            // 
            // ColumnDevice
            // 
            this.ColumnDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnDevice.DataPropertyName = "DeviceTitle";
            this.ColumnDevice.HeaderText = "Device";
            this.ColumnDevice.Name = "ColumnDevice";
            this.ColumnDevice.ReadOnly = true;
            this.ColumnDevice.Width = 130;
            // 
            // ColumnCamera
            // 
            this.ColumnCamera.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.ColumnCamera.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnCamera.DataPropertyName = "CameraTitle";
            this.ColumnCamera.HeaderText = "Camera";
            this.ColumnCamera.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.ColumnCamera.LinkColor = System.Drawing.Color.White;
            this.ColumnCamera.Name = "ColumnCamera";
            this.ColumnCamera.ReadOnly = true;
            this.ColumnCamera.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnCamera.VisitedLinkColor = System.Drawing.Color.White;
            this.ColumnCamera.Width = 99;
            // 
            // ColumnAlarms
            // 
            this.ColumnAlarms.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnAlarms.DataPropertyName = "PortInputs";
            this.ColumnAlarms.HeaderText = "Alarms";
            this.ColumnAlarms.Name = "ColumnAlarms";
            this.ColumnAlarms.ReadOnly = true;
            this.ColumnAlarms.Width = 63;
            // 
            // ColumnNotificationType
            // 
            this.ColumnNotificationType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnNotificationType.DataPropertyName = "NotificationTypeCode";
            this.ColumnNotificationType.HeaderText = "Notification Type";
            this.ColumnNotificationType.Name = "ColumnNotificationType";
            this.ColumnNotificationType.ReadOnly = true;
            this.ColumnNotificationType.Visible = false;
            this.ColumnNotificationType.Width = 113;
            // 
            // ColumnDeviceTime
            // 
            this.ColumnDeviceTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnDeviceTime.DataPropertyName = "StartDateTime";
            dataGridViewCellStyle2.Format = "yyyy-MM-dd HH:mm:ss";
            this.ColumnDeviceTime.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColumnDeviceTime.HeaderText = "Device Time";
            this.ColumnDeviceTime.Name = "ColumnDeviceTime";
            this.ColumnDeviceTime.ReadOnly = true;
            this.ColumnDeviceTime.Width = 110;
            // 
            // ColumnLocalTime
            // 
            this.ColumnLocalTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLocalTime.DataPropertyName = "_RlmDateTime";
            dataGridViewCellStyle3.Format = "yyyy-MM-dd HH:mm:ss";
            this.ColumnLocalTime.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColumnLocalTime.HeaderText = "Local Time";
            this.ColumnLocalTime.Name = "ColumnLocalTime";
            this.ColumnLocalTime.ReadOnly = true;
            this.ColumnLocalTime.Width = 110;
            // 
            // ColumnMessage
            // 
            this.ColumnMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnMessage.DataPropertyName = "Message";
            this.ColumnMessage.HeaderText = "Message";
            this.ColumnMessage.Name = "ColumnMessage";
            this.ColumnMessage.ReadOnly = true;
            // 
            // ColumnAcknowledge
            // 
            this.ColumnAcknowledge.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnAcknowledge.DataPropertyName = "Acknowledge";
            this.ColumnAcknowledge.HeaderText = "Acknowledge";
            this.ColumnAcknowledge.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Collector_SelectAll;
            this.ColumnAcknowledge.Name = "ColumnAcknowledge";
            this.ColumnAcknowledge.ReadOnly = true;
            this.ColumnAcknowledge.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnAcknowledge.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnAcknowledge.Width = 97;
            // 
            // ColumnAcknowledgedBy
            // 
            this.ColumnAcknowledgedBy.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnAcknowledgedBy.DataPropertyName = "AcknowledgedByName";
            this.ColumnAcknowledgedBy.HeaderText = "Acknowledged By";
            this.ColumnAcknowledgedBy.Name = "ColumnAcknowledgedBy";
            this.ColumnAcknowledgedBy.ReadOnly = true;
            this.ColumnAcknowledgedBy.Width = 118;
            // 
            // bindingSourceEventCenter
            // 
            this.bindingSourceEventCenter.AllowNew = false;
            this.bindingSourceEventCenter.DataMember = "EventCenter";
            this.bindingSourceEventCenter.DataSource = this.dataStore;
            this.bindingSourceEventCenter.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.bindingSourceEventCenter_ListChanged);
            // 
            // dataStore
            // 
            this.dataStore.DataSetName = "DataStore";
            this.dataStore.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.CustomFormat = "M/d/yyyy h:mm:ss tt";
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTo.Location = new System.Drawing.Point(318, 126);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(175, 20);
            this.dateTimePickerTo.TabIndex = 5;
            this.dateTimePickerTo.ValueChanged += new System.EventHandler(this.dateTimePickerTo_ValueChanged);
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.CustomFormat = "M/d/yyyy h:mm:ss tt";
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(65, 126);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(175, 20);
            this.dateTimePickerFrom.TabIndex = 4;
            this.dateTimePickerFrom.ValueChanged += new System.EventHandler(this.dateTimePickerFrom_ValueChanged);
            // 
            // labelFrom
            // 
            this.labelFrom.AutoEllipsis = true;
            this.labelFrom.BackColor = System.Drawing.Color.Transparent;
            this.labelFrom.ForeColor = System.Drawing.Color.White;
            this.labelFrom.Location = new System.Drawing.Point(13, 128);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new System.Drawing.Size(46, 13);
            this.labelFrom.TabIndex = 29;
            this.labelFrom.Text = "From";
            this.labelFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTo
            // 
            this.labelTo.AutoEllipsis = true;
            this.labelTo.BackColor = System.Drawing.Color.Transparent;
            this.labelTo.ForeColor = System.Drawing.Color.White;
            this.labelTo.Location = new System.Drawing.Point(268, 128);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(47, 13);
            this.labelTo.TabIndex = 30;
            this.labelTo.Text = "To";
            this.labelTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelFilters
            // 
            this.labelFilters.AutoSize = true;
            this.labelFilters.BackColor = System.Drawing.Color.Transparent;
            this.labelFilters.ForeColor = System.Drawing.Color.White;
            this.labelFilters.Location = new System.Drawing.Point(25, 68);
            this.labelFilters.Name = "labelFilters";
            this.labelFilters.Size = new System.Drawing.Size(34, 13);
            this.labelFilters.TabIndex = 26;
            this.labelFilters.Text = "Filters";
            // 
            // checkedListBoxFilters
            // 
            this.checkedListBoxFilters.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.checkedListBoxFilters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.checkedListBoxFilters.CheckOnClick = true;
            this.checkedListBoxFilters.ColumnWidth = 160;
            this.checkedListBoxFilters.ForeColor = System.Drawing.Color.White;
            this.checkedListBoxFilters.FormattingEnabled = true;
            this.checkedListBoxFilters.Items.AddRange(new object[] {
            "All",
            "Alarm",
            "VCA Alarm",
            "Intrusion Alarm",
            "Video Loss",
            "Motion",
            "Fan Failed",
            "Disk Failed",
            "User Locked at Device",
            "Disk Full",
            "Device Powered Up",
            "Illegal Access",
            "Custom",
            "Access Control",
            "Object Counting",
            "DeviceOffline",
            "DeviceOnline",
            "Other"});
            this.checkedListBoxFilters.Location = new System.Drawing.Point(65, 55);
            this.checkedListBoxFilters.MultiColumn = true;
            this.checkedListBoxFilters.Name = "checkedListBoxFilters";
            this.checkedListBoxFilters.Size = new System.Drawing.Size(836, 62);
            this.checkedListBoxFilters.TabIndex = 2;
            this.checkedListBoxFilters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxFilters_ItemCheck);
            // 
            // radioButtonViewAcknowledged
            // 
            this.radioButtonViewAcknowledged.AutoEllipsis = true;
            this.radioButtonViewAcknowledged.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonViewAcknowledged.ForeColor = System.Drawing.Color.White;
            this.radioButtonViewAcknowledged.Location = new System.Drawing.Point(9, 32);
            this.radioButtonViewAcknowledged.Name = "radioButtonViewAcknowledged";
            this.radioButtonViewAcknowledged.Size = new System.Drawing.Size(261, 17);
            this.radioButtonViewAcknowledged.TabIndex = 1;
            this.radioButtonViewAcknowledged.Text = "View Acknowledged";
            this.radioButtonViewAcknowledged.UseVisualStyleBackColor = false;
            this.radioButtonViewAcknowledged.CheckedChanged += new System.EventHandler(this.radioButtonViewAcknowledged_CheckedChanged);
            // 
            // radioButtonViewUnacknowledged
            // 
            this.radioButtonViewUnacknowledged.AutoEllipsis = true;
            this.radioButtonViewUnacknowledged.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonViewUnacknowledged.Checked = true;
            this.radioButtonViewUnacknowledged.ForeColor = System.Drawing.Color.White;
            this.radioButtonViewUnacknowledged.Location = new System.Drawing.Point(9, 8);
            this.radioButtonViewUnacknowledged.Name = "radioButtonViewUnacknowledged";
            this.radioButtonViewUnacknowledged.Size = new System.Drawing.Size(261, 17);
            this.radioButtonViewUnacknowledged.TabIndex = 0;
            this.radioButtonViewUnacknowledged.TabStop = true;
            this.radioButtonViewUnacknowledged.Text = "View Unacknowledged";
            this.radioButtonViewUnacknowledged.UseVisualStyleBackColor = false;
            this.radioButtonViewUnacknowledged.CheckedChanged += new System.EventHandler(this.radioButtonViewUnacknowledged_CheckedChanged);
            // 
            // buttonAcknowledgeAll
            // 
            this.buttonAcknowledgeAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAcknowledgeAll.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAcknowledgeAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonAcknowledgeAll.Location = new System.Drawing.Point(713, 6);
            this.buttonAcknowledgeAll.Name = "buttonAcknowledgeAll";
            this.buttonAcknowledgeAll.Size = new System.Drawing.Size(115, 21);
            this.buttonAcknowledgeAll.TabIndex = 6;
            this.buttonAcknowledgeAll.Text = "Acknowledge All";
            this.buttonAcknowledgeAll.UseVisualStyleBackColor = false;
            this.buttonAcknowledgeAll.Click += new System.EventHandler(this.buttonAcknowledgeAll_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.BackColor = System.Drawing.SystemColors.Control;
            this.buttonExport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonExport.Location = new System.Drawing.Point(28, 6);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(91, 21);
            this.buttonExport.TabIndex = 7;
            this.buttonExport.Text = "Export";
            this.buttonExport.UseVisualStyleBackColor = false;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.panelTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelTop.Controls.Add(this.radioButtonViewUnacknowledged);
            this.panelTop.Controls.Add(this.radioButtonViewAcknowledged);
            this.panelTop.Controls.Add(this.dateTimePickerTo);
            this.panelTop.Controls.Add(this.checkedListBoxFilters);
            this.panelTop.Controls.Add(this.dateTimePickerFrom);
            this.panelTop.Controls.Add(this.labelFilters);
            this.panelTop.Controls.Add(this.labelFrom);
            this.panelTop.Controls.Add(this.labelTo);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.ForeColor = System.Drawing.Color.White;
            this.panelTop.Location = new System.Drawing.Point(1, 1);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(923, 158);
            this.panelTop.TabIndex = 31;
            // 
            // panelBottom
            // 
            this.panelBottom.BackgroundImage = global::FenvoBex.TruNav.Client.Properties.Resources.Panel_Inactive;
            this.panelBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBottom.Controls.Add(this.buttonRefresh);
            this.panelBottom.Controls.Add(this.labelINotificationCount);
            this.panelBottom.Controls.Add(this.labelNotifications);
            this.panelBottom.Controls.Add(this.buttonExport);
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Controls.Add(this.buttonAcknowledgeAll);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(1, 603);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(923, 33);
            this.panelBottom.TabIndex = 32;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonRefresh.Location = new System.Drawing.Point(592, 6);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(115, 21);
            this.buttonRefresh.TabIndex = 10;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // labelINotificationCount
            // 
            this.labelINotificationCount.BackColor = System.Drawing.Color.Transparent;
            this.labelINotificationCount.ForeColor = System.Drawing.Color.White;
            this.labelINotificationCount.Location = new System.Drawing.Point(271, 10);
            this.labelINotificationCount.Name = "labelINotificationCount";
            this.labelINotificationCount.Size = new System.Drawing.Size(74, 13);
            this.labelINotificationCount.TabIndex = 9;
            this.labelINotificationCount.Text = "0";
            // 
            // labelNotifications
            // 
            this.labelNotifications.BackColor = System.Drawing.Color.Transparent;
            this.labelNotifications.ForeColor = System.Drawing.Color.White;
            this.labelNotifications.Location = new System.Drawing.Point(170, 10);
            this.labelNotifications.Name = "labelNotifications";
            this.labelNotifications.Size = new System.Drawing.Size(100, 13);
            this.labelNotifications.TabIndex = 8;
            this.labelNotifications.Text = "Notifications:";
            this.labelNotifications.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FormEventCenter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.ClientSize = new System.Drawing.Size(925, 637);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "FormEventCenter";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Event Center";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormNotifier_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.FormNotifier_VisibleChanged);
            this.panelMiddle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceEventCenter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataStore)).EndInit();
            // Sorted once the data set and the source have ended their initialization: Mono gives the
            // source its list only then.
            this.bindingSourceEventCenter.Sort = "_RlmDateTime DESC";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
