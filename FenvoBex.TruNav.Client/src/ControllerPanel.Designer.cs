using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    partial class ControllerPanel
    {
        public TimelineControls timeLineControls;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.timeLineControls = new FenvoBex.TruNav.Client.TimelineControls();
            this.SuspendLayout();
            // 
            // timeLineControls
            // 
            this.timeLineControls.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.timeLineControls.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.timeLineControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.timeLineControls.Location = new System.Drawing.Point(0, 0);
            this.timeLineControls.Margin = new System.Windows.Forms.Padding(0);
            this.timeLineControls.Name = "timeLineControls";
            this.timeLineControls.Size = new System.Drawing.Size(790, 117);
            this.timeLineControls.TabIndex = 1;
            // 
            // ControllerPanel
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.timeLineControls);
            this.MinimumSize = new System.Drawing.Size(100, 118);
            this.Name = "ControllerPanel";
            this.Size = new System.Drawing.Size(790, 118);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
