namespace TestFixture
{
    partial class PanTiltZoom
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.buttonTiltUp = new System.Windows.Forms.Button();
            this.buttonPanLeft = new System.Windows.Forms.Button();
            this.buttonPanRight = new System.Windows.Forms.Button();
            this.buttonTiltDown = new System.Windows.Forms.Button();
            this.buttonZoomIn = new System.Windows.Forms.Button();
            this.buttonZoomOut = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownSpeed = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownPreset = new System.Windows.Forms.NumericUpDown();
            this.buttonPresetSet = new System.Windows.Forms.Button();
            this.buttonPresetGoto = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPreset)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonTiltUp
            // 
            this.buttonTiltUp.Location = new System.Drawing.Point(90, 12);
            this.buttonTiltUp.Name = "buttonTiltUp";
            this.buttonTiltUp.Size = new System.Drawing.Size(75, 30);
            this.buttonTiltUp.Text = "Tilt Up";
            this.buttonTiltUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonTiltUp_MouseDown);
            this.buttonTiltUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMove_MouseUp);
            // 
            // buttonPanLeft
            // 
            this.buttonPanLeft.Location = new System.Drawing.Point(12, 48);
            this.buttonPanLeft.Name = "buttonPanLeft";
            this.buttonPanLeft.Size = new System.Drawing.Size(75, 30);
            this.buttonPanLeft.Text = "Pan Left";
            this.buttonPanLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPanLeft_MouseDown);
            this.buttonPanLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMove_MouseUp);
            // 
            // buttonPanRight
            // 
            this.buttonPanRight.Location = new System.Drawing.Point(168, 48);
            this.buttonPanRight.Name = "buttonPanRight";
            this.buttonPanRight.Size = new System.Drawing.Size(75, 30);
            this.buttonPanRight.Text = "Pan Right";
            this.buttonPanRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPanRight_MouseDown);
            this.buttonPanRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMove_MouseUp);
            // 
            // buttonTiltDown
            // 
            this.buttonTiltDown.Location = new System.Drawing.Point(90, 84);
            this.buttonTiltDown.Name = "buttonTiltDown";
            this.buttonTiltDown.Size = new System.Drawing.Size(75, 30);
            this.buttonTiltDown.Text = "Tilt Down";
            this.buttonTiltDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonTiltDown_MouseDown);
            this.buttonTiltDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMove_MouseUp);
            // 
            // buttonZoomIn
            // 
            this.buttonZoomIn.Location = new System.Drawing.Point(270, 12);
            this.buttonZoomIn.Name = "buttonZoomIn";
            this.buttonZoomIn.Size = new System.Drawing.Size(75, 30);
            this.buttonZoomIn.Text = "Zoom In";
            this.buttonZoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonZoomIn_MouseDown);
            this.buttonZoomIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMove_MouseUp);
            // 
            // buttonZoomOut
            // 
            this.buttonZoomOut.Location = new System.Drawing.Point(270, 84);
            this.buttonZoomOut.Name = "buttonZoomOut";
            this.buttonZoomOut.Size = new System.Drawing.Size(75, 30);
            this.buttonZoomOut.Text = "Zoom Out";
            this.buttonZoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonZoomOut_MouseDown);
            this.buttonZoomOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonMove_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 132);
            this.label1.Name = "label1";
            this.label1.Text = "Speed:";
            // 
            // numericUpDownSpeed
            // 
            this.numericUpDownSpeed.Location = new System.Drawing.Point(60, 130);
            this.numericUpDownSpeed.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownSpeed.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownSpeed.Name = "numericUpDownSpeed";
            this.numericUpDownSpeed.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownSpeed.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(380, 20);
            this.label2.Name = "label2";
            this.label2.Text = "Preset:";
            // 
            // numericUpDownPreset
            // 
            this.numericUpDownPreset.Location = new System.Drawing.Point(430, 18);
            this.numericUpDownPreset.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDownPreset.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPreset.Name = "numericUpDownPreset";
            this.numericUpDownPreset.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownPreset.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // buttonPresetSet
            // 
            this.buttonPresetSet.Location = new System.Drawing.Point(380, 48);
            this.buttonPresetSet.Name = "buttonPresetSet";
            this.buttonPresetSet.Size = new System.Drawing.Size(75, 23);
            this.buttonPresetSet.Text = "Set";
            this.buttonPresetSet.Click += new System.EventHandler(this.buttonPresetSet_Click);
            // 
            // buttonPresetGoto
            // 
            this.buttonPresetGoto.Location = new System.Drawing.Point(461, 48);
            this.buttonPresetGoto.Name = "buttonPresetGoto";
            this.buttonPresetGoto.Size = new System.Drawing.Size(75, 23);
            this.buttonPresetGoto.Text = "Go To";
            this.buttonPresetGoto.Click += new System.EventHandler(this.buttonPresetGoto_Click);
            // 
            // PanTiltZoom
            // 
            this.Controls.Add(this.buttonTiltUp);
            this.Controls.Add(this.buttonPanLeft);
            this.Controls.Add(this.buttonPanRight);
            this.Controls.Add(this.buttonTiltDown);
            this.Controls.Add(this.buttonZoomIn);
            this.Controls.Add(this.buttonZoomOut);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDownSpeed);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDownPreset);
            this.Controls.Add(this.buttonPresetSet);
            this.Controls.Add(this.buttonPresetGoto);
            this.Name = "PanTiltZoom";
            this.Size = new System.Drawing.Size(854, 213);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPreset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonTiltUp;
        private System.Windows.Forms.Button buttonPanLeft;
        private System.Windows.Forms.Button buttonPanRight;
        private System.Windows.Forms.Button buttonTiltDown;
        private System.Windows.Forms.Button buttonZoomIn;
        private System.Windows.Forms.Button buttonZoomOut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownSpeed;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownPreset;
        private System.Windows.Forms.Button buttonPresetSet;
        private System.Windows.Forms.Button buttonPresetGoto;
    }
}
