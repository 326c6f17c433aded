// Stand-in for the device layer FenvoBex.Hal's FormDeviceAdd: asks for a new device's type, title,
// address, port, user name and password.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormDeviceAdd : Form
    {
        public delegate string IsDeviceAddressUniqueHandler(string address);
        public delegate string IsDeviceTitleUniqueHandler(string title);

        public event IsDeviceAddressUniqueHandler IsDeviceAddressUnique;
        public event IsDeviceTitleUniqueHandler IsDeviceTitleUnique;

        private readonly ComboBox _type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _title = new TextBox();
        private readonly TextBox _address = new TextBox();
        private readonly NumericUpDown _port = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 8000 };
        private readonly TextBox _userName = new TextBox { Text = "admin" };
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox _offline = new CheckBox { Text = "Add without connecting" };

        public FormDeviceAdd()
        {
            TableLayoutPanel table = FormLayout.Dialog(this, "Add Device");
            FormLayout.Row(table, "Type", _type);
            FormLayout.Row(table, "Title", _title);
            FormLayout.Row(table, "Address", _address);
            FormLayout.Row(table, "Port", _port);
            FormLayout.Row(table, "User name", _userName);
            FormLayout.Row(table, "Password", _password);
            FormLayout.Row(table, string.Empty, _offline);
            DeviceTypes = HalFacade.SimulatedDeviceTypes.ToList();
            FormClosing += FormDeviceAdd_FormClosing;
        }

        public List<DeviceType> DeviceTypes
        {
            set
            {
                _type.DataSource = value.Select(t => new KeyValuePair<DeviceType, string>(t, DeviceTypeConverter.GetDisplayText(t))).ToList();
                _type.DisplayMember = "Value";
                _type.ValueMember = "Key";
            }
        }

        /// <summary>
        /// The device as entered; null until OK.
        /// </summary>
        public Device Device { get; private set; }

        public bool AddDeviceOffline
        {
            get { return _offline.Checked; }
        }

        private void FormDeviceAdd_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            string title = _title.Text.Trim();
            string address = _address.Text.Trim();
            if (FormLayout.Refuse(this, title.Length == 0 ? "Enter a title." : address.Length == 0 ? "Enter an address." : null))
            {
                e.Cancel = true;
                return;
            }
            // The device is made before the uniqueness checks: the client's handlers read its
            // address and port.
            DeviceType type = (DeviceType)_type.SelectedValue;
            Device = new Device
            {
                Type = type,
                Title = title,
                Address = address,
                Port = (int)_port.Value,
                UserName = _userName.Text,
                Password = _password.Text,
                StreamingProtocol = VideoStreamingProtocol.Tcp,
            };
            if (FormLayout.Refuse(this, IsDeviceTitleUnique == null ? null : IsDeviceTitleUnique(title))
                || FormLayout.Refuse(this, IsDeviceAddressUnique == null ? null : IsDeviceAddressUnique(address)))
            {
                Device = null;
                e.Cancel = true;
            }
        }
    }
}
