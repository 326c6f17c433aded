// Part of the FenvoBex.Hal stand-in: an editor of a device's configuration (XML text).
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    internal class ConfigurationEditor : UserControl
    {
        private readonly TextBox _text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };

        public ConfigurationEditor(string xml)
        {
            _text.Text = (xml ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
            Controls.Add(_text);
            Size = new Size(400, 300);
        }

        public string Xml
        {
            get { return _text.Text; }
        }

        public bool ReadOnly
        {
            set { _text.ReadOnly = value; }
        }
    }
}
