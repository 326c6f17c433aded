/*
 * Lets the user pick a SQL Server instance from a list built from this machine's local instances
 * and the network enumerator; the choice is read back through CurrentItemSelectedSelected. Loading
 * is deferred: Load starts a short timer, and the tick runs the search, so the searching label can
 * be painted first. FindSqlServerInstances wraps FindInstances with cursor and refresh-button
 * state, while SearchingMessageVisible swaps the label and the list and sets whether OK and Cancel
 * are enabled.
 */
using System;
using System.Windows.Forms;
using System.Data.Sql;
using System.Collections.Generic;
using System.Data;
using CustomActionLibrary;

namespace SetupUi {
	public partial class FormListOfSqlServerInstances : Form {


		public FormListOfSqlServerInstances() {
			InitializeComponent();
            this.SearchingMessageVisible = true;

            this.Text = CoordinatorText.GetText(TextId.FormListOfSqlServerAvailable_Caption);
            this.labelSearching.Text = CoordinatorText.GetText(TextId.FormListOfSqlServerAvailable_Searching);

            this.buttonOk.Text = CoordinatorText.GetText(TextId.Common_ButtonOk);
            this.buttonCancel.Text = CoordinatorText.GetText(TextId.Common_ButtonCancel);
		}

		/// <summary>
		/// Returns early when the list already holds items, so a form shown again keeps its earlier
		/// results instead of searching anew.
		/// </summary>
		private void FormListOfSqlServerInstances_Load(object sender, System.EventArgs e) {
			//if user refreshed form.
            if (this.listBoxSqlServerInstances.Items.Count > 0)
                return;
			this.timerLoad.Start();
		}

		private void timerLoad_Tick(object sender, System.EventArgs e) {
			// Stopped first so the search runs once per Start; otherwise it would repeat every 10
			// ms.
			timerLoad.Stop();
            try {
                FindSqlServerInstances();
                // The refresh toolbar appears only after a search that did not throw.
                this.toolStrip.Visible = true;
            }
            catch(Exception ex) {
                // Shows the inner exception's text when there is one, otherwise the exception's
                // own text.
                this.labelSearching.Text = "Couldn't find instances." + (ex.InnerException ?? ex).ToString(); 
            }
		}

		private void FindSqlServerInstances() {
            labelSearching.Text = CoordinatorText.GetText(TextId.FormListOfSqlServerAvailable_Searching);
            this.toolStripButtonRefresh.Enabled = false;
            // The search runs synchronously on the UI thread, so the wait cursor stays until
            // FindInstances returns.
            Cursor.Current = Cursors.WaitCursor;
            SearchingMessageVisible = true;
			// On failure the label keeps the text FindInstances set, and Cancel is re-enabled
			// because setting SearchingMessageVisible to true just disabled it.
			if(FindInstances()) {
				this.SearchingMessageVisible = false;
			}
			else {
				this.SearchingMessageVisible = true;
                this.buttonCancel.Enabled = true;
			}
            Cursor.Current = Cursors.Default;
            this.toolStripButtonRefresh.Enabled = true;
		}

        /// <summary>
        /// Rebuilds the list from scratch and returns whether any entry was found; on failure it
        /// sets the label text itself.
        /// </summary>
        private bool FindInstances() {
            this.listBoxSqlServerInstances.Items.Clear();

            var instances = new List<string>();
            // Each local instance is prefixed, e.g. SQLEXPRESS becomes (local)\SQLEXPRESS.
            var localInstances = CustomActionLibrary.SqlServer.Instances;
            if (localInstances != null && localInstances.Length > 0) {
                foreach (var localInstance in localInstances)
                    instances.Add(String.Format("(local)\\{0}", localInstance));
            }

            // Mono has no network enumerator; the local instances are still listed without it.
            var table = new DataTable();
            try { table = SqlDataSourceEnumerator.Instance.GetDataSources(); }
            catch (NotImplementedException) { }
            foreach (DataRow row in table.Rows) {

                string serverName = row["ServerName"] as string;
                string instanceName = row["InstanceName"] as string;

                // Case-insensitive match, so a network row naming this computer is shown as
                // (local) as well.
                if (String.Compare(serverName, Environment.MachineName, true) == 0)
                    serverName = "(local)";

                // A row with no instance name is listed by server name alone, e.g. SERVER1;
                // otherwise as SERVER1\INST.
                if (string.IsNullOrEmpty(instanceName))
                    instances.Add(serverName);
                else
                    instances.Add(String.Format("{0}\\{1}", serverName, instanceName));
            }
            
            if (instances.Count > 0) {
                instances.Sort();
				this.listBoxSqlServerInstances.Items.AddRange(instances.ToArray());
                return true;
            }
			else {
                this.labelSearching.Text = "Couldn't find instances.";
                return false;
			}

		}

		/// <summary>
		/// Returns the first selected entry, or null when nothing is selected.
		/// </summary>
		public string CurrentItemSelectedSelected {
			get {
                if (listBoxSqlServerInstances.SelectedItems.Count == 0)
                    return null;
                int i = this.listBoxSqlServerInstances.SelectedIndices[0];
                return this.listBoxSqlServerInstances.Items[i] as string;
			}
		}

		/// <summary>
		/// Write-only switch: true shows the searching label, false shows the list, which is
		/// redocked to Fill to take the label's space. Each Update() repaints at once, because the
		/// search that follows blocks the UI thread. OK is enabled only when the list is shown and
		/// has a selection; Cancel only when the list is shown.
		/// </summary>
		private bool SearchingMessageVisible {
			set {
				labelSearching.Visible = value;
				labelSearching.Update();

				listBoxSqlServerInstances.Visible = !value;
				listBoxSqlServerInstances.Dock = DockStyle.Fill;
				listBoxSqlServerInstances.Update();

				buttonOk.Enabled = !value && listBoxSqlServerInstances.SelectedIndices.Count > 0;
				buttonOk.Update();

				buttonCancel.Enabled = !value;
				buttonCancel.Update();
			}
		}

		/// <summary>
		/// Reruns the search; FindInstances clears the previous entries first.
		/// </summary>
		private void toolStripButtonRefresh_Click(object sender, EventArgs e) {
            this.labelSearching.Text = CoordinatorText.GetText(TextId.FormListOfSqlServerAvailable_Searching);
            this.SearchingMessageVisible = true;
			FindSqlServerInstances();
		}

		private void listBoxSqlServerInstances_SelectedIndexChanged(object sender, EventArgs e) {
			// Keeps OK enabled in step with the selection.
			buttonOk.Enabled = listBoxSqlServerInstances.SelectedItems.Count > 0;
		}

		private void listBoxSqlServerInstances_DoubleClick(object sender, EventArgs e) {
			// Accepts and closes; if nothing is selected, CurrentItemSelectedSelected returns
			// null.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
    }
}
