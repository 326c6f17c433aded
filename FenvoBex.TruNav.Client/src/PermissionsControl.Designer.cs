namespace FenvoBex.TruNav.Client
{
    partial class PermissionsControl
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
            this.navigatorPermissions = new FenvoBex.TruNav.Client.NavigatorPermissions();
            this.SuspendLayout();
            // 
            // navigatorPermissions
            // 
            this.navigatorPermissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigatorPermissions.Name = "navigatorPermissions";
            // 
            // PermissionsControl
            // 
            this.Controls.Add(this.navigatorPermissions);
            this.Name = "PermissionsControl";
            this.Size = new System.Drawing.Size(200, 320);
            this.ResumeLayout(false);
        }

        private FenvoBex.TruNav.Client.NavigatorPermissions navigatorPermissions;
    }
}
