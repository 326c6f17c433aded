/*
 * Shows one item's permissions as grid rows and turns user edits into events. Ticking a row raises
 * PermissionChanged with the row's code and Allow or Deny, the "Allow all" box raises
 * PermissionsCheckedAll, and the override box raises PermissionsOverrideStatusRequested. Changes
 * made from code run through SetWithoutEvents, which clears a shared flag that every handler
 * checks, so refilling rows or setting a box never comes back as a user edit. Each row keeps its
 * permission code in its Tag, which the change handler and row selection read back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The permissions of the item selected in the permission navigator, one row each: a ticked
    /// box allows, a cleared one denies. In the hybrid model a user may override the permissions
    /// of their groups for an item.
    /// </summary>
    public partial class PermissionListControl : UserControl
    {
        public delegate void PermissionChangedHandler(PermissionListControl sender, PermissionCodeEnum permission, AuthorizationCodeEnum permissionValue);
        public delegate void CheckedHandler(bool isChecked);

        public event PermissionChangedHandler PermissionChanged;
        public event CheckedHandler PermissionsCheckedAll;
        public event CheckedHandler PermissionsOverrideStatusRequested;

        /// <summary>
        /// Every handler checks this flag; it is false only while SetWithoutEvents runs an action.
        /// </summary>
        private bool _raiseEvents = true;

        public PermissionListControl()
        {
            InitializeComponent();
        }

        public PermissionDisplayView DisplayView { get; set; }

        public bool GroupPermissionOverrideChecked
        {
            get { return checkBoxOverride.Checked; }
            // Setting this from code goes through SetWithoutEvents, so it does not raise
            // PermissionsOverrideStatusRequested.
            set { SetWithoutEvents(() => checkBoxOverride.Checked = value); }
        }

        public bool GroupPermissionOverrideVisible
        {
            get { return checkBoxOverride.Visible; }
            set { checkBoxOverride.Visible = value; }
        }

        public bool GroupPermissionsOverrideEnabled
        {
            get { return checkBoxOverride.Enabled; }
            set { checkBoxOverride.Enabled = value; }
        }

        /// <summary>
        /// A user's own permissions can be edited unless they follow their groups (override
        /// status false).
        /// </summary>
        public void ApplyState(bool? overrideStatus, PermissionsModelEnum permissionModel)
        {
            // A null status leaves the box cleared and the rows editable. True ticks the box and
            // keeps the rows editable. False clears the box and disables both the grid and "Allow
            // all".
            GroupPermissionOverrideChecked = overrideStatus == true;
            SetEnabledState(overrideStatus != false);
        }

        public void SetEnabledState(bool enabled)
        {
            dataGridView.Enabled = enabled;
            checkBoxAll.Enabled = enabled;
        }

        public void Clear()
        {
            dataGridView.Rows.Clear();
        }

        public void UncheckAllallowBoxWithoutEvent()
        {
            SetWithoutEvents(() => checkBoxAll.Checked = false);
        }

        public void UpdatePermissionsList(Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> permissions)
        {
            SetWithoutEvents(() =>
            {
                // Rows are rebuilt rather than updated, so the grid matches the dictionary's keys
                // and order exactly.
                dataGridView.Rows.Clear();
                foreach (var permission in permissions)
                {
                    // Only Allow ticks the box; any other value shows as cleared.
                    int index = dataGridView.Rows.Add(EnumNames.First(permission.Key), permission.Value == AuthorizationCodeEnum.Allow);
                    // CellValueChanged and SelectSinglePermissionRow cast this Tag back to a
                    // permission code.
                    dataGridView.Rows[index].Tag = permission.Key;
                }
            });
        }

        /// <summary>
        /// Shows the permissions of a node just selected: its rows are built anew, since each kind of
        /// node has its own permissions.
        /// </summary>
        public void RefreshPermissionsList(Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> permissions)
        {
            UpdatePermissionsList(permissions);
        }

        public void SelectSinglePermissionRow(PermissionCodeEnum permission)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Selects the matching row and deselects all others; if no row matches, no row is
                // left selected.
                row.Selected = (PermissionCodeEnum)row.Tag == permission;
            }
        }

        private void SetWithoutEvents(Action action)
        {
            _raiseEvents = false;
            // The finally restores the flag even if the action throws, so events are not left
            // switched off.
            try
            {
                action();
            }
            finally
            {
                _raiseEvents = true;
            }
        }

        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a tick at once, so CellValueChanged reports it.
            if (dataGridView.IsCurrentCellDirty)
            {
                // A check box cell otherwise stays dirty until it loses focus; committing here
                // makes CellValueChanged fire on the click itself.
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header cells (row -1), the name column, changes made from code, and the case
            // where nothing is subscribed.
            if (!_raiseEvents || e.RowIndex < 0 || e.ColumnIndex != columnAllow.Index || PermissionChanged == null)
            {
                return;
            }
            var row = dataGridView.Rows[e.RowIndex];
            // true.Equals maps a null or unticked cell to Deny.
            var value = true.Equals(row.Cells[columnAllow.Index].Value) ? AuthorizationCodeEnum.Allow : AuthorizationCodeEnum.Deny;
            PermissionChanged(this, (PermissionCodeEnum)row.Tag, value);
        }

        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            if (_raiseEvents && PermissionsCheckedAll != null)
            {
                PermissionsCheckedAll(checkBoxAll.Checked);
            }
        }

        private void checkBoxOverride_CheckedChanged(object sender, EventArgs e)
        {
            if (_raiseEvents && PermissionsOverrideStatusRequested != null)
            {
                PermissionsOverrideStatusRequested(checkBoxOverride.Checked);
            }
        }
    }
}
