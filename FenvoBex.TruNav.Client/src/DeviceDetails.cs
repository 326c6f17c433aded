/*
 * A WinForms user control that shows one device's title and a combined camera count, and lets the
 * user edit contact details and notes. Assigning Device runs Populate, which makes sure the
 * device's Tag holds a DeviceInfo, adds up cameras from the device, its encoders and its panoramic
 * cameras, and copies the contact fields into text boxes. The string properties return the trimmed
 * text box contents, so callers read edits through them; nothing in this control writes edits back
 * into the DeviceInfo. The constructor builds the designer layout first, then replaces the label
 * captions with localized text.
 */
using System;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class DeviceDetails : UserControl
    {
        /// <summary>
        /// Last device assigned; while it is null, Populate does nothing.
        /// </summary>
        private Device       _device       = null;
        /// <summary>
        /// Backing value for CameraCount. Populate builds the total through the property, so the
        /// label is rewritten at every step.
        /// </summary>
        private int          _cameraCount  = 0;

        /// <summary>
        /// Write-only. Each assignment repopulates the control. Assigning null leaves the
        /// previously shown values on screen because Populate returns early.
        /// </summary>
        public Device Device
        {
            set 
            {
                _device = value;
                Populate();
            }
        }

        public string DeviceTitle
        {
            get { return labelDeviceTitleValue.Text.Trim(); }
            set { labelDeviceTitleValue.Text = value; }
        }

        /// <summary>
        /// The setter also refreshes the count label, so each += in Populate updates the display.
        /// </summary>
        public int CameraCount
        {
            get { return _cameraCount; }
            set { _cameraCount = value;  labelCameraCountValue.Text = value.ToString(); }
        }

        /// <summary>
        /// Each contact getter trims the box text, so leading and trailing spaces the user typed
        /// are dropped. Each setter writes the value unchanged.
        /// </summary>
        public string ContactName
        {
            get { return textBoxContactInfoName.Text.Trim(); }
            set { textBoxContactInfoName.Text = value;  }
        }

        public string ContactPhone
        {
            get { return textBoxContactInfoPhone.Text.Trim(); }
            set { textBoxContactInfoPhone.Text = value;  }
        }

        public string ContactStreet
        {
            get { return textBoxContactInfoStreet.Text.Trim(); }
            set { textBoxContactInfoStreet.Text = value;  }
        }

        public string ContactCity
        {
            get { return textBoxContactInfoCity.Text.Trim(); }
            set { textBoxContactInfoCity.Text = value;  }
        }

        public string ContactZipOrPostalCode
        {
            get { return textBoxContactInfoZipPostalCode.Text.Trim(); }
            set { textBoxContactInfoZipPostalCode.Text = value;  }
        }

        public string ContactStateOrProvince
        {
            get { return textBoxContactInfoStateProvince.Text.Trim(); }
            set { textBoxContactInfoStateProvince.Text = value;  }
        }

        public string ContactRegionOrCountry
        {
            get { return textBoxContactInfoRegionCountry.Text.Trim(); }
            set { textBoxContactInfoRegionCountry.Text = value;  }
        }

        public string Notes
        {
            get { return textBoxNotes.Text.Trim(); }
            set { textBoxNotes.Text = value; }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates every label this constructor
        /// relabels. It also sets Tag to "Details", which the next line overwrites with localized
        /// text.
        /// </summary>
        public DeviceDetails()
        {
            InitializeComponent();

            Tag = CoordinatorText.GetText(TextId.DeviceDetails);

            // Localize
            labelDeviceTitle .Text                           = CoordinatorText.GetText(TextId.Title);
            labelDeviceDetailsCommonName.Text          = CoordinatorText.GetText(TextId.Name);
            labelDeviceDetailsPhone.Text                  = CoordinatorText.GetText(TextId.Phone);
            labelDeviceDetailsCity.Text                   = CoordinatorText.GetText(TextId.City);
            DeviceDetails_LabelDeviceDetailsStreet.Text  = CoordinatorText.GetText(TextId.Street);
            labelDeviceDetailsZip.Text                    = CoordinatorText.GetText(TextId.ZipOrPostalCode);
            labelDeviceDetailsState.Text                  = CoordinatorText.GetText(TextId.StateOrProvince);
            labelDeviceDetailsNotes.Text                  = CoordinatorText.GetText(TextId.Notes);
            labelDeviceDetailsRegion.Text                 = CoordinatorText.GetText(TextId.RegionOrCountry);
            labelCameraCount.Text                        = CoordinatorText.GetText(TextId.CameraCount);
            groupBoxContactInfo.Text                     = CoordinatorText.GetText(TextId.ContactGroupBoxTitle);
        }

        /// <summary>
        /// Write-only. True disables the eight editable text boxes. The title and camera count are
        /// labels and are not affected.
        /// </summary>
        public bool ReadOnly
        {
            set
            {
                textBoxContactInfoName           .Enabled = !value;
                textBoxContactInfoPhone          .Enabled = !value;
                textBoxContactInfoStreet         .Enabled = !value;
                textBoxContactInfoCity           .Enabled = !value;
                textBoxContactInfoStateProvince  .Enabled = !value;
                textBoxContactInfoZipPostalCode  .Enabled = !value;
                textBoxContactInfoRegionCountry  .Enabled = !value;
                textBoxNotes                     .Enabled = !value;
            }
        }

        /// <summary>
        /// Returns true whatever the fields contain.
        /// </summary>
        public bool IsValid 
        { 
            get 
            {
                return true;                                
            }

        }

        /// <summary>
        /// Order matters here: the DeviceInfo is attached before it is read, and the camera total
        /// is built before the contact fields are copied.
        /// </summary>
        private void Populate()
        {
            if (_device == null)            
                return;

            // Assign container data, if there is none (i.e. new Device)
            if (_device.Tag == null)            
                _device.Tag = new DeviceInfo();

            // If Tag holds some other type, the as cast yields null and the contact fields are
            // left untouched.
            DeviceInfo deviceInfo = _device.Tag as DeviceInfo;

            // Exclude Virtual Stream, If exist
            DeviceTitle = _device.Title;
            // Only one camera is subtracted, however many virtual streams exist. Example: 4 direct
            // cameras (one a virtual stream), encoders with 2 and 3 cameras, and one panoramic
            // camera with 1 gives 3 + 2 + 3 + 1 = 9.
            if (IsDeviceContainsVStream())
            {
                CameraCount = _device.Cameras.Count - 1;
            }
            else
            {
                CameraCount = _device.Cameras.Count;
            }

            foreach (Encoder ende in _device.Encoders)
                CameraCount += ende.Cameras.Count;

            foreach (CameraPanoramic campan in _device.PanoramicCameras)
                CameraCount += campan.Cameras.Count;

            // If there is Device Info, 
            if (deviceInfo != null)
            {

                // Contact must be non-null here, because it is dereferenced for every field.
                ContactName               = deviceInfo.Contact.Name;
                ContactPhone              = deviceInfo.Contact.Phone;
                ContactStreet             = deviceInfo.Contact.Street;
                ContactCity               = deviceInfo.Contact.City;
                ContactStateOrProvince    = deviceInfo.Contact.StateOrProvince;
                ContactZipOrPostalCode    = deviceInfo.Contact.PostalCode;
                ContactRegionOrCountry    = deviceInfo.Contact.Country;
                Notes                     = deviceInfo.Notes;
            }
        }

        /// <summary>
        /// Stops at the first camera marked as a virtual stream. It returns false for an empty
        /// camera list.
        /// </summary>
        private bool IsDeviceContainsVStream()
        {
            foreach (Camera camera in _device.Cameras)
            {
                if(camera.IsVirtualStream)
                {
                    return true;
                }
            }
            return false;
        }

        #region Designer Code
        /// <summary>
        /// Disposes the components container, which owns the error provider. The base call then
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-built layout. The MaxLength values cap what the user can type, for example 12
        /// characters for the postal code and 1000 for notes. They do not limit values assigned
        /// through the setters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelDeviceTitle = new System.Windows.Forms.Label();
            this.labelCameraCountValue = new System.Windows.Forms.Label();
            this.labelDeviceDetailsCommonName = new System.Windows.Forms.Label();
            this.labelDeviceDetailsPhone = new System.Windows.Forms.Label();
            this.labelDeviceDetailsCity = new System.Windows.Forms.Label();
            this.DeviceDetails_LabelDeviceDetailsStreet = new System.Windows.Forms.Label();
            this.labelDeviceDetailsZip = new System.Windows.Forms.Label();
            this.labelDeviceDetailsState = new System.Windows.Forms.Label();
            this.labelDeviceDetailsNotes = new System.Windows.Forms.Label();
            this.labelDeviceDetailsRegion = new System.Windows.Forms.Label();
            this.labelCameraCount = new System.Windows.Forms.Label();
            this.groupBoxContactInfo = new System.Windows.Forms.GroupBox();
            this.textBoxContactInfoRegionCountry = new System.Windows.Forms.TextBox();
            this.textBoxContactInfoZipPostalCode = new System.Windows.Forms.TextBox();
            this.textBoxContactInfoStateProvince = new System.Windows.Forms.TextBox();
            this.textBoxContactInfoCity = new System.Windows.Forms.TextBox();
            this.textBoxContactInfoStreet = new System.Windows.Forms.TextBox();
            this.textBoxContactInfoPhone = new System.Windows.Forms.TextBox();
            this.textBoxContactInfoName = new System.Windows.Forms.TextBox();
            this.textBoxNotes = new System.Windows.Forms.TextBox();
            this.labelDeviceTitleValue = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxContactInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDeviceTitle
            // 
            this.labelDeviceTitle.Location = new System.Drawing.Point(18, 10);
            this.labelDeviceTitle.Name = "labelDeviceTitle";
            this.labelDeviceTitle.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceTitle.TabIndex = 0;
            this.labelDeviceTitle.Text = "Device Title";
            this.labelDeviceTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCameraCountValue
            // 
            this.labelCameraCountValue.AutoSize = true;
            this.labelCameraCountValue.Location = new System.Drawing.Point(134, 43);
            this.labelCameraCountValue.Name = "labelCameraCountValue";
            this.labelCameraCountValue.Size = new System.Drawing.Size(13, 13);
            this.labelCameraCountValue.TabIndex = 3;
            this.labelCameraCountValue.Text = "0";
            this.labelCameraCountValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDeviceDetailsCommonName
            // 
            this.labelDeviceDetailsCommonName.Location = new System.Drawing.Point(6, 28);
            this.labelDeviceDetailsCommonName.Name = "label3";
            this.labelDeviceDetailsCommonName.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsCommonName.TabIndex = 0;
            this.labelDeviceDetailsCommonName.Text = "Name";
            this.labelDeviceDetailsCommonName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDeviceDetailsPhone
            // 
            this.labelDeviceDetailsPhone.Location = new System.Drawing.Point(6, 51);
            this.labelDeviceDetailsPhone.Name = "label4";
            this.labelDeviceDetailsPhone.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsPhone.TabIndex = 2;
            this.labelDeviceDetailsPhone.Text = "Phone";
            this.labelDeviceDetailsPhone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDeviceDetailsCity
            // 
            this.labelDeviceDetailsCity.Location = new System.Drawing.Point(6, 103);
            this.labelDeviceDetailsCity.Name = "label5";
            this.labelDeviceDetailsCity.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsCity.TabIndex = 6;
            this.labelDeviceDetailsCity.Text = "City";
            this.labelDeviceDetailsCity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DeviceDetails_LabelDeviceDetailsStreet
            // 
            this.DeviceDetails_LabelDeviceDetailsStreet.Location = new System.Drawing.Point(6, 80);
            this.DeviceDetails_LabelDeviceDetailsStreet.Name = "label6";
            this.DeviceDetails_LabelDeviceDetailsStreet.Size = new System.Drawing.Size(100, 23);
            this.DeviceDetails_LabelDeviceDetailsStreet.TabIndex = 4;
            this.DeviceDetails_LabelDeviceDetailsStreet.Text = "Street";
            this.DeviceDetails_LabelDeviceDetailsStreet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDeviceDetailsZip
            // 
            this.labelDeviceDetailsZip.Location = new System.Drawing.Point(6, 155);
            this.labelDeviceDetailsZip.Name = "label7";
            this.labelDeviceDetailsZip.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsZip.TabIndex = 10;
            this.labelDeviceDetailsZip.Text = "Zip/PostalCode";
            this.labelDeviceDetailsZip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDeviceDetailsState
            // 
            this.labelDeviceDetailsState.Location = new System.Drawing.Point(6, 132);
            this.labelDeviceDetailsState.Name = "label8";
            this.labelDeviceDetailsState.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsState.TabIndex = 8;
            this.labelDeviceDetailsState.Text = "State/Province";
            this.labelDeviceDetailsState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDeviceDetailsNotes
            // 
            this.labelDeviceDetailsNotes.Location = new System.Drawing.Point(18, 301);
            this.labelDeviceDetailsNotes.Name = "label9";
            this.labelDeviceDetailsNotes.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsNotes.TabIndex = 5;
            this.labelDeviceDetailsNotes.Text = "Notes";
            this.labelDeviceDetailsNotes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDeviceDetailsRegion
            // 
            this.labelDeviceDetailsRegion.Location = new System.Drawing.Point(6, 184);
            this.labelDeviceDetailsRegion.Name = "label10";
            this.labelDeviceDetailsRegion.Size = new System.Drawing.Size(100, 23);
            this.labelDeviceDetailsRegion.TabIndex = 12;
            this.labelDeviceDetailsRegion.Text = "Region/Country";
            this.labelDeviceDetailsRegion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCameraCount
            // 
            this.labelCameraCount.Location = new System.Drawing.Point(18, 38);
            this.labelCameraCount.Name = "labelCameraCount";
            this.labelCameraCount.Size = new System.Drawing.Size(100, 23);
            this.labelCameraCount.TabIndex = 2;
            this.labelCameraCount.Text = "Camera Count";
            this.labelCameraCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxContactInfo
            // 
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoRegionCountry);
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoZipPostalCode);
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoStateProvince);
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoCity);
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoStreet);
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoPhone);
            this.groupBoxContactInfo.Controls.Add(this.textBoxContactInfoName);
            this.groupBoxContactInfo.Controls.Add(this.labelDeviceDetailsCommonName);
            this.groupBoxContactInfo.Controls.Add(this.labelDeviceDetailsPhone);
            this.groupBoxContactInfo.Controls.Add(this.DeviceDetails_LabelDeviceDetailsStreet);
            this.groupBoxContactInfo.Controls.Add(this.labelDeviceDetailsRegion);
            this.groupBoxContactInfo.Controls.Add(this.labelDeviceDetailsCity);
            this.groupBoxContactInfo.Controls.Add(this.labelDeviceDetailsZip);
            this.groupBoxContactInfo.Controls.Add(this.labelDeviceDetailsState);
            this.groupBoxContactInfo.Location = new System.Drawing.Point(12, 71);
            this.groupBoxContactInfo.Name = "groupBoxContactInfo";
            this.groupBoxContactInfo.Size = new System.Drawing.Size(308, 220);
            this.groupBoxContactInfo.TabIndex = 4;
            this.groupBoxContactInfo.TabStop = false;
            this.groupBoxContactInfo.Text = "Contact Info";
            // 
            // textBoxContactInfoRegionCountry
            // 
            this.textBoxContactInfoRegionCountry.Location = new System.Drawing.Point(125, 187);
            this.textBoxContactInfoRegionCountry.MaxLength = 25;
            this.textBoxContactInfoRegionCountry.Name = "textBoxContactInfoRegionCountry";
            this.textBoxContactInfoRegionCountry.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoRegionCountry.TabIndex = 13;
            // 
            // textBoxContactInfoZipPostalCode
            // 
            this.textBoxContactInfoZipPostalCode.Location = new System.Drawing.Point(125, 161);
            this.textBoxContactInfoZipPostalCode.MaxLength = 12;
            this.textBoxContactInfoZipPostalCode.Name = "textBoxContactInfoZipPostalCode";
            this.textBoxContactInfoZipPostalCode.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoZipPostalCode.TabIndex = 11;
            // 
            // textBoxContactInfoStateProvince
            // 
            this.textBoxContactInfoStateProvince.Location = new System.Drawing.Point(125, 135);
            this.textBoxContactInfoStateProvince.MaxLength = 25;
            this.textBoxContactInfoStateProvince.Name = "textBoxContactInfoStateProvince";
            this.textBoxContactInfoStateProvince.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoStateProvince.TabIndex = 9;
            // 
            // textBoxContactInfoCity
            // 
            this.textBoxContactInfoCity.Location = new System.Drawing.Point(125, 109);
            this.textBoxContactInfoCity.MaxLength = 128;
            this.textBoxContactInfoCity.Name = "textBoxContactInfoCity";
            this.textBoxContactInfoCity.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoCity.TabIndex = 7;
            // 
            // textBoxContactInfoStreet
            // 
            this.textBoxContactInfoStreet.Location = new System.Drawing.Point(125, 83);
            this.textBoxContactInfoStreet.MaxLength = 128;
            this.textBoxContactInfoStreet.Name = "textBoxContactInfoStreet";
            this.textBoxContactInfoStreet.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoStreet.TabIndex = 5;
            // 
            // textBoxContactInfoPhone
            // 
            this.textBoxContactInfoPhone.Location = new System.Drawing.Point(125, 56);
            this.textBoxContactInfoPhone.MaxLength = 20;
            this.textBoxContactInfoPhone.Name = "textBoxContactInfoPhone";
            this.textBoxContactInfoPhone.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoPhone.TabIndex = 3;
            // 
            // textBoxContactInfoName
            // 
            this.textBoxContactInfoName.Location = new System.Drawing.Point(125, 30);
            this.textBoxContactInfoName.MaxLength = 64;
            this.textBoxContactInfoName.Name = "textBoxContactInfoName";
            this.textBoxContactInfoName.Size = new System.Drawing.Size(161, 20);
            this.textBoxContactInfoName.TabIndex = 1;
            // 
            // textBoxNotes
            // 
            this.textBoxNotes.Location = new System.Drawing.Point(137, 303);
            this.textBoxNotes.MaxLength = 1000;
            this.textBoxNotes.Multiline = true;
            this.textBoxNotes.Name = "textBoxNotes";
            this.textBoxNotes.Size = new System.Drawing.Size(161, 62);
            this.textBoxNotes.TabIndex = 6;
            // 
            // labelDeviceTitleValue
            // 
            this.labelDeviceTitleValue.Location = new System.Drawing.Point(137, 15);
            this.labelDeviceTitleValue.Name = "labelDeviceTitleValue";
            this.labelDeviceTitleValue.Size = new System.Drawing.Size(161, 20);
            this.labelDeviceTitleValue.TabIndex = 1;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // DeviceDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.textBoxNotes);
            this.Controls.Add(this.labelDeviceTitleValue);
            this.Controls.Add(this.groupBoxContactInfo);
            this.Controls.Add(this.labelCameraCount);
            this.Controls.Add(this.labelCameraCountValue);
            this.Controls.Add(this.labelDeviceTitle);
            this.Controls.Add(this.labelDeviceDetailsNotes);
            this.Name = "DeviceDetails";
            this.Size = new System.Drawing.Size(467, 410);
            this.Tag = "Details";
            this.groupBoxContactInfo.ResumeLayout(false);
            this.groupBoxContactInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Created in InitializeComponent to own the error provider, and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelDeviceTitle;
        private System.Windows.Forms.Label labelCameraCountValue;
        private System.Windows.Forms.Label labelDeviceDetailsCommonName;
        private System.Windows.Forms.Label labelDeviceDetailsPhone;
        private System.Windows.Forms.Label labelDeviceDetailsCity;
        private System.Windows.Forms.Label DeviceDetails_LabelDeviceDetailsStreet;
        private System.Windows.Forms.Label labelDeviceDetailsZip;
        private System.Windows.Forms.Label labelDeviceDetailsState;
        private System.Windows.Forms.Label labelDeviceDetailsNotes;
        private System.Windows.Forms.Label labelDeviceDetailsRegion;
        private System.Windows.Forms.Label labelCameraCount;
        private System.Windows.Forms.GroupBox groupBoxContactInfo;
        private System.Windows.Forms.TextBox textBoxNotes;
        private System.Windows.Forms.TextBox textBoxContactInfoRegionCountry;
        private System.Windows.Forms.TextBox textBoxContactInfoZipPostalCode;
        private System.Windows.Forms.TextBox textBoxContactInfoStateProvince;
        private System.Windows.Forms.TextBox textBoxContactInfoCity;
        private System.Windows.Forms.TextBox textBoxContactInfoStreet;
        private System.Windows.Forms.TextBox textBoxContactInfoPhone;
        private System.Windows.Forms.TextBox textBoxContactInfoName;
        private System.Windows.Forms.Label labelDeviceTitleValue;
        private System.Windows.Forms.ErrorProvider errorProvider;
        #endregion
    }
}
