using System.Collections.Generic;
using System.Windows.Forms;

using FenvoBex.TruNav.Common;

namespace DeviceManager
{
    public partial class FormStorageCalculator : Form
    {
        public FormStorageCalculator()
        {
            InitializeComponent();
            // Set title text
            Text = CoordinatorText.GetText(TextId.MENUITEM_STORAGECALC);
            Icon = Builder.CoordinatorDeviceManager.GetIcon("Icon.ico");
        }

        public void LoadData(List<Device> devices)
        {
            storageCalculator.LoadData(devices);
            storageCalculator.LoadThumbnails();
        }

        public void LoadData(Device recorder, List<Device> cameras)
        {
            storageCalculator.LoadData(recorder, cameras);
            storageCalculator.LoadThumbnails();
        }

        /// <summary>
        /// When the user closes it, closing is cancelled and the form only hidden, so this instance keeps its loaded data
        /// and can be shown again; disposal never happens through user closing.
        /// </summary>
        void FormStorageCalculator_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            this.Visible = false;
            e.Cancel = true;
        }
    } 
}
