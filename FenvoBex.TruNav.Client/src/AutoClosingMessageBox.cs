/*
 * Shows a modal box with a message and an OK button that closes by itself once the given number of
 * milliseconds has passed. The static Show builds the form, blocks in ShowDialog until OK, Enter
 * or the timer closes it, then disposes it; the timer is freed when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A message box that closes itself when its time runs out, so a forced logout does not wait
    /// for the user.
    /// </summary>
    public class AutoClosingMessageBox : Form
    {
        private readonly Timer _timer = new Timer();

        private AutoClosingMessageBox(string text, string caption, int timeout)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(360, 120);

            var label = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(10) };
            var button = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(label);
            Controls.Add(button);
            AcceptButton = button;

            // Timer.Interval is in milliseconds and must be at least 1, so a timeout of 0 or less
            // throws here.
            _timer.Interval = timeout;
            _timer.Tick += (sender, e) => Close();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting the timer here rather than in the constructor makes the countdown run from
            // when the box becomes visible.
            _timer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _timer.Dispose();
            base.OnFormClosed(e);
        }

        public static void Show(string text, string caption, int timeout)
        {
            using (var messageBox = new AutoClosingMessageBox(text, caption, timeout))
            {
                messageBox.ShowDialog();
            }
        }
    }
}
