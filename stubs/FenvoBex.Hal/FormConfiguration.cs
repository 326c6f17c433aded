// Part of the FenvoBex.Hal stand-in: the dialog that shows a device's or camera's configuration (XML)
// for editing and hands the edited text on when OK is pressed; read-only when nothing takes it.
using System;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    internal class FormConfiguration : Form
    {
        public FormConfiguration(string title, string text, Action<string> save)
        {
            ConfigurationEditor editor = new ConfigurationEditor(text) { Dock = DockStyle.Fill };
            editor.ReadOnly = save == null;
            Text = title;
            Width = 640;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            Button cancel = new Button { Text = save == null ? "Close" : "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            if (save != null)
            {
                Button ok = new Button { Text = "OK" };
                ok.Click += (sender, e) =>
                {
                    save(editor.Xml);
                    DialogResult = DialogResult.OK;
                };
                buttons.Controls.Add(ok);
            }
            Controls.Add(editor);
            Controls.Add(buttons);
            CancelButton = cancel;
        }
    }
}
