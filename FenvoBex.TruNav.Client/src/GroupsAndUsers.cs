using System;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The groups and users tab of the settings: pick a user (or, in the advanced permission
    /// model, a group) on the left and edit its permissions on the right. Each user or group
    /// that was opened is saved with the settings.
    /// </summary>
    public partial class GroupsAndUsers : UserControl
    {
        private readonly System.Collections.Generic.List<object> _opened = new System.Collections.Generic.List<object>();

        public GroupsAndUsers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Groups are listed only in the advanced permission model.
        /// </summary>
        public bool GroupsVisible
        {
            get { return radioButtonGroups.Visible; }
            set
            {
                radioButtonGroups.Visible = value;
                if (!value)
                {
                    radioButtonUsers.Checked = true;
                }
            }
        }

        /// <summary>
        /// Lists the users or groups and opens the first of them.
        /// </summary>
        public void Populate()
        {
            if (radioButtonGroups.Checked)
            {
                RefreshGroups();
            }
            else
            {
                RefreshUsers();
            }
            if (listBoxItems.Items.Count > 0)
            {
                listBoxItems.SelectedIndex = 0;
            }
        }

        public void RefreshUsers()
        {
            if (!radioButtonUsers.Checked)
            {
                return;
            }
            Builder.CoordinatorDataStore.RefreshUsers();
            listBoxItems.Items.Clear();
            foreach (var user in Builder.CoordinatorDataStore.Users.Values.OrderBy(u => u.Name))
            {
                listBoxItems.Items.Add(new ComboBoxItem(user, user.Name));
            }
        }

        public void RefreshGroups()
        {
            if (!radioButtonGroups.Checked)
            {
                return;
            }
            listBoxItems.Items.Clear();
            foreach (var group in Builder.CoordinatorDataStore.GetGroups().OrderBy(g => g.Name))
            {
                listBoxItems.Items.Add(new ComboBoxItem(group, group.Name));
            }
        }

        public bool IsValid()
        {
            return userPermissions.IsValid && groupPermissions.IsValid;
        }

        /// <summary>
        /// Applies the edits of the open user or group and writes every user and group opened
        /// since the last save to the database.
        /// </summary>
        public void SaveState()
        {
            ApplyEdits();
            foreach (var item in _opened.Distinct())
            {
                if (item is User)
                {
                    Builder.CoordinatorDataStore.UserUpdate((User)item);
                }
                else
                {
                    Builder.CoordinatorDataStore.GroupUpdate((Group)item);
                }
            }
            _opened.Clear();
        }

        private void ApplyEdits()
        {
            if (userPermissions.User != null)
            {
                userPermissions.Save();
            }
            if (groupPermissions.Group != null)
            {
                groupPermissions.Save();
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!((RadioButton)sender).Checked)
            {
                return;
            }
            // An editor is shown only once it has a user or group to edit.
            userPermissions.Visible = false;
            groupPermissions.Visible = false;
            Populate();
        }

        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = listBoxItems.SelectedItem as ComboBoxItem;
            if (item == null)
            {
                return;
            }
            // Changes to the previous user or group are kept until the settings are saved.
            ApplyEdits();
            _opened.Add(item.Key);
            if (item.Key is User)
            {
                userPermissions.User = (User)item.Key;
            }
            else
            {
                groupPermissions.Group = (Group)item.Key;
            }
            userPermissions.Visible = item.Key is User;
            groupPermissions.Visible = item.Key is Group;
        }
    }
}
