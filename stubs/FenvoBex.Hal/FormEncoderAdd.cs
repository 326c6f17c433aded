// Stand-in for the device layer FenvoBex.Hal's FormEncoderAdd: asks for an encoder to attach to a
// recorder and which of its channels to use (read from the encoder).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormEncoderAdd : Form
    {
        public delegate string IsValidIpAddressHandler(string address);

        public event IsValidIpAddressHandler IsValidIpAddress;

        private readonly ComboBox _type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly EncoderAddUi _connection = new EncoderAddUi();
        private readonly CheckedListBox _channels = new CheckedListBox { CheckOnClick = true, Height = 100 };

        public FormEncoderAdd(Device device, DeviceType[] encoderTypes)
        {
            TableLayoutPanel table = FormLayout.Dialog(this, "Add Encoder to " + device.Title);
            FormLayout.Row(table, "Type", _type);
            table.Controls.Add(_connection);
            table.SetColumnSpan(_connection, 2);
            Button read = new Button { Text = "Read channels", AutoSize = true };
            read.Click += Read_Click;
            FormLayout.Row(table, string.Empty, read);
            FormLayout.Row(table, "Channels", _channels);
            _type.Items.AddRange(encoderTypes.Cast<object>().ToArray());
            _type.SelectedIndex = 0;
            SelectedEncoderChannelNumbers = new List<int>();
            FormClosing += FormEncoderAdd_FormClosing;
        }

        /// <summary>
        /// The encoder as entered; null until OK.
        /// </summary>
        public Encoder Encoder { get; private set; }

        /// <summary>
        /// The channels checked, counted from 0.
        /// </summary>
        public List<int> SelectedEncoderChannelNumbers { get; private set; }

        private Encoder Entered()
        {
            return new Encoder
            {
                Type = (DeviceType)_type.SelectedItem,
                Title = _connection.EncoderTitle.Length > 0 ? _connection.EncoderTitle : _connection.EncoderAddress,
                Address = _connection.EncoderAddress,
                Port = _connection.EncoderPort,
                UserName = _connection.EncoderUserName,
                Password = _connection.EncoderPassword,
                StreamingProtocol = VideoStreamingProtocol.Tcp,
            };
        }

        private void Read_Click(object sender, EventArgs e)
        {
            try
            {
                Encoder encoder = Entered();
                new HalFacade().UpdateDeviceCameras(encoder);
                _channels.Items.Clear();
                foreach (Camera camera in encoder.Cameras)
                {
                    _channels.Items.Add(camera.Title, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text);
            }
        }

        private void FormEncoderAdd_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            if (FormLayout.Refuse(this, _connection.EncoderAddress.Length == 0 ? "Enter an address." : null)
                || FormLayout.Refuse(this, IsValidIpAddress == null ? null : IsValidIpAddress(_connection.EncoderAddress)))
            {
                e.Cancel = true;
                return;
            }
            Encoder = Entered();
            SelectedEncoderChannelNumbers = _channels.CheckedIndices.Cast<int>().ToList();
        }
    }
}
