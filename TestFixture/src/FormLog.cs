/*
 * Collects timestamped log lines in a read-only text box. The three public methods tag the text
 * with a kind and pass it to Add, which moves to the UI thread when called from another thread and
 * appends one line.
 */
using System;
using System.Windows.Forms;

namespace TestFixture
{
    /// <summary>
    /// The hal's log lines and exceptions, newest last. Closing only hides the viewer.
    /// </summary>
    public partial class FormLog : Form
    {
        public FormLog()
        {
            InitializeComponent();
        }

        public void AddInfo(string text)
        {
            Add("Info", text);
        }

        public void AddWarning(string text)
        {
            Add("Warning", text);
        }

        public void AddException(Exception ex)
        {
            Add("Exception", ex.ToString());
        }

        private void Add(string kind, string text)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call without waiting, so the calling thread is not
                // blocked; the line is appended later on the UI thread.
                BeginInvoke(new Action<string, string>(Add), kind, text);
                return;
            }
            // For example a warning gives "14:03:07.125 Warning: text" followed by a newline.
            textBoxLog.AppendText(string.Format("{0:HH:mm:ss.fff} {1}: {2}{3}", DateTime.Now, kind, text, Environment.NewLine));
        }

        private void FormLog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled; other reasons, such as an application exit,
            // close the form normally.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Hide();
        }
    }
}
