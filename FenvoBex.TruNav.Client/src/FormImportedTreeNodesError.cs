/*
 * Shows the outcome of an address book import. Assigning AddressBook fills five summary labels
 * with success and failure counts per category, and fills a read-only grid with one row for each
 * imported item whose error message is not empty. The constructor replaces the designer captions
 * with texts from CoordinatorText. The Export button does no exporting itself: it raises
 * ExportNodeErrors with the current address book, and subscribers decide what exporting means.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class FormImportedTreeNodesError : Form
    {
        /// <summary>
        /// Import result backing the AddressBook property; it stays null until the property is set,
        /// and Populate does nothing while it is null.
        /// </summary>
        AddressBookImportedTreeNodes _addressBook;

        public AddressBookImportedTreeNodes AddressBook
        {
            get
            {
                return _addressBook;
            }
            // Every assignment repopulates the dialog, even with the same object. Assigning null
            // leaves the earlier labels and rows on screen, because Populate returns early.
            set
            {
                _addressBook = value;
                Populate();
            }
        }

        public FormImportedTreeNodesError()
        {
            InitializeComponent();

            // These captions must be set after InitializeComponent, or the designer texts would
            // replace them.
            Text = CoordinatorText.GetText(TextId.AddressBookImportErrorTitle);
            buttonClose.Text = CoordinatorText.GetText(TextId.Close);
            exportButton.Text = CoordinatorText.GetText(TextId.Export);
            // Indexes 0 to 3 follow the AddRange order in InitializeComponent (NodeType, Title,
            // IP, Error), so reordering the columns there would put these headers on the wrong
            // columns.
            dataGridViewErrors.Columns[0].HeaderText = CoordinatorText.GetText(TextId.AddressBookImportErrorHeaderNodeType);
            dataGridViewErrors.Columns[1].HeaderText = CoordinatorText.GetText(TextId.GeneralTitle);
            dataGridViewErrors.Columns[2].HeaderText = CoordinatorText.GetText(TextId.IPAddress);
            dataGridViewErrors.Columns[3].HeaderText = CoordinatorText.GetText(TextId.Error);
        }


        /// <summary>
        /// Rebuilds the labels and grid from _addressBook. Label texts are overwritten each time,
        /// and rows are cleared first so a repeated assignment does not duplicate them. Rows are
        /// added by kind in a fixed order: device folders, devices, map folders, maps, website
        /// folders, websites, panel folders, panels, logical view folders, logical views.
        /// </summary>
        private void Populate()
        {
            if (_addressBook == null) return;

            int fails = 0;
            int success = 0;
            dataGridViewErrors.Rows.Clear();

            // Each counter pair is read from the address book and turned into one summary line;
            // the locals are reused for every category.
            success = _addressBook.DevicesImportedSuccessfully;
            fails = _addressBook.DevicesImportedWithErrors;
            labelDeviceError.Text = GetErrorStatement(DirectoryNodeType.Device, fails, success);

            success = _addressBook.MapsImportedSuccessfully;
            fails = _addressBook.MapsImportedError;
            labelMapError.Text = GetErrorStatement(DirectoryNodeType.Map, fails, success);

            success = _addressBook.WebsitesImportedSuccessfully;
            fails = _addressBook.WebsitesImportedError;
            labelWebsiteError.Text = GetErrorStatement(DirectoryNodeType.WebPage, fails, success);

            success = _addressBook.AccessControlPanelsImportedSuccessfully;
            fails = _addressBook.AccessControlPanelsImportedError;
            labelPanelError.Text = GetErrorStatement(DirectoryNodeType.AccessControlPanel, fails, success);

            success = _addressBook.LogicalViewsImportedSuccessfully;
            fails = _addressBook.LogicalViewsImportedError;
            labelLogicalViewError.Text = GetErrorStatement(DirectoryNodeType.LogicalView, fails, success);

            //construct Device Recorder Folder:
            string cat = CoordinatorText.GetText(TextId.AddressBookType_DeviceFolder);
            foreach (AddressBookDeviceFolderInfo fol in _addressBook.FoldersImported)
            {
                // Only items with a non-empty ErrorMessage get a row, so successful imports never
                // show in the grid.
                if (!string.IsNullOrEmpty(fol.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    // Folders have no address, so the IP column gets an empty string.
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, fol.DeviceFolder.Title, string.Empty, fol.ErrorMessage });
                }
            }
            //construct Device Recorders:
            foreach (AddressBookDeviceInfo rec in _addressBook.DevicesImported)
            {
                if (!string.IsNullOrEmpty(rec.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    // Device rows show the name of Device.Type rather than the localized category
                    // in cat, and the device address goes in the IP column.
                    dataGridViewErrors.Rows[row].SetValues(new object[] { rec.Device.Type.ToString(), rec.Device.Title, rec.Device.Address, rec.ErrorMessage });
                }
            }
            //construct Map Folder:
            cat = CoordinatorText.GetText(TextId.AddressBookType_MapFolder);
            foreach (AddressBookMapFolderInfo fol in _addressBook.MapFoldersImported)
            {
                if (!string.IsNullOrEmpty(fol.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, fol.MapFolder.Title, string.Empty, fol.ErrorMessage });
                }
            }
            //construct Maps:
            cat = CoordinatorText.GetText(TextId.AddressBookType_Map);
            foreach (AddressBookMapInfo map in _addressBook.MapsImported)
            {
                if (!string.IsNullOrEmpty(map.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    // Like folders, maps have no address, so their IP cell is empty; the same
                    // holds for websites and logical views below.
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, map.MapImport.Title, string.Empty, map.ErrorMessage });
                }
            }
            //construct website folder
            cat = CoordinatorText.GetText(TextId.AddressBookType_WebsiteFolder);
            foreach (AddressBookWebsiteFolderInfo fol in _addressBook.WebsiteFoldersImported)
            {
                if (!string.IsNullOrEmpty(fol.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, fol.websiteFolder.Title, string.Empty, fol.ErrorMessage });
                }
            }
            //construct website 
            cat = CoordinatorText.GetText(TextId.AddressBookType_WebSite);
            foreach (AddressBookWebsiteInfo website in _addressBook.WebsitesImported)
            {
                if (!string.IsNullOrEmpty(website.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, website.website.Title, string.Empty, website.ErrorMessage });
                }
            }
            //construct acp cat
            cat = CoordinatorText.GetText(TextId.AddressBookType_ACPFolder);
            foreach (AddressBookAccessControlPanelFolderInfo fol in _addressBook.AccessControlPanelFoldersImported)
            {
                if (!string.IsNullOrEmpty(fol.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, fol.ControlPanelFolder.Title, string.Empty, fol.ErrorMessage });
                }
            }
            //construct acp device
            cat = CoordinatorText.GetText(TextId.AddressBookType_ACP);
            foreach (AddressBookAccessControlPanelInfo acp in _addressBook.AccessControlPanelsImported)
            {
                if (!string.IsNullOrEmpty(acp.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    // Title is read through a cast to AccessControlDevice, which throws if
                    // ControlPanel is some other type; Address is read without the cast.
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, ((AccessControlDevice)acp.ControlPanel).Title, acp.ControlPanel.Address, acp.ErrorMessage });
                }
            }
            //construct logical view folder
            cat = CoordinatorText.GetText(TextId.AddressBookType_LogicalViewFolder);
            foreach (AddressBookLogicalViewFolderInfo fol in _addressBook.LogicalViewFoldersImported)
            {
                if (!string.IsNullOrEmpty(fol.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, fol.ViewFolder.Title, string.Empty, fol.ErrorMessage });
                }
            }
            //construct logical view
            cat = CoordinatorText.GetText(TextId.AddressBookType_LogicalView);
            foreach (AddressBookLogicalViewInfo view in _addressBook.LogicalViewsImported)
            {
                if (!string.IsNullOrEmpty(view.ErrorMessage))
                {
                    int row = dataGridViewErrors.Rows.Add();
                    dataGridViewErrors.Rows[row].SetValues(new object[] { cat, view.View.Title, string.Empty, view.ErrorMessage });
                }
            }
        }

        /// <summary>
        /// Builds one summary line as the enum name, a colon and a localized count text. All three
        /// texts are formatted up front, then one is chosen. Success-only is the default. With
        /// errCount 2 and success 5, the combined text gets 5 and 2. With errCount 2 and success 0,
        /// the failure-only text gets 2. With both counts at 0, the success-only text is used with
        /// 0.
        /// </summary>
        private string GetErrorStatement(DirectoryNodeType nodetype, int errCount, int success)
        {
            string result = string.Empty;
            string success_item = string.Format(CoordinatorText.GetText(TextId.AddressbookImportErrorSuccessItemOnly), success);
            string failed_item = string.Format(CoordinatorText.GetText(TextId.AddressbookImportErrorFailureItemOnly), errCount);
            string all_item = string.Format(CoordinatorText.GetText(TextId.AddressbookImportErrorSucessFailureTotalItems), success, errCount);
            // The enum name is not localized, so it shows exactly as declared, for example
            // "WebPage" for the website line.
            string category = nodetype.ToString();
            result = string.Format("{0}: {1}", category, success_item);
            if (errCount > 0)
            {
                if (success > 0)
                {
                    result = string.Format("{0}: {1}", category, all_item);
                }
                else
                {
                    result = string.Format("{0}: {1}", category, failed_item);
                }
            }
            return result;
        }

        /// <summary>
        /// Signature for export subscribers; they receive the whole import result, not the grid
        /// rows.
        /// </summary>
        public delegate void NodeErrorExportHandler(AddressBookImportedTreeNodes addressbook);

        private void exportButton_Click(object sender, EventArgs e)
        {
            // Passes the current field, which is null if AddressBook was never set.
            FireExport(_addressBook);
        }

        public event NodeErrorExportHandler ExportNodeErrors;

        private void FireExport(AddressBookImportedTreeNodes addressbook)
        {
            // With no subscriber attached, clicking Export does nothing.
            if (ExportNodeErrors == null)
                return;

            ExportNodeErrors(addressbook);
        }
    }
}
