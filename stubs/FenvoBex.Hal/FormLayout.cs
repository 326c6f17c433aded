// Part of the FenvoBex.Hal stand-in: lays out the stand-in's dialogs, a column of labelled fields
// over OK and Cancel buttons.
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    internal static class FormLayout
    {
        /// <summary>
        /// Gives the form its fields table (returned) and OK/Cancel buttons.
        /// </summary>
        public static TableLayoutPanel Dialog(Form form, string title)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = false;
            form.ShowInTaskbar = false;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            form.Padding = new Padding(8);
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += (sender, e) => form.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            form.Controls.Add(table);
            form.Controls.Add(buttons);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return table;
        }

        public static T Row<T>(TableLayoutPanel table, string label, T control) where T : Control
        {
            control.Width = 220;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Keeps the dialog open when the error isn't empty, showing it.
        /// </summary>
        public static bool Refuse(Form form, string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                return false;
            }
            MessageBox.Show(form, error, form.Text);
            form.DialogResult = DialogResult.None;
            return true;
        }
    }
}
