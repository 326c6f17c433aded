// Stand-in for the device layer FenvoBex.Hal's FormCameraIpAdd: asks for an IP camera to add to a recorder.
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormCameraIpAdd : Form
    {
        public delegate string IsValidCameraIpAddressHandler(Camera camera);
        public delegate string IsValidPanoramicCameraIpAddressHandler(CameraPanoramic panoramicCamera);

        public event IsValidCameraIpAddressHandler IsValidCameraIpAddress;
        public event IsValidPanoramicCameraIpAddressHandler IsValidPanoramicCameraIpAddress;

        private readonly TextBox _title = new TextBox();
        private readonly TextBox _address = new TextBox();
        private readonly NumericUpDown _port = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 8000 };
        private readonly TextBox _userName = new TextBox { Text = "admin" };
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };

        public FormCameraIpAdd(Device device)
        {
            TableLayoutPanel table = FormLayout.Dialog(this, "Add IP Camera to " + device.Title);
            FormLayout.Row(table, "Title", _title);
            FormLayout.Row(table, "Address", _address);
            FormLayout.Row(table, "Port", _port);
            FormLayout.Row(table, "User name", _userName);
            FormLayout.Row(table, "Password", _password);
            Cameras = new List<Camera>();
            FormClosing += FormCameraIpAdd_FormClosing;
        }

        /// <summary>
        /// The cameras entered, once OK.
        /// </summary>
        public List<Camera> Cameras { get; private set; }

        private void FormCameraIpAdd_FormClosing(object sender, FormClosingEventArgs e)
        {
            Cameras.Clear();
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            Camera camera = new Camera
            {
                Title = _title.Text.Trim().Length > 0 ? _title.Text.Trim() : _address.Text.Trim(),
                Address = _address.Text.Trim(),
                Port = (int)_port.Value,
                UserName = _userName.Text,
                Password = _password.Text,
                IsIpCamera = true,
            };
            if (FormLayout.Refuse(this, camera.Address.Length == 0 ? "Enter an address." : null)
                || FormLayout.Refuse(this, IsValidCameraIpAddress == null ? null : IsValidCameraIpAddress(camera)))
            {
                e.Cancel = true;
                return;
            }
            Cameras.Add(camera);
        }
    }
}
