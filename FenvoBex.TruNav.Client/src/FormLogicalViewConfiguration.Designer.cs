namespace FenvoBex.TruNav.Client
{
    partial class FormLogicalViewConfiguration
    {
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
            // components owns the error provider and tooltip, so disposing it releases both.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelBottom = new System.Windows.Forms.Panel();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            splitContainer = new System.Windows.Forms.SplitContainer();
            navigator = new MapNavigator();
            buttonDown = new System.Windows.Forms.Button();
            buttonUp = new System.Windows.Forms.Button();
            buttonDelete = new System.Windows.Forms.Button();
            labelMessage = new System.Windows.Forms.Label();
            labelCamerasList = new System.Windows.Forms.Label();
            listBoxCameras = new System.Windows.Forms.ListBox();
            textBoxLogicalViewName = new System.Windows.Forms.TextBox();
            labelTitle = new System.Windows.Forms.Label();
            panelTop = new System.Windows.Forms.Panel();
            labelDescription = new System.Windows.Forms.Label();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            toolTip = new System.Windows.Forms.ToolTip(components);
            panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) errorProvider).BeginInit();
            SuspendLayout();
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(buttonOK);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelBottom.Location = new System.Drawing.Point(0, 507);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new System.Drawing.Size(822, 54);
            panelBottom.TabIndex = 0;
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(654, 19);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(735, 19);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer.Location = new System.Drawing.Point(0, 0);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.BackColor = System.Drawing.Color.Black;
            splitContainer.Panel1.Controls.Add(navigator);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(buttonDown);
            splitContainer.Panel2.Controls.Add(buttonUp);
            splitContainer.Panel2.Controls.Add(buttonDelete);
            splitContainer.Panel2.Controls.Add(labelMessage);
            splitContainer.Panel2.Controls.Add(labelCamerasList);
            splitContainer.Panel2.Controls.Add(listBoxCameras);
            splitContainer.Panel2.Controls.Add(textBoxLogicalViewName);
            splitContainer.Panel2.Controls.Add(labelTitle);
            splitContainer.Panel2.Controls.Add(panelTop);
            splitContainer.Size = new System.Drawing.Size(822, 507);
            splitContainer.SplitterDistance = 248;
            splitContainer.TabIndex = 0;
            // 
            // navigator
            // 
            navigator.Device = null;
            navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            navigator.Location = new System.Drawing.Point(0, 0);
            navigator.Name = "navigator";
            navigator.PreventMultipleDevicesChecked = false;
            navigator.ShowCheckBoxes = false;
            navigator.Size = new System.Drawing.Size(246, 505);
            navigator.TabIndex = 0;
            // 
            // buttonDown
            // 
            buttonDown.Image = Properties.Resources.ArrowDown;
            buttonDown.Location = new System.Drawing.Point(482, 135);
            buttonDown.Name = "buttonDown";
            buttonDown.Size = new System.Drawing.Size(42, 41);
            buttonDown.TabIndex = 7;
            buttonDown.UseVisualStyleBackColor = true;
            buttonDown.Click += buttonDown_Click;
            // 
            // buttonUp
            // 
            buttonUp.Image = Properties.Resources.ArrowUp;
            buttonUp.Location = new System.Drawing.Point(482, 88);
            buttonUp.Name = "buttonUp";
            buttonUp.Size = new System.Drawing.Size(42, 41);
            buttonUp.TabIndex = 6;
            buttonUp.UseVisualStyleBackColor = true;
            buttonUp.Click += buttonUp_Click;
            // 
            // buttonDelete
            // 
            buttonDelete.Enabled = false;
            buttonDelete.Location = new System.Drawing.Point(482, 459);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(75, 23);
            buttonDelete.TabIndex = 2;
            buttonDelete.Text = "Delete";
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += buttonDelete_Click;
            // 
            // labelMessage
            // 
            labelMessage.Location = new System.Drawing.Point(82, 459);
            labelMessage.Name = "labelMessage";
            labelMessage.Size = new System.Drawing.Size(394, 44);
            labelMessage.TabIndex = 5;
            labelMessage.Text = "Drag and drop cameras from different devices to create a logical view.  To delete, select the camera from the list and click the Delete button.";
            // 
            // labelCamerasList
            // 
            labelCamerasList.AutoSize = true;
            labelCamerasList.Location = new System.Drawing.Point(18, 88);
            labelCamerasList.Name = "labelCamerasList";
            labelCamerasList.Size = new System.Drawing.Size(65, 13);
            labelCamerasList.TabIndex = 4;
            labelCamerasList.Text = "Camera List:";
            // 
            // listBoxCameras
            // 
            listBoxCameras.AllowDrop = true;
            listBoxCameras.FormattingEnabled = true;
            listBoxCameras.Location = new System.Drawing.Point(85, 88);
            listBoxCameras.Name = "listBoxCameras";
            listBoxCameras.ScrollAlwaysVisible = true;
            listBoxCameras.Size = new System.Drawing.Size(391, 368);
            listBoxCameras.TabIndex = 1;
            listBoxCameras.SelectedIndexChanged += listBoxCameras_SelectedIndexChanged;
            listBoxCameras.DragDrop += listBoxCameras_DragDrop;
            listBoxCameras.DragEnter += listBoxCameras_DragEnter;
            // 
            // textBoxLogicalViewName
            // 
            textBoxLogicalViewName.Location = new System.Drawing.Point(85, 56);
            textBoxLogicalViewName.MaxLength = 50;
            textBoxLogicalViewName.Name = "textBoxLogicalViewName";
            textBoxLogicalViewName.Size = new System.Drawing.Size(391, 20);
            textBoxLogicalViewName.TabIndex = 0;
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Location = new System.Drawing.Point(15, 59);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(64, 13);
            labelTitle.TabIndex = 1;
            labelTitle.Text = "View Name:";
            // 
            // panelTop
            // 
            panelTop.BackColor = System.Drawing.Color.FromArgb(50, 50, 50);
            panelTop.Controls.Add(labelDescription);
            panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            panelTop.Location = new System.Drawing.Point(0, 0);
            panelTop.Name = "panelTop";
            panelTop.Size = new System.Drawing.Size(568, 42);
            panelTop.TabIndex = 0;
            // 
            // labelDescription
            // 
            labelDescription.AutoEllipsis = true;
            labelDescription.BackColor = System.Drawing.Color.Transparent;
            labelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelDescription.ForeColor = System.Drawing.Color.White;
            labelDescription.Location = new System.Drawing.Point(0, 0);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new System.Drawing.Size(568, 42);
            labelDescription.TabIndex = 0;
            labelDescription.Text = "Create New Logical View";
            labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // FormLogicalViewConfiguration
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(822, 561);
            Controls.Add(splitContainer);
            Controls.Add(panelBottom);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(400, 400);
            Name = "FormLogicalViewConfiguration";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Configure Logical View";
            FormClosing += FormLogicalViewConfiguration_FormClosing;
            Shown += FormLogicalViewConfiguration_Shown;
            panelBottom.ResumeLayout(false);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) errorProvider).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelCamerasList;
        /// <summary>
        /// This is the only drop target. DragEnter sets the effect and DragDrop adds the entries.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxCameras;        
        /// <summary>
        /// MaxLength caps the view name at 50 characters.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxLogicalViewName;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Panel panelTop;
        /// <summary>
        /// The navigator supplies the dragged device, encoder and camera data. Its checkboxes are
        /// hidden.
        /// </summary>
        private MapNavigator navigator;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonUp;
        /// <summary>
        /// Shows the missing-name and empty-list errors set by HasValidationErrors.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
