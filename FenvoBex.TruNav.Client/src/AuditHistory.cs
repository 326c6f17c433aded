using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The audit history tab of the settings: who did what and when, for the chosen days.
    /// </summary>
    public partial class AuditHistory : UserControl
    {
        public AuditHistory()
        {
            InitializeComponent();
            dateTimePickerStart.Value = DateTime.Today.AddDays(-7);
            dateTimePickerEnd.Value = DateTime.Today;
        }

        /// <summary>
        /// Reads every kind of event between the chosen days, both included.
        /// </summary>
        public void Populate()
        {
            var filter = new bool[Enum.GetValues(typeof(AuditEvents)).Length];
            // The first flag stands for all events.
            filter[0] = true;
            var dataStore = Builder.CoordinatorDataStore;
            dataStore.GetAuditHistoryList(filter, dateTimePickerStart.Value.Date, dateTimePickerEnd.Value.Date.AddDays(1));
            dataGridView.DataSource = dataStore.DataStore.AuditHistory;
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            Populate();
        }
    }
}
