namespace FenvoBex.TruNav.Client
{
    partial class CustomNotificationSettings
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
            this.customNotificationDetails = new FenvoBex.TruNav.Client.CustomNotificationDetails();
            this.SuspendLayout();
            // 
            // customNotificationDetails
            // 
            this.customNotificationDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customNotificationDetails.Name = "customNotificationDetails";
            // 
            // CustomNotificationSettings
            // 
            this.Controls.Add(this.customNotificationDetails);
            this.Name = "CustomNotificationSettings";
            this.Size = new System.Drawing.Size(830, 557);
            this.ResumeLayout(false);
        }

        private FenvoBex.TruNav.Client.CustomNotificationDetails customNotificationDetails;
    }
}
