namespace FenvoBex.TruNav.Client
{
    partial class GroupsAndUsers
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelLeft = new System.Windows.Forms.Panel();
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.radioButtonGroups = new System.Windows.Forms.RadioButton();
            this.radioButtonUsers = new System.Windows.Forms.RadioButton();
            this.userPermissions = new FenvoBex.TruNav.Client.UserPermissions();
            this.groupPermissions = new FenvoBex.TruNav.Client.GroupPermissions();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.listBoxItems);
            this.panelLeft.Controls.Add(this.radioButtonGroups);
            this.panelLeft.Controls.Add(this.radioButtonUsers);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(200, 563);
            // 
            // listBoxItems
            // 
            this.listBoxItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.listBoxItems_SelectedIndexChanged);
            // 
            // radioButtonGroups
            // 
            this.radioButtonGroups.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonGroups.Name = "radioButtonGroups";
            this.radioButtonGroups.Size = new System.Drawing.Size(200, 22);
            this.radioButtonGroups.Text = "Groups";
            this.radioButtonGroups.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonUsers
            // 
            this.radioButtonUsers.Checked = true;
            this.radioButtonUsers.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonUsers.Name = "radioButtonUsers";
            this.radioButtonUsers.Size = new System.Drawing.Size(200, 22);
            this.radioButtonUsers.Text = "Users";
            this.radioButtonUsers.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // userPermissions
            // 
            this.userPermissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userPermissions.Name = "userPermissions";
            this.userPermissions.Visible = false;
            // 
            // groupPermissions
            // 
            this.groupPermissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPermissions.Name = "groupPermissions";
            this.groupPermissions.Visible = false;
            // 
            // GroupsAndUsers
            // 
            this.Controls.Add(this.userPermissions);
            this.Controls.Add(this.groupPermissions);
            this.Controls.Add(this.panelLeft);
            this.Name = "GroupsAndUsers";
            this.Size = new System.Drawing.Size(836, 563);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.ListBox listBoxItems;
        private System.Windows.Forms.RadioButton radioButtonGroups;
        private System.Windows.Forms.RadioButton radioButtonUsers;
        private FenvoBex.TruNav.Client.UserPermissions userPermissions;
        private FenvoBex.TruNav.Client.GroupPermissions groupPermissions;
    }
}
