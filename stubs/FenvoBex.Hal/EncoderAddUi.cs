// Stand-in for the device layer FenvoBex.Hal's EncoderAddUi: the fields of an encoder's connection.
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class EncoderAddUi : UserControl
    {
        private readonly TextBox _title = new TextBox();
        private readonly TextBox _address = new TextBox();
        private readonly NumericUpDown _port = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 8000 };
        private readonly TextBox _userName = new TextBox { Text = "admin" };
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };

        public EncoderAddUi()
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            FormLayout.Row(table, "Title", _title);
            FormLayout.Row(table, "Address", _address);
            FormLayout.Row(table, "Port", _port);
            FormLayout.Row(table, "User name", _userName);
            FormLayout.Row(table, "Password", _password);
            Controls.Add(table);
            AutoSize = true;
        }

        public string EncoderTitle
        {
            get { return _title.Text.Trim(); }
            set { _title.Text = value; }
        }

        public string EncoderAddress
        {
            get { return _address.Text.Trim(); }
            set { _address.Text = value; }
        }

        public int EncoderPort
        {
            get { return (int)_port.Value; }
            set { _port.Value = value; }
        }

        public string EncoderUserName
        {
            get { return _userName.Text; }
            set { _userName.Text = value; }
        }

        public string EncoderPassword
        {
            get { return _password.Text; }
            set { _password.Text = value; }
        }
    }
}
