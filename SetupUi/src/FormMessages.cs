/*
 * Keeps a timestamped message log in two list views: every message goes to the all-messages list,
 * progress messages also go to the progress list, and errors are shown in red. The form hides
 * instead of closing, so its lists survive and it can be shown again, and the all-messages list
 * can be exported to a text file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace SetupUi {
	public partial class FormMessages : Form {

		public String LogMessage { set { AddMessage(this.listViewAllMessages, value, Color.Black); } }
		public String LogMessageError { set { AddMessage(this.listViewAllMessages, value, Color.Red); } }
		public String ProgressMessage { set { AddMessage(this.listViewAllMessages, value, Color.Black); AddMessage(this.listViewProgressMessages, value, Color.Black); } }

		public FormMessages() {
			InitializeComponent();
			// Width -2 sizes the column to its header, and for the last column fills the remaining
			// space; SizeChanged reapplies it.
			this.columnHeaderMessage.Width = -2;
		}

		private void linkLabelClearList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			this.listViewAllMessages.Items.Clear();
			this.listViewProgressMessages.Items.Clear();
		}

		private void AddMessage(ListView listView, string message, Color textColor) {
			ListViewItem item = new ListViewItem();
			// 24-hour time with milliseconds, e.g. 14:05:09.123.
			item.Text = DateTime.Now.ToString("HH:mm:ss.fff");
			item.ForeColor = textColor;
			item.SubItems.Add(message);
			listView.Items.Add(item);
			// Repaints at once, so messages appear even while the UI thread is busy.
			listView.Refresh();
		}

		private void FormMessages_FormClosing(object sender, FormClosingEventArgs e) {
			// Cancelling the close and hiding instead keeps the form and its messages for reuse.
			e.Cancel = true;
			this.Visible = false;
		}

		private void FormMessages_SizeChanged(object sender, EventArgs e) {
			this.columnHeaderMessage.Width = -2;
		}

		private void linkLabelExportList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			saveFileDialog.Filter = "Installer Log|*.txt";
			if(saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			ExportFile(saveFileDialog.FileName);
		}

		private void ExportFile(string filepath) {
			using(StreamWriter writer = new StreamWriter(filepath)) {
				for(int i = 0; i < this.listViewAllMessages.Items.Count; i++) {
					//write in file: time, log information and/or error message.
					ListViewItem item = this.listViewAllMessages.Items[i];
					// One line per message: timestamp, two spaces, message, e.g. "14:05:09.123
					// Done".
					String text = String.Format("{0}  {1}", item.Text, item.SubItems[1].Text);
					writer.WriteLine(text);
				}
			}
		}

	}
}
