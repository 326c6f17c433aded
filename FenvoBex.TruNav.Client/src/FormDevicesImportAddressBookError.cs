/*
 * Shows which folders and devices of an address book import failed, with a status line that counts
 * the devices that did import. Assigning AddressBook triggers Populate, which clears the grid,
 * sets the status text, then adds a row for each folder that has an error message, followed by a
 * row for each device that has one. The Export button only raises the Export event, so subscribers
 * do the actual exporting. Close is both the accept and the cancel button and returns
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Form that displays Import Address Book Errors
    /// </summary>
    public class FormDevicesImportAddressBookError : Form
    {
        /// <summary>
        /// Set only through AddressBook and may be null, in which case Populate leaves the grid
        /// empty.
        /// </summary>
        private AddressBookImport _addressBook;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.DataGridView dataGridViewErrors;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Title;
        private System.Windows.Forms.DataGridViewTextBoxColumn IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn Error;

        public AddressBookImport AddressBook
        {
            get
            {
                return _addressBook;
            }
            set
            {
                _addressBook = value;
                // Every assignment, even of the same object, rebuilds the grid from scratch.
                Populate();
            }
        }

        /// <summary>
        /// Counts the devices whose ErrorMessage is null or empty, so three imported devices with
        /// one error give 2. Each read walks the whole list, and it throws if _addressBook is null,
        /// which is why Populate reads it only after its null check.
        /// </summary>
        private int DevicesImportedSuccessfully
        {
            get
            {
                int count = 0;
                foreach (AddressBookDeviceInfo deviceInfo in _addressBook.DevicesImported)
                {
                    if (string.IsNullOrEmpty(deviceInfo.ErrorMessage))
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Constructor for FormDevicesImportAddressBookError class
        /// </summary>
        public FormDevicesImportAddressBookError()
        {
            InitializeComponent();

            Text = CoordinatorText.GetText(TextId.AddressBookImportErrors);
            // Default status shown until AddressBook is set; Populate replaces it.
            statusLabel.Text = CoordinatorText.GetText(TextId.ShowingErrorsNoDeviceImported);
            buttonClose.Text = CoordinatorText.GetText(TextId.Close);
            exportButton.Text = CoordinatorText.GetText(TextId.Export);

            // Headers are set by index, so this depends on the column order DeviceType, Title, IP,
            // Error fixed in InitializeComponent.
            dataGridViewErrors.Columns[0].HeaderText = CoordinatorText.GetText(TextId.Type);
            dataGridViewErrors.Columns[1].HeaderText = CoordinatorText.GetText(TextId.Title);
            dataGridViewErrors.Columns[2].HeaderText = CoordinatorText.GetText(TextId.IpAddress);
            dataGridViewErrors.Columns[3].HeaderText = CoordinatorText.GetText(TextId.Error);
        }

        private void Populate()
        {
            // The grid is cleared before the null check, so assigning null also removes rows left
            // from an earlier address book.
            dataGridViewErrors.Rows.Clear();

            if (_addressBook == null)
            {
                return;
            }

            if (DevicesImportedSuccessfully > 0)
            {
                statusLabel.Text = String.Format(CoordinatorText.GetText(TextId.ShowingErrors), DevicesImportedSuccessfully);
            }
            else
            {
                statusLabel.Text = CoordinatorText.GetText(TextId.ShowingErrorsNoDevices);
            }

            foreach (AddressBookDeviceFolderInfo folderInfo in _addressBook.FoldersImported)
            {
                if (!string.IsNullOrEmpty(folderInfo.ErrorMessage))
                {
                    int rowIndex = dataGridViewErrors.Rows.Add();
                    DataGridViewRow row = dataGridViewErrors.Rows[rowIndex];
                    // The folder's title and error are joined into one string, so a folder titled
                    // Lobby with error X gives "Folder name: Lobby. X".
                    string name = string.Format("Folder name: {0}. {1}", folderInfo.DeviceFolder.Title, folderInfo.ErrorMessage);
                    row.SetValues("Folder", "", name);
                }
            }

            // Device rows always come after every folder row and keep the order of
            // DevicesImported.
            foreach (AddressBookDeviceInfo deviceInfo in _addressBook.DevicesImported)
            {
                if (!string.IsNullOrEmpty(deviceInfo.ErrorMessage))
                {
                    int rowIndex = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[rowIndex].SetValues(deviceInfo.Device.Type.ToString(), deviceInfo.Device.Title.ToString(),
                        deviceInfo.Device.Address, deviceInfo.ErrorMessage);
                }
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            FireExport();
        }

        public delegate void UniversalHandler();

        public event UniversalHandler Export;

        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise it calls the subscribers
        /// synchronously.
        /// </summary>
        private void FireExport()
        {
            if (Export == null)
            {
                return;
            }
            Export();
        }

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

        /// <summary>
        /// Adding the Fill-docked grid before the Top-docked label and the Bottom-docked panel lets
        /// WinForms dock those two first, so the grid gets the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDevicesImportAddressBookError));
            this.exportButton = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.dataGridViewErrors = new System.Windows.Forms.DataGridView();
            this.DeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Error = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusLabel = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewErrors)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // exportButton
            // 
            this.exportButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.exportButton.BackColor = System.Drawing.SystemColors.Control;
            this.exportButton.Location = new System.Drawing.Point(525, 11);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 21);
            this.exportButton.TabIndex = 2;
            this.exportButton.Text = "Export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(606, 11);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 21);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // dataGridViewErrors
            // 
            this.dataGridViewErrors.AllowUserToAddRows = false;
            this.dataGridViewErrors.AllowUserToDeleteRows = false;
            this.dataGridViewErrors.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewErrors.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dataGridViewErrors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewErrors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeviceType,
            this.Title,
            this.IP,
            this.Error});
            this.dataGridViewErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewErrors.Location = new System.Drawing.Point(0, 29);
            this.dataGridViewErrors.MultiSelect = false;
            this.dataGridViewErrors.Name = "dataGridViewErrors";
            this.dataGridViewErrors.ReadOnly = true;
            this.dataGridViewErrors.RowHeadersVisible = false;
            this.dataGridViewErrors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewErrors.Size = new System.Drawing.Size(691, 235);
            this.dataGridViewErrors.TabIndex = 0;
            // 
            // DeviceType
            // 
            this.DeviceType.HeaderText = "Device Type";
            this.DeviceType.Name = "DeviceType";
            this.DeviceType.ReadOnly = true;
            this.DeviceType.Width = 120;
            // 
            // Title
            // 
            this.Title.Name = "Title";
            this.Title.ReadOnly = true;
            // 
            // IP
            // 
            this.IP.HeaderText = "IP Address";
            this.IP.Name = "IP";
            this.IP.ReadOnly = true;
            this.IP.Width = 120;
            // 
            // Error
            // 
            this.Error.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Error.HeaderText = "Error";
            this.Error.Name = "Error";
            this.Error.ReadOnly = true;
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.SystemColors.Control;
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusLabel.ForeColor = Builder.TruNavDarkGray;
            this.statusLabel.Location = new System.Drawing.Point(0, 0);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(691, 29);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Text = "The Address Book Import encountered the following issues, and no device was imported.";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Controls.Add(this.exportButton);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 264);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(691, 42);
            this.panelBottom.TabIndex = 4;
            // 
            // FormDevicesImportAddressBookError
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(691, 306);
            this.Controls.Add(this.dataGridViewErrors);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDevicesImportAddressBookError";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Address Book Import Issues";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewErrors)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
