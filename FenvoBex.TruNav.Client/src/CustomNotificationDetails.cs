/*
 * Edits the list of custom notifications held by a SettingsCustomNotification object, where each
 * notification has a title, a timespan in seconds and a list of CustomNotificationCondition
 * entries, each naming a camera or an access-control door. Populate fills the VCA choices and the
 * notification combo box, and NotificationLoad copies the selected notification into the form:
 * each condition becomes a ListViewItem whose Tag holds a condition object, and selecting an item
 * loads its types into the Video or Access checkboxes. Checkbox and up-down handlers write
 * straight into the selected item's condition through NotificationSelectionUpdate, guarded by
 * _isLoadingData while the form sets controls itself. SaveData rebuilds the notification's
 * conditions from the list items, and SaveState then hands the settings object to the data store.
 */
namespace FenvoBex.TruNav.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using FenvoBex.Hal;
    using FenvoBex.TruNav.Common;

    /// <summary>
    /// UI for creating a custom notification
    /// </summary>
    public partial class CustomNotificationDetails : UserControl
    {
        /// <summary>
        /// Custom notification settings
        /// </summary>
        public SettingsCustomNotification _settingsCustomNotification;
        /// <summary>
        /// Maps the display text of each supported VCA notification type to the type itself; the
        /// checked list box holds only the text, so this dictionary turns an item back into a
        /// NotificationType. Dictionary.Add throws if two types share a display text.
        /// </summary>
        private readonly Dictionary<string, NotificationType> _vcaNotifications = new Dictionary<string, NotificationType>();
        /// <summary>
        /// True while the form sets checkboxes and up-downs from code, so handlers that fire as a
        /// side effect skip NotificationSelectionUpdate and do not write the loaded or cleared
        /// state back into the selected condition.
        /// </summary>
        private bool _isLoadingData;

        private ListViewItem SelectedItem
        {
            // The designer sets MultiSelect to false, so the first selected item is the only one;
            // null when nothing is selected, which most handlers use to return early.
            get => this.listViewCameras.SelectedItems.Count == 0 ? null : this.listViewCameras.SelectedItems[0];
        }

        /// <summary>
        /// Gets custom notification settings
        /// </summary>
        public SettingsCustomNotification NotificationSettings
        {
            // Reads the settings from the coordinator on first access and caches them in the
            // public field; later reads and SaveState use that same object, so edits made through
            // this property are what gets saved.
            get => this._settingsCustomNotification ?? (this._settingsCustomNotification = Builder.CoordinatorSettings.CustomNotificationGet());
        }

        private List<CustomNotification> CustomNotificationsList
        {
            get => this.NotificationSettings.CustomNotifications;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomNotificationDetails()
        {
            this.InitializeComponent();

            // A width of -2 makes the ListView size the last column to fill the remaining width;
            // listViewCameras_Resize repeats this whenever the list resizes.
            this.columnHeaderCamera.Width = -2;
            this.LocalizeControls();

            // Both group boxes are placed at the same spot so GroupBoxSwitch can show one or the
            // other there; the Video box is shown first.
            this.groupBoxAccess.Location = this.groupBoxVideo.Location;
            this.GroupBoxSwitch(false);
        }

        /// <summary>
        /// Replaces the designer's fixed English texts with localized strings from CoordinatorText,
        /// including tooltips and column headers.
        /// </summary>
        private void LocalizeControls()
        {
            this.toolTip.SetToolTip(this.buttonDelete, CoordinatorText.GetText(TextId.NavigatorNotificationDelete));
            this.toolTip.SetToolTip(this.buttonSave, CoordinatorText.GetText(TextId.NavigatorNotificationSaveCustom));
            this.labelSec.Text = CoordinatorText.GetText(TextId.NavigatorNotificationSc);
            this.labelTimeSpan.Text = CoordinatorText.GetText(TextId.NavigatorNotificationTimeSpan);
            this.labelCustomName.Text = CoordinatorText.GetText(TextId.NavigatorNotificationCustomName);
            this.labelTitle.Text = CoordinatorText.GetText(TextId.NavigatorNotificationTitle);
            this.labelInstructions1.Text = CoordinatorText.GetText(TextId.NavigatorNotificationCustomInstructions);
            this.checkBoxAlarm.Text = CoordinatorText.GetText(TextId.NotificationAlarm);
            this.checkBoxMotion.Text = CoordinatorText.GetText(TextId.NotificationMotion);
            this.checkBoxVcaAlarms.Text = CoordinatorText.GetText(TextId.NotificationVcaAlarms);
            this.checkBoxVideoloss.Text = CoordinatorText.GetText(TextId.NotificationVideoloss);
            this.columnHeaderCamera.Text = CoordinatorText.GetText(TextId.AdministrationColumnHeaderCamera);
            this.columnHeaderDevice.Text = CoordinatorText.GetText(TextId.AdministrationColumnHeaderDevice);

            this.checkBoxAccessDoorForcedOpen.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorForcedOpen);
            this.checkBoxAccessDoorHeldOpen.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorHeldOpen);
            this.checkBoxAccessDoorLocked.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorLocked);
            this.checkBoxAccessDoorLockedOut.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorLockedOut);
            this.checkBoxAccessDoorOffline.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorOffline);
            this.checkBoxAccessDoorTampered.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorTampered);
            this.checkBoxAccessDoorTamperedReader.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorTamperedReader);
            this.checkBoxAccessDoorUnlocked.Text = CoordinatorText.GetText(TextId.NotificationAccessControlDoorUnlocked);

            this.checkBoxObjectCounting.Text = CoordinatorText.GetText(TextId.ObjectCountingThreshold);
            this.checkBoxObjectCountingEntered.Text = CoordinatorText.GetText(TextId.ObjectCountingEnter);
            this.checkBoxObjectCountingOccupants.Text = CoordinatorText.GetText(TextId.ObjectCountingOccupants);
            this.checkBoxObjectCountingExit.Text = CoordinatorText.GetText(TextId.ObjectCountingExit);

            this.toolTip.SetToolTip(this.checkBoxObjectCountingEntered, CoordinatorText.GetText(TextId.ObjectCountingEnterToolTip));
            this.toolTip.SetToolTip(this.checkBoxObjectCountingOccupants, CoordinatorText.GetText(TextId.ObjectCountingOccupantsTooltip));

            this.toolTip.SetToolTip(this.numericUpDownEntered, CoordinatorText.GetText(TextId.ObjectCountingEnterToolTip));
            this.toolTip.SetToolTip(this.numericUpDownOccupants, CoordinatorText.GetText(TextId.ObjectCountingOccupantsTooltip));
            this.toolTip.SetToolTip(this.numericUpDownExit, CoordinatorText.GetText(TextId.ObjectCountingExitTooltip));


            this.buttonAdd.Text = CoordinatorText.GetText(TextId.GeneralControlAdd);
            this.buttonDelete.Text = CoordinatorText.GetText(TextId.GeneralControlDelete);
            this.buttonRemove.Text = CoordinatorText.GetText(TextId.GeneralControlRemove);
            this.buttonSave.Text = CoordinatorText.GetText(TextId.GeneralControlSave);
        }

        /// <summary>
        /// Populate custom notification
        /// </summary>
        public void Populate()
        {
            // The list box and the lookup dictionary are both cleared first so repeated calls,
            // such as from NotificationDelete, do not add the same entries again; a repeated key
            // would make Dictionary.Add throw.
            this.checkedListBoxVcaAlarms.Items.Clear();
            this._vcaNotifications.Clear();
            foreach (var t in Builder.CoordinatorHal.SupportedVcaNotificationTypes())
            {
                // NotificationType.Unknown is skipped so it never shows as a choice.
                if (t != NotificationType.Unknown)
                {
                    this._vcaNotifications.Add(VcaNotificationTypeConverter.GetDisplayText(t), t);
                    this.checkedListBoxVcaAlarms.Items.Add(VcaNotificationTypeConverter.GetDisplayText(t));
                }
            }
            // PopulateNotifications also clears the form, so the title, list and checkboxes are
            // empty before the first notification is loaded below.
            this.PopulateNotifications();

            if (this.NotificationSettings.CustomNotifications.Count > 0)
            {
                this.comboBoxNotifications.Enabled = true;
                // Setting SelectedIndex from code does not raise SelectionChangeCommitted, which
                // fires only for user changes, so NotificationLoad is called explicitly at the
                // end.
                this.comboBoxNotifications.SelectedIndex = 0;
                this.buttonDelete.Visible = true;
                this.buttonAdd.Visible = true;
            }
            else
            {
                // With no notifications the combo box is disabled and the New and Delete buttons
                // are hidden, leaving the form to edit a new notification; buttonSave_Click shows
                // the buttons again after a successful save.
                this.comboBoxNotifications.Enabled = false;
                this.buttonDelete.Visible = false;
                this.buttonAdd.Visible = false;
            }
            // With nothing selected, NotificationLoad only clears the form and returns.
            this.NotificationLoad();
        }

        private void PopulateNotifications()
        {
            // The data source is dropped before Items.Clear because a bound combo box does not
            // allow its Items collection to be changed directly.
            this.comboBoxNotifications.DataSource = null;
            this.comboBoxNotifications.Items.Clear();
            this.NotificationClear();
            if (this.CustomNotificationsList.Count == 0)
            {
                return;
            }

            // Each notification is keyed by itself with its title as the value; BindingSource
            // exposes the entries as KeyValuePair items, so DisplayMember "Value" shows the title
            // and ValueMember "Key" makes SelectedValue the CustomNotification object.
            var dataSource = new Dictionary<CustomNotification, string>();
            foreach (var notification in this.CustomNotificationsList)
            {
                dataSource.Add(notification, notification.Title);
            }
            this.comboBoxNotifications.DataSource = new BindingSource(dataSource, null);
            this.comboBoxNotifications.DisplayMember = "Value";
            this.comboBoxNotifications.ValueMember = "Key";
        }

        /// <summary>
        /// Save all data and settings
        /// </summary>
        public void SaveData()
        {
            // A selected index of -1 means the form holds a notification not yet in the settings,
            // so a new object is made; otherwise the selected notification is edited in place.
            CustomNotification notification = null;
            if (this.comboBoxNotifications.SelectedIndex == -1)
            {
                notification = new CustomNotification();
            }
            else
            {
                notification = this.comboBoxNotifications.SelectedValue as CustomNotification;
            }
            notification.Title = this.textBoxTitle.Text;
            notification.TimeSpanInSeconds = (int)this.numericUpDownTimespan.Value;
            // The conditions are replaced wholesale by the list items' Tag objects in list order,
            // so any condition not shown in the list, including ones NotificationLoad skipped, is
            // dropped here.
            notification.NotificationConditions.Clear();
            foreach (var item in this.listViewCameras.Items)
            {
                var notificationConditionItem = (item as ListViewItem).Tag as CustomNotificationCondition;
                notification.NotificationConditions.Add(notificationConditionItem);
            }
            // A whitespace-only title with an empty list ends the save without adding anything;
            // for an existing notification the title, timespan and conditions above have already
            // been written by this point.
            if (notification.Title.Trim().Length == 0 && this.listViewCameras.Items.Count == 0)
            {
                return;
            }
            // Only a new notification is appended; an existing one is the same object already held
            // in the list.
            if (this.comboBoxNotifications.SelectedIndex == -1)
            {
                this.NotificationSettings.CustomNotifications.Add(notification);
            }
            // Rebuilding the combo box picks up a changed title, and setting SelectedValue to the
            // saved object reselects it before NotificationLoad redraws the form from it.
            this.PopulateNotifications();
            this.comboBoxNotifications.SelectedValue = notification;
            this.NotificationLoad();
        }

        private void NotificationLoad()
        {
            // SelectedValue is the notification object bound in PopulateNotifications, or null
            // when nothing is selected or the combo box has no data source.
            var notification = this.comboBoxNotifications.SelectedValue as CustomNotification;
            this.NotificationClear();
            if (notification == null)
            {
                return;
            }
            this.textBoxTitle.Text = notification.Title;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside the designer range of
            // 1 to 60 seconds.
            this.numericUpDownTimespan.Value = notification.TimeSpanInSeconds;

            // The loop runs over a copy because video conditions whose device or camera no longer
            // exists are removed from the live list inside it.
            foreach (var n in notification.NotificationConditions.ToArray())
            {
                // Access-control conditions are looked up by panel id and then door id; if either
                // is gone the condition is only skipped, not removed, unlike the video branch
                // below.
                if (this.IsAccessControl(n))
                {
                    var panel = Builder.CoordinatorDataStore.AccessControlPanels.FirstOrDefault(item => item.Id == n.DeviceIdOrPanelId);
                    if (panel != null)
                    {
                        var door = panel.Doors.FirstOrDefault(item => item.Id == n.CameraIdOrDoorId);
                        if (door != null)
                        {
                            this.DoorAdd(door, n.NotificationTypes);
                        }
                    }

                    continue;
                }

                // For a video condition, a missing device or camera removes the condition from the
                // notification itself.
                var device = Builder.CoordinatorDataStore.GetDevice(n.DeviceIdOrPanelId);
                if (device == null)
                {
                    notification.NotificationConditions.Remove(n);
                    continue;
                }

                var camera = this.GetCamera(device, n.CameraIdOrDoorId);
                if (camera == null)
                {
                    notification.NotificationConditions.Remove(n);
                    continue;
                }

                // A camera that exists but has no node in the navigator is neither shown nor
                // removed; since SaveData rebuilds the conditions from the list, such a condition
                // is left out on the next save.
                if (Builder.Navigator.CameraNodeFind(camera.Id) != null)
                {
                    this.CameraAdd(camera, n);
                }
            }

            // Selecting the last item raises SelectedIndexChanged, which loads its types;
            // NotificationTypeSelectionLoad is then called again directly and returns at once when
            // the list is empty.
            if (this.listViewCameras.Items.Count != 0)
            {
                this.listViewCameras.Items[this.listViewCameras.Items.Count - 1].Selected = true;
            }
            this.NotificationTypeSelectionLoad();
        }

        private void NotificationDelete()
        {
            var notification = this.comboBoxNotifications.SelectedValue as CustomNotification;
            // List.Remove returns false rather than failing when the value is null; Populate then
            // rebuilds everything and loads the first remaining notification, if any.
            this.NotificationSettings.CustomNotifications.Remove(notification);
            this.Populate();
        }

        private void NotificationClear()
        {
            this.NotificationSelectionClear();
            this.listViewCameras.Items.Clear();
            this.textBoxTitle.Text = string.Empty;
            // 2 seconds matches the designer default for numericUpDownTimespan.
            this.numericUpDownTimespan.Value = 2;
        }

        /// <summary>
        /// Looks for the camera id first among the device's direct cameras, then under each
        /// encoder, then under each panoramic camera, returning the first match; null for a null
        /// device or no match.
        /// </summary>
        private Camera GetCamera(Device device, int cameraId)
        {
            if (device == null)
            {
                return null;
            }

            foreach (var camera in device.Cameras)
            {
                if (camera.Id == cameraId)
                {
                    return camera;
                }
            }
            foreach (var encoder in device.Encoders)
            {
                foreach (var camera in encoder.Cameras)
                {
                    if (camera.Id == cameraId)
                    {
                        return camera;
                    }
                }
            }
            foreach (var panoramicCamera in device.PanoramicCameras)
            {
                foreach (var camera in panoramicCamera.Cameras)
                {
                    if (camera.Id == cameraId)
                    {
                        return camera;
                    }
                }
            }
            return null;
        }

        private void listViewCameras_DragEnter(object sender, DragEventArgs e)
        {
            // Payloads are looked up by the full type name used as the data format; the drag is
            // accepted if a Camera, a CameraView or an AccessControlDoor is present. Duplicates
            // are refused later in DragOver.
            var camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            var cameraview = e.Data.GetData(typeof(CameraView).FullName) as CameraView;
            var door = e.Data.GetData(typeof(AccessControlDoor).FullName) as AccessControlDoor;
            if ((camera == null) && (cameraview == null) && (door == null))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.All;
        }

        private void listViewCameras_DragDrop(object sender, DragEventArgs e)
        {
            // A CameraView is tried first, then a Camera, then a door; the matching group box is
            // shown before the item is added, and the add selects the new item, which loads its
            // empty type selection.
            var cameraview = e.Data.GetData(typeof(CameraView).FullName) as CameraView;
            if (cameraview != null)
            {
                GroupBoxSwitch(false);
                this.CameraAdd(cameraview);
            }
            else
            {
                var camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
                if (camera != null)
                {
                    GroupBoxSwitch(false);
                    this.CameraAdd(camera);
                }
                else
                {
                    var door = e.Data.GetData(typeof(AccessControlDoor).FullName) as AccessControlDoor;
                    if (door != null)
                    {
                        GroupBoxSwitch(true);
                        this.DoorAdd(door);
                    }
                }
            }
        }

        /// <summary>
        /// The Video and Access group boxes share one location, so exactly one is visible: Access
        /// for a door condition, Video otherwise.
        /// </summary>
        private void GroupBoxSwitch(bool isAccessControl)
        {
            this.groupBoxVideo.Visible = !isAccessControl;
            this.groupBoxAccess.Visible = isAccessControl;
        }

        /// <summary>
        /// Refuses a drop of a camera or door already in the list, keeping one item per camera or
        /// door; a payload with only a CameraView keeps the effect set in DragEnter.
        /// </summary>
        private void listViewCameras_DragOver(object sender, DragEventArgs e)
        {
            var camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            if (camera != null)
            {
                e.Effect = this.ListContainsCamera(camera) ? DragDropEffects.None : DragDropEffects.All;
            }
            else
            {
                var door = e.Data.GetData(typeof(AccessControlDoor).FullName) as AccessControlDoor;
                if (door != null)
                {
                    e.Effect = this.ListContainsDoor(door) ? DragDropEffects.None : DragDropEffects.All;
                }
            }
        }

        private void CameraAdd(Camera camera)
        {
            var lvi = new ListViewItem(camera.Device.Title);
            lvi.SubItems.Add(camera.Title);
            // A new condition starts with an empty type list, so ValidateData rejects the save
            // until at least one type is checked for it.
            lvi.Tag = new CustomNotificationCondition(camera.Device, camera, new List<NotificationType>());
            this.listViewCameras.Items.Add(lvi);
            // The new item is the last one; selecting it raises SelectedIndexChanged so the form
            // shows its settings at once.
            this.listViewCameras.Items[this.listViewCameras.Items.Count - 1].Selected = true;
        }

        private void DoorAdd(AccessControlDoor door)
        {
            var lvi = new ListViewItem(door.Panel.Title);
            lvi.SubItems.Add(door.Title);
            lvi.Tag = new CustomNotificationCondition(door.Panel, door, new List<NotificationType>());
            this.listViewCameras.Items.Add(lvi);
            this.listViewCameras.Items[this.listViewCameras.Items.Count - 1].Selected = true;
        }

        /// <summary>
        /// Rebuilds a stored condition for display: a fresh CustomNotificationCondition is made
        /// from the current camera and device, and the stored types and the three object-counting
        /// thresholds are carried over. Unlike the drag-and-drop overload it does not select the
        /// new item.
        /// </summary>
        private void CameraAdd(Camera camera, CustomNotificationCondition condition)
        {
            if (camera == null)
            {
                return;
            }

            var lvi = new ListViewItem(camera.Device.Title);
            lvi.SubItems.Add(camera.Title);
            var customNotificationCondition = new CustomNotificationCondition(camera.Device, camera, condition.NotificationTypes);
            customNotificationCondition.ObjectCountingEnterThreshold = condition.ObjectCountingEnterThreshold;
            customNotificationCondition.ObjectCountingAvailableThreshold = condition.ObjectCountingAvailableThreshold;
            customNotificationCondition.ObjectCountingExitThreshold = condition.ObjectCountingExitThreshold;
            lvi.Tag = customNotificationCondition;
            this.listViewCameras.Items.Add(lvi);
        }

        /// <summary>
        /// Counterpart of CameraAdd for a stored door condition; the type list passed in is given
        /// to the new condition, and the item is not selected.
        /// </summary>
        private void DoorAdd(AccessControlDoor door, List<NotificationType> notificationTypes)
        {
            if (door == null)
            {
                return;
            }
            var lvi = new ListViewItem(door.Panel.Title);
            lvi.SubItems.Add(door.Title);
            lvi.Tag = new CustomNotificationCondition(door.Panel, door, notificationTypes);
            this.listViewCameras.Items.Add(lvi);
        }

        /// <summary>
        /// Compares ids only with non-access-control conditions, so a door whose id equals the
        /// camera id does not count as a match; ListContainsDoor below does the same for doors.
        /// </summary>
        private bool ListContainsCamera(Camera camera)
        {
            foreach (var item in this.listViewCameras.Items)
            {
                var notificationConditionItem = (item as ListViewItem).Tag as CustomNotificationCondition;
                if (!IsAccessControl(notificationConditionItem))
                {
                    if (notificationConditionItem.CameraIdOrDoorId == camera.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool ListContainsDoor(AccessControlDoor door)
        {
            foreach (var item in this.listViewCameras.Items)
            {
                var notificationConditionItem = (item as ListViewItem).Tag as CustomNotificationCondition;
                if (IsAccessControl(notificationConditionItem))
                {
                    if (notificationConditionItem.CameraIdOrDoorId == door.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void listViewCameras_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the selection is cleared; then the checkboxes
            // keep showing the last item's state.
            if (this.SelectedItem == null)
            {
                return;
            }
            // The clear runs with _isLoadingData set, so unchecking boxes does not strip types
            // from the newly selected condition before its own types are loaded.
            this.NotificationSelectionClear();
            this.NotificationTypeSelectionLoad();
        }

        private void listViewCameras_Resize(object sender, EventArgs e)
        {
            // Reapplies the fill width of -2 to the camera column after a resize.
            this.columnHeaderCamera.Width = -2;
        }

        /// <summary>
        /// The Delete key removes the selected item; unlike buttonRemove_Click it leaves the
        /// checkboxes as they are.
        /// </summary>
        private void listViewCameras_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
            {
                return;
            }
            if (this.SelectedItem == null)
            {
                return;
            }
            this.listViewCameras.Items.Remove(this.SelectedItem);
        }

        /// <summary>
        /// Shows the group box for the selected item's kind and, when the condition has types,
        /// checks the matching boxes with _isLoadingData set so the handlers that fire do not write
        /// back into the condition. Callers clear the boxes first, since the video loader only ever
        /// checks boxes.
        /// </summary>
        private void NotificationTypeSelectionLoad()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            var accessNotification = this.SelectedItem.Tag as CustomNotificationCondition;

            // DETERMINE IF THE NOTIFICATION IS ACCESS CONTROL
            GroupBoxSwitch(this.IsAccessControl(accessNotification));
            // With no types yet, the boxes stay as the preceding NotificationSelectionClear or
            // NotificationClear left them.
            if (accessNotification == null || accessNotification.NotificationTypes.Count == 0)
            {
                return;
            }
            this._isLoadingData = true;

            // Determine if it is an Access control notification
            if (this.IsAccessControl(accessNotification))
            {
                this.NotificationsLoadAccess(accessNotification);
            }
            else
            {
                // If its not
                this.NotificationsLoadVideo(accessNotification);
            }
            this._isLoadingData = false;
        }

        /// <summary>
        /// The kind is taken from the first type's enum name when there is one:
        /// AccessControlDoorLocked becomes ACCESSCONTROLDOORLOCKED, which contains ACCESS, while
        /// Motion does not. Only with an empty type list does the condition's own IsAccessControl
        /// flag decide. Only the first type is examined.
        /// </summary>
        private bool IsAccessControl(CustomNotificationCondition condition)
        {
            if (condition.NotificationTypes.Count > 0)
            {
                return condition.NotificationTypes[0].ToString().ToUpperInvariant().Contains("ACCESS");
            }
            return condition.IsAccessControl;
        }

        /// <summary>
        /// Each of the door checkboxes read here is set from whether its type is in the list, both
        /// on and off.
        /// </summary>
        private void NotificationsLoadAccess(CustomNotificationCondition accessNotification)
        {
            GroupBoxSwitch(true);

            this.checkBoxAccessDoorForcedOpen.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorForcedOpen);
            this.checkBoxAccessDoorHeldOpen.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorHeldOpen);
            this.checkBoxAccessDoorLocked.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorLocked);
            this.checkBoxAccessDoorLockedOut.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorLockedOut);
            this.checkBoxAccessDoorOffline.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorOffline);
            this.checkBoxAccessDoorTampered.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorTampered);
            this.checkBoxAccessDoorTamperedReader.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorTamperedReader);
            this.checkBoxAccessDoorUnlocked.Checked = accessNotification.NotificationTypes.Contains(NotificationType.AccessControlDoorUnlocked);
        }

        /// <summary>
        /// Only checks boxes and never unchecks them, relying on the caller having cleared them.
        /// </summary>
        private void NotificationsLoadVideo(CustomNotificationCondition notificationCondition)
        {
            GroupBoxSwitch(false); // Display video Groupbox

            if (notificationCondition.NotificationTypes.Contains(NotificationType.Alarm))
            {
                this.checkBoxAlarm.Checked = true;
            }
            if (notificationCondition.NotificationTypes.Contains(NotificationType.Videoloss))
            {
                this.checkBoxVideoloss.Checked = true;
            }
            if (notificationCondition.NotificationTypes.Contains(NotificationType.Motion))
            {
                this.checkBoxMotion.Checked = true;
            }
            if (notificationCondition.NotificationTypes.Contains(NotificationType.ObjectCounting))
            {
                // Checking the master box first matters: its handler calls
                // EnableObjectCountingParameters(true), which checks all three sub-boxes, and the
                // next three lines then uncheck those whose threshold is not positive. A threshold
                // of -1 means off, as written by NotificationSelectionUpdate. Example: Enter 5,
                // Available -1, Exit 3 leaves Enter checked at 5, Occupants unchecked and reset to
                // 1, and Exit checked at 3.
                this.checkBoxObjectCounting.Checked = true;
                this.checkBoxObjectCountingEntered.Checked = notificationCondition.ObjectCountingEnterThreshold > 0;
                this.checkBoxObjectCountingOccupants.Checked = notificationCondition.ObjectCountingAvailableThreshold > 0;
                this.checkBoxObjectCountingExit.Checked = notificationCondition.ObjectCountingExitThreshold > 0;
                // Values are set only for positive thresholds; NumericUpDown.Value throws for
                // anything outside 1 to 10000.
                if (notificationCondition.ObjectCountingEnterThreshold > 0)
                {
                    this.numericUpDownEntered.Value = notificationCondition.ObjectCountingEnterThreshold;
                }

                if (notificationCondition.ObjectCountingAvailableThreshold > 0)
                {
                    this.numericUpDownOccupants.Value = notificationCondition.ObjectCountingAvailableThreshold;
                }

                if (notificationCondition.ObjectCountingExitThreshold > 0)
                {
                    this.numericUpDownExit.Value = notificationCondition.ObjectCountingExitThreshold;
                }
            }

            // Each list entry is mapped back through _vcaNotifications; the master VCA box is
            // checked when any entry matches, which also enables the list through its handler.
            for (var i = 0; i < this.checkedListBoxVcaAlarms.Items.Count; i++)
            {
                var type = this._vcaNotifications[this.checkedListBoxVcaAlarms.Items[i].ToString()];
                if (notificationCondition.NotificationTypes.Contains(type))
                {
                    this.checkedListBoxVcaAlarms.SetItemChecked(i, true);
                    this.checkBoxVcaAlarms.Checked = true;
                }
                else
                {
                    this.checkedListBoxVcaAlarms.SetItemChecked(i, false);
                }
            }
        }

        /// <summary>
        /// Resets every checkbox, the VCA list and the object-counting controls; the _isLoadingData
        /// guard stops the handler calls this triggers from removing types from the selected
        /// condition.
        /// </summary>
        private void NotificationSelectionClear()
        {
            this._isLoadingData = true;
            this.checkBoxAlarm.Checked = false;
            this.checkBoxVideoloss.Checked = false;
            this.checkBoxMotion.Checked = false;
            this.checkBoxVcaAlarms.Checked = false;

            this.checkBoxAccessDoorForcedOpen.Checked = false;
            this.checkBoxAccessDoorHeldOpen.Checked = false;
            this.checkBoxAccessDoorLocked.Checked = false;
            this.checkBoxAccessDoorLockedOut.Checked = false;
            this.checkBoxAccessDoorOffline.Checked = false;
            this.checkBoxAccessDoorTampered.Checked = false;
            this.checkBoxAccessDoorTamperedReader.Checked = false;
            this.checkBoxAccessDoorUnlocked.Checked = false;

            for (var i = 0; i < this.checkedListBoxVcaAlarms.Items.Count; i++)
            {
                this.checkedListBoxVcaAlarms.SetItemChecked(i, false);
            }
            // Also disables the threshold panel and resets the three up-downs to their minimum of
            // 1.
            this.EnableObjectCountingParameters(false);
            this._isLoadingData = false;
        }

        /// <summary>
        /// Save Custom Notification settings
        /// </summary>
        public void SaveState()
        {
            // Saves the form into the settings object without running ValidateData, then passes
            // the cached settings field, not the NotificationSettings property, to the data store.
            this.SaveData();
            Builder.CoordinatorDataStore.Settings.CustomNotificationSet(this._settingsCustomNotification);
        }

        /// <summary>
        /// Central write path from the controls to the selected item's condition; does nothing
        /// while loading or with no selection. Checking a type adds it once, and if object counting
        /// is on the three thresholds are refreshed from the up-downs on any checked type, with -1
        /// for an unchecked sub-box. Example: Enter checked at 12, Occupants unchecked, Exit
        /// checked at 4 gives 12, -1 and 4. Unchecking removes the type, and unchecking
        /// ObjectCounting sets all three thresholds to -1.
        /// </summary>
        private void NotificationSelectionUpdate(NotificationType type, bool isChecked)
        {
            if (this._isLoadingData)
            {
                return;
            }
            if (this.SelectedItem == null)
            {
                return;
            }
            var notificationData = this.SelectedItem.Tag as CustomNotificationCondition;
            if (isChecked)
            {
                if (!notificationData.NotificationTypes.Contains(type))
                {
                    notificationData.NotificationTypes.Add(type);
                }

                if (this.checkBoxObjectCounting.Checked)
                {
                    if (this.checkBoxObjectCountingEntered.Checked)
                    {
                        notificationData.ObjectCountingEnterThreshold = (int)this.numericUpDownEntered.Value;
                    }
                    else
                    {
                        notificationData.ObjectCountingEnterThreshold = -1;
                    }
                    if (this.checkBoxObjectCountingOccupants.Checked)
                    {
                        notificationData.ObjectCountingAvailableThreshold = (int)this.numericUpDownOccupants.Value;
                    }
                    else
                    {
                        notificationData.ObjectCountingAvailableThreshold = -1;
                    }

                    if (this.checkBoxObjectCountingExit.Checked)
                    {
                        notificationData.ObjectCountingExitThreshold = (int)this.numericUpDownExit.Value;
                    }
                    else
                    {
                        notificationData.ObjectCountingExitThreshold = -1;
                    }
                }
            }
            else
            {
                if (notificationData.NotificationTypes.Contains(type))
                {
                    notificationData.NotificationTypes.Remove(type);
                }
                if (type == NotificationType.ObjectCounting)
                {
                    notificationData.ObjectCountingEnterThreshold = -1;
                    notificationData.ObjectCountingAvailableThreshold = -1;
                    notificationData.ObjectCountingExitThreshold = -1;
                }
            }
        }

        /// <summary>
        /// Shared by the door checkboxes subscribed in the designer; the type comes from the
        /// checkbox Tag through Enum.Parse, so each Tag must be an exact NotificationType member
        /// name or Enum.Parse throws. With no item selected the box is forced back off; that change
        /// raises this handler again, and NotificationSelectionUpdate returns early because there
        /// is no selection.
        /// </summary>
        private void checkBoxAccessNotifications_CheckStateChanged(object sender, EventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (this.SelectedItem == null)
            {
                checkbox.Checked = false;
            }
            var type = (NotificationType)Enum.Parse(typeof(NotificationType), checkbox.Tag.ToString());
            this.NotificationSelectionUpdate(type, checkbox.Checked);
        }

        /// <summary>
        /// Same pattern as the door handler for the fixed Alarm type; the Videoloss and Motion
        /// handlers below work the same way.
        /// </summary>
        private void checkBoxAlarm_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SelectedItem == null)
            {
                this.checkBoxAlarm.Checked = false;
            }
            this.NotificationSelectionUpdate(NotificationType.Alarm, this.checkBoxAlarm.Checked);
        }

        private void checkBoxVideoloss_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SelectedItem == null)
            {
                this.checkBoxVideoloss.Checked = false;
            }
            this.NotificationSelectionUpdate(NotificationType.Videoloss, this.checkBoxVideoloss.Checked);
        }

        private void checkBoxMotion_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SelectedItem == null)
            {
                this.checkBoxMotion.Checked = false;
            }
            this.NotificationSelectionUpdate(NotificationType.Motion, this.checkBoxMotion.Checked);
        }

        /// <summary>
        /// Wired to CheckStateChanged. The list is enabled only while the master box is checked;
        /// when the user unchecks it, every item is unchecked and each resulting ItemCheck removes
        /// that item's type from the condition. The master box has no type of its own.
        /// </summary>
        private void checkBoxVcaAlarms_CheckedChanged(object sender, EventArgs e)
        {
            if (this.SelectedItem == null)
            {
                this.checkBoxVcaAlarms.Checked = false;
            }
            this.checkedListBoxVcaAlarms.Enabled = this.checkBoxVcaAlarms.Checked;
            if (this._isLoadingData)
            {
                return;
            }
            if (!this.checkBoxVcaAlarms.Checked)
            {
                for (var i = 0; i < this.checkedListBoxVcaAlarms.Items.Count; i++)
                {
                    this.checkedListBoxVcaAlarms.SetItemChecked(i, this.checkBoxVcaAlarms.Checked);
                }
            }
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so NewValue is the state being set
        /// while GetItemCheckState still reports the old one for e.Index.
        /// </summary>
        private void checkedListBoxVcaAlarms_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this._isLoadingData)
            {
                return;
            }
            var isChecked = (e.NewValue == CheckState.Checked);
            var type = this._vcaNotifications[this.checkedListBoxVcaAlarms.Items[e.Index].ToString()];

            // VcaObjectCounting entries are ignored here and never written to the condition.
            if (type == NotificationType.VcaObjectCounting)
            {
                return;
            }

            this.NotificationSelectionUpdate(type, isChecked);

            // When an item is unchecked, the loop looks for any other checked item, skipping
            // e.Index, whose old Checked state is still reported; e.NewValue == 0 is
            // CheckState.Unchecked. Example: with Cross Line and Face Detection checked,
            // unchecking Face Detection finds Cross Line and keeps the master box on; with only
            // Face Detection checked, the master box is unchecked.
            if (!isChecked)
            {
                for (var i = 0; i < this.checkedListBoxVcaAlarms.Items.Count; ++i)
                {
                    if ((i == e.Index) && (e.NewValue == 0))
                    {
                        continue;
                    }

                    if (this.checkedListBoxVcaAlarms.GetItemCheckState(i) == CheckState.Checked)
                    {
                        return;
                    }
                }
                this.checkBoxVcaAlarms.Checked = false;
            }
        }

        /// <summary>
        /// Saves only after ValidateData passes; the New and Delete buttons become visible because
        /// at least one notification now exists.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (!this.ValidateData())
            {
                return;
            }
            this.SaveData();

            this.buttonDelete.Visible = true;
            this.buttonAdd.Visible = true;
        }

        /// <summary>
        /// Is it a new notification?
        /// </summary>
        public bool IsNewCustomNotification()
        {
            // True only when no notification is selected and no camera or door has been added; a
            // typed title alone does not count.
            return this.comboBoxNotifications.SelectedIndex == -1 && this.listViewCameras.Items.Count == 0;
        }


        /// <summary>
        /// Validate the Custom Notification settings entered
        /// </summary>
        public bool ValidateData()
        {
            // Checks run in order and stop at the first failure, each showing its own message box:
            // unique title, non-empty title, at least one list item, and at least one type per
            // item. The empty-title test compares with string.Empty, so a title of spaces passes
            // it.
            if (!this.IsUniqueTitle())
            {
                return false;
            }
            if (this.textBoxTitle.Text == string.Empty)
            {
                MessageBox.Show("Title should not be empty");
                return false;
            }
            if (this.listViewCameras.Items.Count == 0)
            {
                MessageBox.Show("Choose at least one camera/door for notifications");
                return false;
            }
            foreach (var item in this.listViewCameras.Items)
            {
                var notificationConditionItem = (item as ListViewItem).Tag as CustomNotificationCondition;
                if (notificationConditionItem.NotificationTypes.Count == 0)
                {
                    MessageBox.Show("Select at least one notification type for each camera/door");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Titles are compared with string ==, which is ordinal and case-sensitive, so "Lobby" and
        /// "lobby" count as different. A new notification must differ from every stored title; an
        /// existing one is compared with all others but itself, so saving it with its title
        /// unchanged passes.
        /// </summary>
        private bool IsUniqueTitle()
        {
            if (this.comboBoxNotifications.SelectedIndex == -1)
            {
                foreach (var customNotification in this.CustomNotificationsList)
                {
                    if (customNotification.Title == this.textBoxTitle.Text)
                    {
                        MessageBox.Show("Title should be unique");
                        return false;
                    }
                }
            }
            else
            {
                foreach (var customNotification in this.CustomNotificationsList)
                {
                    if ((this.comboBoxNotifications.SelectedValue as CustomNotification) == customNotification)
                    {
                        continue;
                    }

                    if (customNotification.Title == this.textBoxTitle.Text)
                    {
                        MessageBox.Show("Title should be unique");
                        return false;
                    }
                }
            }
            return true;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            this.NotificationDelete();
        }

        /// <summary>
        /// Raised only by user selection; -1 clears the form and hides Delete, otherwise the chosen
        /// notification is loaded.
        /// </summary>
        private void comboBoxNotifications_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (this.comboBoxNotifications.SelectedIndex == -1)
            {
                this.NotificationClear();
                this.buttonDelete.Visible = false;
                return;
            }
            this.NotificationLoad();
            this.buttonDelete.Visible = true;
        }

        /// <summary>
        /// Removes the selected item and its condition from the list only; the notification loses
        /// the condition on the next SaveData. NotificationSelectionClear then resets the boxes.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (this.listViewCameras.SelectedItems.Count == 0)
            {
                return;
            }

            foreach (ListViewItem item in this.listViewCameras.SelectedItems)
            {
                this.listViewCameras.Items.Remove(item);
            }
            this.NotificationSelectionClear();
        }

        /// <summary>
        /// Starts a new notification. If the form already holds unsaved input for a new one, with
        /// nothing selected but items or a title present, the user must confirm discarding it, and
        /// No keeps it.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (this.comboBoxNotifications.SelectedIndex == -1)
            {
                if ((this.listViewCameras.Items.Count > 0) || (this.textBoxTitle.Text != string.Empty))
                {
                    if (MessageBox.Show(CoordinatorText.GetText(TextId.NavigatorNotificationDiscard), CoordinatorText.GetText(TextId.NavigatorNotificationDiscardTitle),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            // Setting SelectedIndex to -1 from code does not raise SelectionChangeCommitted, so
            // the form is cleared explicitly; SaveData will then treat the next save as new.
            this.comboBoxNotifications.SelectedIndex = -1;
            this.NotificationClear();
            this.comboBoxNotifications.Enabled = true;
        }

        /// <summary>
        /// The three sub-box handlers share one pattern: UpdateObjectCountingStatus syncs the
        /// up-downs and may turn the master box off, and the thresholds are then written using the
        /// master box's state.
        /// </summary>
        private void checkBoxObjectCounterAvailable_CheckStateChanged(object sender, EventArgs e)
        {
            this.UpdateObjectCountingStatus();
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);
        }

        private void checkBoxObjectCounterEnter_CheckStateChanged(object sender, EventArgs e)
        {
            this.UpdateObjectCountingStatus();
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);

        }

        private void checkBoxObjectCountingExit_CheckStateChanged(object sender, EventArgs e)
        {
            this.UpdateObjectCountingStatus();
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);

        }

        /// <summary>
        /// Forces the box off when no item is selected, then toggles all three sub-boxes with it
        /// before recording the type.
        /// </summary>
        private void checkBoxObjectCounting_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.SelectedItem == null)
            {
                this.checkBoxObjectCounting.Checked = false;
            }
            this.EnableObjectCountingParameters(this.checkBoxObjectCounting.Checked);
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);
        }

        /// <summary>
        /// Setting the sub-boxes raises their handlers, which run UpdateObjectCountingStatus and
        /// write thresholds unless loading. Disabling also resets the three up-downs to their
        /// minimum of 1.
        /// </summary>
        private void EnableObjectCountingParameters(bool isEnable)
        {
            this.panelObjectCounterThreshold.Enabled = isEnable;
            // When called from checkBoxObjectCounting's handler the master box already holds this
            // value, so assigning it raises no further event.
            this.checkBoxObjectCounting.Checked = isEnable;
            this.checkBoxObjectCountingEntered.Checked = isEnable;
            this.checkBoxObjectCountingOccupants.Checked = isEnable;
            this.checkBoxObjectCountingExit.Checked = isEnable;
            if (!isEnable)
            {
                this.numericUpDownEntered.Value = this.numericUpDownEntered.Minimum;
                this.numericUpDownOccupants.Value = this.numericUpDownOccupants.Minimum;
                this.numericUpDownExit.Value = this.numericUpDownExit.Minimum;
            }
        }

        /// <summary>
        /// Each up-down is enabled only with its sub-box, and an unchecked sub-box resets its value
        /// to 1. When all three are off the master box is turned off, which through its handler
        /// disables the panel and removes ObjectCounting from the condition.
        /// </summary>
        private void UpdateObjectCountingStatus()
        {
            this.numericUpDownOccupants.Enabled = this.checkBoxObjectCountingOccupants.Checked;
            this.numericUpDownEntered.Enabled = this.checkBoxObjectCountingEntered.Checked;
            this.numericUpDownExit.Enabled = this.checkBoxObjectCountingExit.Checked;

            if (!this.checkBoxObjectCountingEntered.Checked)
            {
                this.numericUpDownEntered.Value = this.numericUpDownEntered.Minimum;
            }
            if (!this.checkBoxObjectCountingOccupants.Checked)
            {
                this.numericUpDownOccupants.Value = this.numericUpDownOccupants.Minimum;
            }
            if (!this.checkBoxObjectCountingExit.Checked)
            {
                this.numericUpDownExit.Value = this.numericUpDownExit.Minimum;
            }
            // The non-short-circuit & evaluates all three operands; having no side effects, it
            // gives the same result as &&.
            if (!this.checkBoxObjectCountingEntered.Checked &
                !this.checkBoxObjectCountingOccupants.Checked &
                !this.checkBoxObjectCountingExit.Checked)
            {
                this.checkBoxObjectCounting.Checked = false;
            }
        }

        /// <summary>
        /// Any value change, including resets to the minimum made from code, rewrites the
        /// thresholds while object counting is on; the Occupants and Exit handlers below do the
        /// same.
        /// </summary>
        private void numericUpDownEnter_ValueChanged(object sender, EventArgs e)
        {
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);
        }

        private void numericUpDownAvailable_ValueChanged(object sender, EventArgs e)
        {
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);
        }

        private void numericUpDownExit_ValueChanged(object sender, EventArgs e)
        {
            this.NotificationSelectionUpdate(NotificationType.ObjectCounting, this.checkBoxObjectCounting.Checked);
        }
    }
}
