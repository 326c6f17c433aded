namespace FenvoBex.TruNav.Client
{
    partial class DeviceBrowser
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
            this.navigator = new FenvoBex.TruNav.Client.Navigator();
            this.SuspendLayout();
            // 
            // navigator
            // 
            this.navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigator.Name = "navigator";
            // 
            // DeviceBrowser
            // 
            this.Controls.Add(this.navigator);
            this.Name = "DeviceBrowser";
            this.Size = new System.Drawing.Size(200, 400);
            this.ResumeLayout(false);
        }

        private FenvoBex.TruNav.Client.Navigator navigator;
    }
}
