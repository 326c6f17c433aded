/*
 * Imports navigator content from a file into the data store and then into the navigator tree.
 * ServerSettings_ImportNavigatorNodes asks the user for a file and hands files with a ".csv"
 * extension to DevicesAddressBookImport; any other file is read as tree nodes covering devices,
 * websites, access control panels, maps and logical views. Each kind follows one pattern: a new
 * top-level folder is stored first, parent references of -1 are remapped to it, folders are stored
 * and their old ids remapped, items with no stored parent are moved under the new folder, and then
 * the items are stored. An entry that already has an ErrorMessage is skipped, and a failure while
 * storing it is logged and written into that ErrorMessage. An error dialog lists these entries and
 * can export them to CSV. Map markers are rewritten last, so that they point at the cameras,
 * doors, panels, maps and websites that now exist in the store.
 */
using System;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region Methods

        /// <summary>
        /// Reads the address book with AddressBookImportGeNav. If any entry failed, it shows the
        /// error dialog modally, before anything is written. If at least one device succeeded, it
        /// stores folders and devices under a new top-level folder and shows that folder in the
        /// tree. An IOException thrown from any of these steps is caught below, so the user gets a
        /// message box and a status error instead of a crash.
        /// </summary>
        public void DevicesAddressBookImport(string filePath)
        {
            var addressBook = new AddressBookImportGeNav(filePath);

            if (addressBook == null)
            {
                return;
            }

            try
            {
                // The wait cursor only covers the parse. If ImportFromFile throws, the catch block
                // clears the cursor instead.
                UseWaitCursor = true;
                addressBook.ImportFromFile();
                UseWaitCursor = false;

                // The dialog is kept in _formDevicesImportAddressBookError because the Export
                // handler and GetExportData read the address book back through that field. The
                // field therefore has to be set before ShowDialog blocks.
                if (addressBook.ImportErrors > 0)
                {
                    Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.NavigatorMainAddressBookImportErrors));
                    _formDevicesImportAddressBookError = new FormDevicesImportAddressBookError();
                    _formDevicesImportAddressBookError.Export += FormDevicesImportAddressBookError_Export;
                    _formDevicesImportAddressBookError.AddressBook = addressBook;
                    _formDevicesImportAddressBookError.ShowDialog(Builder.FormMain);
                }

                if (addressBook.DevicesImportedSuccessfully > 0)
                {
                    // The top-level folder is created and stored first so that its Id exists.
                    // AdjustFolderIds then maps the old id -1 to that Id. This is the same
                    // old-to-new id pattern the map, website and panel paths use after storing
                    // each folder.
                    DeviceFolder device_folder = CreateTopLevelImportFolder(addressBook);

                    AdjustFolderIds(addressBook, -1, device_folder.Id);
                    // Folders are stored before devices so that devices are stored after their
                    // parent folders. The parent check and the device insert run only after all
                    // folder ids have been remapped.
                    AddImportedFoldersToDatabase(addressBook);
                    EnsureAllDevicesHaveParentFolder(addressBook, device_folder);
                    AddImportedDevicesToDatabase(addressBook);
                    UpdateImportedDeviceCamerasToDataStore(addressBook);

                    // Permissions are applied only after every folder, device and camera from this
                    // import is in the store, so the new items are included.
                    Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

                    // The tree is updated last, from the stored top-level folder and its devices,
                    // and the devices node is then expanded.
                    DeviceFolderAddWithDevices(device_folder);
                    _navigator.DevicesExpandNode(true);

                    var msg = string.Format(CoordinatorText.GetText(TextId.NavigatorImportDevicesSuccessMsg), addressBook.DevicesImportedSuccessfully);
                    Builder.FormMain.ShowStatusMessage(msg);
                }

                // If nothing counted as an import error and no device succeeded, but the address
                // book still reports errors, no dialog was shown. The status bar error is the only
                // signal the user gets in that case.
                if (addressBook.ImportErrors <= 0 && addressBook.DevicesImportedSuccessfully <= 0 && addressBook.ErrorCount > 0)
                {
                    Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.NavigatorMainAddressBookImportErrors));
                }
            }
            catch (IOException)
            {
                UseWaitCursor = false;
                // The message names the address book's own FilePath, which is the same path that
                // was passed to this method.
                string error = string.Format(CoordinatorText.GetText(TextId.CoordinatorFileCannotBeOpened), addressBook.FilePath);
                MessageBox.Show(error, CoordinatorText.GetText(TextId.NavigatorMainAddressBookImportErrors));
                Builder.FormMain.ShowStatusMessageError(error);
            }
        }

        /// <summary>
        /// Handles the Export event of the device error dialog. It asks for a target file, starting
        /// on the Desktop, and returns if the user cancels. It then writes one CSV header row plus
        /// the error rows from GetExportData. Only an IOException is turned into a message box that
        /// names the file; any other exception propagates to the event's caller.
        /// </summary>
        void FormDevicesImportAddressBookError_Export()
        {
            string dialogHeading = CoordinatorText.GetText(TextId.NavigatorExportFileDialogHeading);
            string dialogFilter = CoordinatorText.GetText(TextId.NavigatorFileFilterExPartExport);
            string fileName = string.Empty;

            var fileDialog = new SaveFileDialog();
            
            fileDialog.RestoreDirectory = true;
            fileDialog.Title = dialogHeading;
            fileDialog.Filter = dialogFilter;
            fileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

            if (fileDialog.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }

            fileName = fileDialog.FileName;

            try
            {
                CsvExporter.ExportToCsv(fileName, this.GetExportHeaders(), GetExportData());
            }
            catch (IOException)
            {
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.NavigatorExportFileErrorMsg), fileName));
            }
        }

        /// <summary>
        /// These are two column headers, a tree node title and an error message. They match the two
        /// values in each row built by GetExportData.
        /// </summary>
        List<string> GetExportHeaders()
        {
            // Tree Node, Error Message
            return new List<string>
            {
                CoordinatorText.GetText(TextId.NavigatorExportFileTreeNodeHeading), CoordinatorText.GetText(TextId.NavigatorExportFileErrorMsgHeading)
            };
        }

        /// <summary>
        /// Builds one row of (title, error message) for every imported device, and then every
        /// imported folder, whose ErrorMessage is not null or empty. Entries without an error
        /// produce no row. For example, three devices with one error and no folder errors give a
        /// single row. The address book is read through _formDevicesImportAddressBookError, so this
        /// only works after DevicesAddressBookImport has assigned that field.
        /// </summary>
        List<List<string>> GetExportData()
        {
            var dataList = new List<List<string>>();
            foreach (AddressBookDeviceInfo deviceInfo in _formDevicesImportAddressBookError.AddressBook.DevicesImported)
            {
                if (!String.IsNullOrEmpty(deviceInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(deviceInfo.Device.Title);
                    data.Add(deviceInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookDeviceFolderInfo deviceFolderInfo in _formDevicesImportAddressBookError.AddressBook.FoldersImported)
            {
                if (!String.IsNullOrEmpty(deviceFolderInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(deviceFolderInfo.DeviceFolder.Title);
                    data.Add(deviceFolderInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            return dataList;
        }

        /// <summary>
        /// Menu entry point for importing navigator nodes. It lets the user pick a file, sends CSV
        /// files to the device address book import, and reads every other file as tree nodes.
        /// Devices are imported first. Websites, access control panels, maps and logical views
        /// follow, each only if at least one of that kind succeeded.
        /// </summary>
        public void ServerSettings_ImportNavigatorNodes()
        {
            // Retrieve the import file name
            var openFileDialog = new OpenFileDialog();

            openFileDialog.Title = CoordinatorText.GetText(TextId.NavigatorMainMenuImportNodesDialogHeading);
            
            openFileDialog.Filter = CoordinatorText.GetText(TextId.NavigatorFileFilterExPartImport);

            openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);  
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }

            string msg = string.Format(CoordinatorText.GetText(TextId.NavigatorImportNodesPleaseWaitMsg));
            Builder.FormMain.ShowStatusMessage(msg);

            // Path.GetExtension includes the dot, and == is an ordinal, case-sensitive comparison.
            // So only a lowercase ".csv" takes this path, while "data.CSV" is read as tree nodes.
            // DevicesAddressBookImport reports its own results, which is why this method returns
            // straight after it.
            if (Path.GetExtension(openFileDialog.FileName) == ".csv")
            {
                this.DevicesAddressBookImport(openFileDialog.FileName);
                return;
            }

            var addressBook = new AddressBookImportedTreeNodes(openFileDialog.FileName);
                
            try
            {
                UseWaitCursor = true;
                addressBook.ImportFromFile();
                UseWaitCursor = false;

                // Unlike the device path, this dialog is not kept in a field. Its ExportNodeErrors
                // event passes the address book to the handler as an argument.
                if (addressBook.ImportErrors > 0)
                {
                    FormImportedTreeNodesError formImportNodesError = new FormImportedTreeNodesError();
                    formImportNodesError.ExportNodeErrors += FormImportNodesError_Export;
                    formImportNodesError.AddressBook = addressBook;
                    formImportNodesError.ShowDialog(Builder.FormMain);
                }

                // This is the same device sequence as in DevicesAddressBookImport: store the
                // top-level folder, remap -1, add folders, reparent devices, add devices, update
                // cameras, apply permissions, then refresh the tree.
                if (addressBook.DevicesImportedSuccessfully > 0)
                {
                    DeviceFolder device_folder = CreateTopLevelImportFolder(addressBook);

                    AdjustFolderIds(addressBook, -1, device_folder.Id);
                    AddImportedFoldersToDatabase(addressBook);
                    EnsureAllDevicesHaveParentFolder(addressBook, device_folder);
                    AddImportedDevicesToDatabase(addressBook);
                    UpdateImportedDeviceCamerasToDataStore(addressBook);

                    Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

                    DeviceFolderAddWithDevices(device_folder);
                    _navigator.DevicesExpandNode(true);
                }
                else
                {
                    //update DataStore camera to fix the issue that imported cameras were disconnected
                    UpdateImportedDeviceCamerasToDataStore(addressBook);
                }

                // Devices are handled before maps because marker remapping looks cameras up
                // through each entry's Device. Websites and control panels are stored before maps
                // because website, panel and door markers are matched by title against the store.
                // Each kind has its own top-level folder and runs independently.
                if (addressBook.WebsitesImportedSuccessfully > 0)
                {
                    this.ImportWebsitesAndWebsiteFolders(addressBook);
                }

                if (addressBook.AccessControlPanelsImportedSuccessfully > 0)
                {
                    this.ImportControlPanelsAndControlPanelFolders(addressBook);
                }

                if (addressBook.MapsImportedSuccessfully > 0)
                {
                    this.ImportMapsAndMapFolders(addressBook);
                }

                if (addressBook.LogicalViewsImportedSuccessfully > 0)
                {
                    this.ImportLogicalViewsandLogicalViewFolders(addressBook);
                }
            }
            catch (IOException)
            {
                UseWaitCursor = false;
                string error = string.Format(CoordinatorText.GetText(TextId.CoordinatorFileCannotBeOpened), openFileDialog.FileName);
                MessageBox.Show(error, CoordinatorText.GetText(TextId.NavigatorMainAddressBookImportErrors));
                Builder.FormMain.ShowStatusMessageError(error);
                // The return skips the success status message below, leaving the error text in the
                // status bar.
                return;
            }

            // The message reports only the device count. If a file held only maps or websites, it
            // shows zero devices even though other nodes were imported.
            msg = string.Format(CoordinatorText.GetText(TextId.NavigatorImportDevicesSuccessMsg), addressBook.DevicesImportedSuccessfully);
            Builder.FormMain.ShowStatusMessage(msg);
        }

        /// <summary>
        /// Goes through every imported device entry. An entry with an error is repointed at an
        /// already stored device with the same address and port, when one exists, and is not
        /// connected. A device without an error that is not yet connected, and that passes
        /// IsValidConnection, is connected synchronously, updated in the store, and then has its
        /// encoders and panoramic cameras initialized. An exception for one device is logged and
        /// stored in that entry's ErrorMessage, and the loop continues with the next device.
        /// </summary>
        private void UpdateImportedDeviceCamerasToDataStore(AddressBookImport addressBook)
        {
            foreach (AddressBookDeviceInfo di in addressBook.DevicesImported)
            {
                try
                {
                    Device device = di.Device;

                    if (!string.IsNullOrEmpty(di.ErrorMessage))
                    {
                        // Swapping di.Device for the stored duplicate lets UpdateMarkerCameraId
                        // and the other marker methods, which read sb.Device, find cameras that
                        // exist in the store.
                        if (Builder.CoordinatorDataStore.DeviceAddressExists(device, device.Address, device.Port))
                        {
                            Device duplicated_device = Builder.CoordinatorDataStore.DeviceGetByAddressAndPort(device, device.Address, device.Port, device.Type);

                            if (duplicated_device != null)
                            {
                                di.Device = duplicated_device;
                            }
                        }
                        continue;
                    }

                    // Devices that are already connected, or that fail IsValidConnection, are left
                    // as they are and are not stored again here.
                    if (!device.IsConnected)
                    {
                        if (this.IsValidConnection(device))
                        {
                            // ConnectSync runs before DeviceUpdate so that the device's camera
                            // list is in place when the device is stored. If Tag is null or not a
                            // DeviceInfo, the cast below throws and the device ends up in the
                            // catch with that exception's message.
                            Builder.CoordinatorHal.ConnectSync(device);

                            // Set device status as verified, and give the cameras without one their CameraInfo,
                            // before they are stored.
                            ((DeviceInfo)device.Tag).IsVerified = true;
                            foreach (Camera camera in device.Cameras)
                            {
                                if (camera.Tag == null)
                                {
                                    camera.Tag = new CameraInfo();
                                }
                            }

                            Builder.CoordinatorDataStore.DeviceUpdate(device);

                            // Encoders and panoramic cameras are initialized only after the device
                            // has been updated in the store.
                            foreach (Encoder encoder in device.Encoders)
                            {
                                this.EncoderInitialize(device, encoder);
                            }

                            foreach (CameraPanoramic camera in device.PanoramicCameras)
                            {
                                this.PanoramicCameraInitialize(device, camera);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning("Device " + di.Device.Title + " failed to update its cameras to datastore ");
                    di.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Handles ExportNodeErrors from the tree node error dialog. The dialog, cancel and
        /// IOException handling are the same as for the device export. The rows come from the
        /// address book passed in, covering every node kind.
        /// </summary>
        void FormImportNodesError_Export(AddressBookImportedTreeNodes addressbook)
        {
            //Need to select a location on disk to save file
            string dialogHeading = CoordinatorText.GetText(TextId.NavigatorExportFileDialogHeading);
            string dialogFilter = CoordinatorText.GetText(TextId.NavigatorFileFilterExPartExport);
            string fileName = string.Empty;

            var fileDialog = new SaveFileDialog();
            
            fileDialog.RestoreDirectory = true;
            fileDialog.Title = dialogHeading;
            fileDialog.Filter = dialogFilter;
            fileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

            if (fileDialog.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }

            //Write contents of Error Form to .CSV file
            fileName = fileDialog.FileName;

            try
            {
                CsvExporter.ExportToCsv(fileName, this.GetNodesExportHeaders(), GetNodesExportData(addressbook));
            }
            catch (IOException)
            {
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.NavigatorExportFileErrorMsg), fileName));
            }
        }

        /// <summary>
        /// These are the same two headers as GetExportHeaders, so both error exports produce files
        /// with the same layout.
        /// </summary>
        List<string> GetNodesExportHeaders()
        {
            // Tree Node, Error Message
            return new List<string>
            {
                CoordinatorText.GetText(TextId.NavigatorExportFileTreeNodeHeading), CoordinatorText.GetText(TextId.NavigatorExportFileErrorMsgHeading)
            };
        }

        /// <summary>
        /// Adds one (title, error message) row for each entry with a non-empty ErrorMessage. The
        /// row order is: devices, device folders, map folders, maps, website folders, websites,
        /// panel folders, panels, logical view folders, logical views. If the address book has no
        /// errors, the list comes back empty and the CSV holds only its header row.
        /// </summary>
        List<List<string>> GetNodesExportData(AddressBookImportedTreeNodes addressbook)
        {
            var dataList = new List<List<string>>();
            //Export list of errors and their respective node titles
            foreach (AddressBookDeviceInfo deviceInfo in addressbook.DevicesImported)
            {
                if (!String.IsNullOrEmpty(deviceInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(deviceInfo.Device.Title);
                    data.Add(deviceInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookDeviceFolderInfo deviceFolderInfo in addressbook.FoldersImported)
            {
                if (!String.IsNullOrEmpty(deviceFolderInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(deviceFolderInfo.DeviceFolder.Title);
                    data.Add(deviceFolderInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookMapFolderInfo mapFolderInfo in addressbook.MapFoldersImported)
            {
                if (!String.IsNullOrEmpty(mapFolderInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(mapFolderInfo.MapFolder.Title);
                    data.Add(mapFolderInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookMapInfo mapInfo in addressbook.MapsImported)
            {
                if (!String.IsNullOrEmpty(mapInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(mapInfo.MapImport.Title);
                    data.Add(mapInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookWebsiteFolderInfo websiteFolderInfo in addressbook.WebsiteFoldersImported)
            {
                if (!String.IsNullOrEmpty(websiteFolderInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(websiteFolderInfo.websiteFolder.Title);
                    data.Add(websiteFolderInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookWebsiteInfo websiteInfo in addressbook.WebsitesImported)
            {
                if (!String.IsNullOrEmpty(websiteInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(websiteInfo.website.Title);
                    data.Add(websiteInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookAccessControlPanelFolderInfo cpFolderInfo in addressbook.AccessControlPanelFoldersImported)
            {
                if (!String.IsNullOrEmpty(cpFolderInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(cpFolderInfo.ControlPanelFolder.Title);
                    data.Add(cpFolderInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookAccessControlPanelInfo cpInfo in addressbook.AccessControlPanelsImported)
            {
                if (!String.IsNullOrEmpty(cpInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(cpInfo.ControlPanel.Title);
                    data.Add(cpInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookLogicalViewFolderInfo viewFolderInfo in addressbook.LogicalViewFoldersImported)
            {
                if (!String.IsNullOrEmpty(viewFolderInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(viewFolderInfo.ViewFolder.Title);
                    data.Add(viewFolderInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }

            foreach (AddressBookLogicalViewInfo viewInfo in addressbook.LogicalViewsImported)
            {
                if (!String.IsNullOrEmpty(viewInfo.ErrorMessage))
                {
                    var data = new List<string>();
                    data.Add(viewInfo.View.Title);
                    data.Add(viewInfo.ErrorMessage);
                    dataList.Add(data);
                }
            }
            return dataList;
        }

        /// <summary>
        /// Maps are stored before UpdateSubMapMarkers runs. That order lets sub-map markers find
        /// imported maps by title, and it means MapUpdate acts on maps that have already been
        /// added.
        /// </summary>
        private void ImportMapsAndMapFolders(AddressBookImportedTreeNodes addressBook)
        {
            MapFolder map_import_folder = this.CreateTopLevelImportMapFolder();

            addressBook.AdjustMapFolderIds(-1, map_import_folder.Id);
            this.AddImportedMapFoldersToDatabase(addressBook);
            this.EnsureAllMapsHaveParentFolder(addressBook, map_import_folder);
            this.AddImportedMapsToDatabase(addressBook);
            this.UpdateSubMapMarkers(addressBook);

            MapFolderAddWithMaps(map_import_folder);
            _navigator.MapsExpandNode(true);
        }

        /// <summary>
        /// Creates the import root for maps, titled with the current local time. In the custom
        /// format, "/" and ":" are replaced by the current culture's date and time separators. The
        /// folder is stored right away so that its Id can replace -1.
        /// </summary>
        private MapFolder CreateTopLevelImportMapFolder()
        {
            MapFolder map_import_folder = new MapFolder();
            map_import_folder.Title = string.Format(CoordinatorText.GetText(TextId.NavigatorImportMapsTitle1), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            Builder.CoordinatorDataStore.MapFolderAdd(map_import_folder);
            return map_import_folder;
        }

        /// <summary>
        /// Stores each map folder that has no error, in list order. The Id is read before
        /// MapFolderAdd, and AdjustMapFolderIds is then called with that old Id and the Id the
        /// folder holds after the add, so references to the file's id follow the folder. A folder
        /// that fails keeps its old id and gets an ErrorMessage.
        /// </summary>
        private void AddImportedMapFoldersToDatabase(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookMapFolderInfo mapFolderImported in addressBook.MapFoldersImported)
            {
                try
                {
                    if (!String.IsNullOrEmpty(mapFolderImported.ErrorMessage))
                    {
                        continue; //skip if we know an error already exists
                    }
                    int oldMapFolderId = mapFolderImported.MapFolder.Id;
                    Builder.CoordinatorDataStore.MapFolderAdd(mapFolderImported.MapFolder);
                    addressBook.AdjustMapFolderIds(oldMapFolderId, mapFolderImported.MapFolder.Id);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format("Failed to import MapFolder ({0}).", mapFolderImported.MapFolder.Title));
                    mapFolderImported.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Runs over every imported map, including maps with errors. If a map's parent id does not
        /// resolve to a stored folder, for example because that folder failed to import, the map is
        /// moved under the top-level import folder.
        /// </summary>
        private void EnsureAllMapsHaveParentFolder(AddressBookImportedTreeNodes addressBook, MapFolder mapTopLevelImportFolder)
        {
            foreach (AddressBookMapInfo mapInfo in addressBook.MapsImported)
            {
                FenvoBex.TruNav.Common.MapFolder folder = Builder.CoordinatorDataStore.MapFolderGet(mapInfo.MapImport.Parent.Id);

                if (folder == null)
                {
                    mapInfo.MapImport.Parent.Id = mapTopLevelImportFolder.Id;
                }
            }
        }

        /// <summary>
        /// Stores each map without an error. A failing map gets the exception message and is left
        /// out of the store, but UpdateSubMapMarkers still visits it later.
        /// </summary>
        private void AddImportedMapsToDatabase(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookMapInfo mapInfo2 in addressBook.MapsImported)
            {
                try
                {
                    if (!String.IsNullOrEmpty(mapInfo2.ErrorMessage))
                    {
                        continue; //skip if we know an error already exists
                    }
                    Builder.CoordinatorDataStore.MapAdd(mapInfo2.MapImport);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format("Failed to import Map {0}).", mapInfo2.MapImport.Title));
                    mapInfo2.ErrorMessage = ex.Message;
                }
            }
        }

        #region Map markers

        /// <summary>
        /// CameraIdsFromXml turns each device entry's CameraIdList into a dictionary keyed by the
        /// camera id from the file, with the camera slot as the value. The first device whose
        /// dictionary has the marker's id, and which has a camera in that slot, wins. For example,
        /// marker CameraId 12, a dictionary {12 → 3}, and slot 3 holding a camera with Id 40 give
        /// CameraId 40. If nothing matches, the id is left unchanged.
        /// </summary>
        private void UpdateMarkerCameraId(MarkerCamera camera, AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookDeviceInfo sb in addressBook.DevicesImported)
            {
                Dictionary<int, int> xmlIdsOfCameras = addressBook.CameraIdsFromXml(sb.CameraIdList);

                if (xmlIdsOfCameras.ContainsKey(camera.CameraId))
                {
                    int cameraSlot = xmlIdsOfCameras[camera.CameraId];
                    Camera realCamera = FindCameraBySlot(sb.Device, cameraSlot);
                    if (realCamera != null)
                    {
                        camera.CameraId = realCamera.Id;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as UpdateMarkerCameraId. It also copies the real camera's Slot, so
        /// the marker's id and slot agree with each other.
        /// </summary>
        private void UpdateMarkerAlarmOutputCamId(MarkerAlarmOutput alarmout, AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookDeviceInfo sb in addressBook.DevicesImported)
            {
                Dictionary<int, int> xmlIdsOfCameras = addressBook.CameraIdsFromXml(sb.CameraIdList);

                if (xmlIdsOfCameras.ContainsKey(alarmout.CameraId))
                {
                    int cameraSlot = xmlIdsOfCameras[alarmout.CameraId];
                    Camera realCamera = FindCameraBySlot(sb.Device, cameraSlot);
                    if (realCamera != null)
                    {
                        alarmout.CameraId = realCamera.Id;
                        alarmout.CameraSlot = realCamera.Slot;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Matches the marker's Text against door titles across every stored panel. On the first
        /// same-titled door whose DoorId or ParrentId differs from the marker, it copies both ids.
        /// The removeBreak flag carries the inner break out so the panel loop stops too.
        /// </summary>
        private void UpdateMarkerDoorId(MarkerDoor markerdoor)
        {
            foreach (AccessControlPanel panel in Builder.CoordinatorDataStore.AccessControlPanels)
            {
                bool removeBreak = false;
                foreach (AccessControlDoor door in panel.Doors)
                {
                    if (markerdoor.Text == door.Title)
                    {
                        if (markerdoor.DoorId != door.Id || markerdoor.ParrentId != door.ParrentId)
                        {
                            markerdoor.DoorId = door.Id;
                            markerdoor.ParrentId = door.ParrentId;
                            removeBreak = true;
                            break;
                        }
                    }
                }
                if (removeBreak)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds LinkedCameras from the file's camera ids using the same slot lookup. Ids that
        /// match no imported device are dropped, and an id found in several devices adds several
        /// entries. For example, [5, 9] with only 5 mapping to a camera of Id 30 becomes [30]. An
        /// empty list is returned early and left unchanged.
        /// </summary>
        private void UpdateMarkerDoorLinkedCamera(MarkerDoor markerdoor, AddressBookImportedTreeNodes addressBook)
        {

            if (markerdoor.LinkedCameras.Count == 0)
            {
                return;
            }

            List<int> tempCam = new List<int>();
            foreach (AddressBookDeviceInfo sb in addressBook.DevicesImported)
            {
                Dictionary<int, int> xmlIdsOfCameras = addressBook.CameraIdsFromXml(sb.CameraIdList);

                foreach (int camid in markerdoor.LinkedCameras)
                {
                    if (xmlIdsOfCameras.ContainsKey(camid))
                    {
                        int cameraSlot = xmlIdsOfCameras[camid];
                        Camera realCamera = FindCameraBySlot(sb.Device, cameraSlot);
                        if (realCamera != null)
                        {
                            tempCam.Add(realCamera.Id);
                        }
                    }
                }
            }

            markerdoor.LinkedCameras = tempCam;
        }

        /// <summary>
        /// Panels are matched by title. The marker takes the Id of the first stored panel whose
        /// title equals its Text and whose Id differs.
        /// </summary>
        private void UpdateMarkerPanelId(MarkerPanel markerpanel)
        {                   
            foreach (AccessControlPanel panel in Builder.CoordinatorDataStore.AccessControlPanels)
            {
                if (markerpanel.Text == panel.Title && markerpanel.PanelId != panel.Id)
                {
                    markerpanel.PanelId = panel.Id;
                    break;
                }

            }
        }

        /// <summary>
        /// Sub-map markers are matched by title against all stored maps, so maps imported in this
        /// run are found as well. The marker's Id is set to the first same-titled map with a
        /// different Id.
        /// </summary>
        private void UpdateMarkerSubMapId(MarkerSubMap markersubmap)
        {
            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                if (markersubmap.Text == map.Title && markersubmap.Id != map.Id)
                {
                    markersubmap.Id = map.Id;
                    break;
                }
            }
        }

        /// <summary>
        /// Website markers are matched by title against stored websites. This is why websites are
        /// imported before maps.
        /// </summary>
        private void UpdateMarkerWebsiteId(MarkerWebsite markerweb)
        {
            foreach (Website website in Builder.CoordinatorDataStore.WebSites)
            {
                if (markerweb.Text == website.Title && markerweb.WebsiteId != website.Id)
                {
                    markerweb.WebsiteId = website.Id;
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs on every imported map, including those that failed to store, and saves the
        /// rewritten markers through MapUpdate.
        /// </summary>
        private void UpdateSubMapMarkers(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookMapInfo mapInfo in addressBook.MapsImported)
            {
                Map map = mapInfo.MapImport;
                this.AdjustSubMapXml(addressBook, map);
                Builder.CoordinatorDataStore.MapUpdate(map);
            }
        }

        /// <summary>
        /// Loads the map into a new MapControl kept in _tempMapControl, which is replaced on each
        /// call. It walks a copy of the marker list and rewrites each marker's references according
        /// to its type; markers of any other type are not changed. The control's serialized
        /// MarkersXml is then written back onto subMap.
        /// </summary>
        private void AdjustSubMapXml(AddressBookImportedTreeNodes addressBook, Map subMap)
        {
            _tempMapControl = new MapControl();
            _tempMapControl.Map = subMap;

            foreach (Marker marker in _tempMapControl.Markers.ToArray())
            {
                #region Nodes

                if (marker is MarkerDoor)
                {
                    this.UpdateMarkerDoorId(marker as MarkerDoor);
                    this.UpdateMarkerDoorLinkedCamera(marker as MarkerDoor, addressBook);

                }
                else if (marker is MarkerPanel)
                {
                    this.UpdateMarkerPanelId(marker as MarkerPanel);
                }
                else if (marker is MarkerCamera)
                {
                    this.UpdateMarkerCameraId(marker as MarkerCamera, addressBook);
                }
                else if (marker is MarkerAlarmOutput)
                {
                    this.UpdateMarkerAlarmOutputCamId(marker as MarkerAlarmOutput, addressBook);
                }
                else if (marker is MarkerSubMap)
                {
                    this.UpdateMarkerSubMapId(marker as MarkerSubMap);
                }
                else if (marker is MarkerWebsite)
                {
                    this.UpdateMarkerWebsiteId(marker as MarkerWebsite);
                }

                #endregion
            }

            subMap.MarkersXml = _tempMapControl.Map.MarkersXml;
        }

        /// <summary>
        /// Follows the same order as the map import: store the top-level folder, remap -1, add
        /// folders, reparent orphans, add websites, then show the folder in the tree.
        /// </summary>
        private void ImportWebsitesAndWebsiteFolders(AddressBookImportedTreeNodes addressBook)
        {
            WebsiteFolder web_import_folder = this.CreateTopLevelImportWebsiteFolder();

            addressBook.AdjustWebsiteFolderIds(-1, web_import_folder.Id);
            this.AddImportedWebsiteFoldersToDatabase(addressBook);
            this.EnsureAllWebsitesHaveParentFolder(addressBook, web_import_folder);
            this.AddImportedWebsitesToDatabase(addressBook);

            WebsiteFolderAddWithWebsites(web_import_folder);
            _navigator.WebsiteFolderExpandNode(true);
        }

        /// <summary>
        /// Creates the website import root, titled with the current time in the same format as the
        /// map root, and stores it so that its Id is assigned.
        /// </summary>
        private WebsiteFolder CreateTopLevelImportWebsiteFolder()
        {
            WebsiteFolder web_import_folder = new WebsiteFolder();
            web_import_folder.Title = string.Format(CoordinatorText.GetText(TextId.NavigatorImportWebsiteTitle1), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            Builder.CoordinatorDataStore.WebSiteFolderAdd(web_import_folder);
            return web_import_folder;
        }

        /// <summary>
        /// Stores each website folder without an error. It remaps the folder's file Id to its Id
        /// after WebSiteFolderAdd, so websites and subfolders that referenced the old id follow it.
        /// </summary>
        private void AddImportedWebsiteFoldersToDatabase(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookWebsiteFolderInfo websiteFolderImported in addressBook.WebsiteFoldersImported)
            {
                try
                {
                    if (!String.IsNullOrEmpty(websiteFolderImported.ErrorMessage))
                    {
                        continue; //skip if we know an error already exists
                    }
                    int webFolderId = websiteFolderImported.websiteFolder.Id;
                    Builder.CoordinatorDataStore.WebSiteFolderAdd(websiteFolderImported.websiteFolder);
                    addressBook.AdjustWebsiteFolderIds(webFolderId, websiteFolderImported.websiteFolder.Id);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format("Failed to import WebsiteFolder ({0}).", websiteFolderImported.websiteFolder.Title));
                    websiteFolderImported.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Any website, with or without an error, whose Parent.Id does not resolve to a stored
        /// folder is moved under the top-level import folder.
        /// </summary>
        private void EnsureAllWebsitesHaveParentFolder(AddressBookImportedTreeNodes addressBook, WebsiteFolder webTopLevelImportFolder)
        {
            foreach (AddressBookWebsiteInfo websiteInfo in addressBook.WebsitesImported)
            {
                WebsiteFolder folder = Builder.CoordinatorDataStore.WebSiteFolderGet(websiteInfo.website.Parent.Id);

                if (folder == null)
                {
                    websiteInfo.website.Parent.Id = webTopLevelImportFolder.Id;
                }
            }
        }

        /// <summary>
        /// Stores each website that has no error. A failure is logged and written into that entry's
        /// ErrorMessage, and the loop goes on.
        /// </summary>
        private void AddImportedWebsitesToDatabase(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookWebsiteInfo websiteInfo2 in addressBook.WebsitesImported)
            {
                try
                {
                    if (!String.IsNullOrEmpty(websiteInfo2.ErrorMessage))
                    {
                        continue; //skip if we know an error already exists
                    }
                    Builder.CoordinatorDataStore.WebSiteAdd(websiteInfo2.website);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format("Import Website {0}: the likely cause is a unique constraint violation on the ID or the Title", websiteInfo2.website.Title));
                    websiteInfo2.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Same sequence as websites and maps, except that a panel's parent is read from its Folder
        /// rather than from a Parent.
        /// </summary>
        private void ImportControlPanelsAndControlPanelFolders(AddressBookImportedTreeNodes addressBook)
        {
            AccessControlPanelFolder cp_import_folder = this.CreateTopLevelImportControlPanelFolder();

            addressBook.AdjustAccessControlPanelFolderIds(-1, cp_import_folder.Id);
            this.AddImportedControlPanelFoldersToDatabase(addressBook);
            this.EnsureAllControlPanelsHaveParentFolder(addressBook, cp_import_folder);
            this.AddImportedControlPanelsToDatabase(addressBook);

            AccessControlPanelFolderAddWithPanels(cp_import_folder);
            _navigator.AccessControlPanelsExpandNode(true);
        }

        /// <summary>
        /// Creates the access control panel import root, titled with the current time, and stores
        /// it so that its Id is assigned.
        /// </summary>
        private AccessControlPanelFolder CreateTopLevelImportControlPanelFolder()
        {
            AccessControlPanelFolder cp_import_folder = new AccessControlPanelFolder();
            cp_import_folder.Title = string.Format(CoordinatorText.GetText(TextId.NavigatorImportCpanelTitle1), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            Builder.CoordinatorDataStore.AccessControlPanelFolderAdd(cp_import_folder);
            return cp_import_folder;
        }

        /// <summary>
        /// Stores each panel folder without an error, then remaps its file Id to the Id it holds
        /// after AccessControlPanelFolderAdd.
        /// </summary>
        private void AddImportedControlPanelFoldersToDatabase(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookAccessControlPanelFolderInfo cpFolderImported in addressBook.AccessControlPanelFoldersImported)
            {
                try
                {
                    if (!String.IsNullOrEmpty(cpFolderImported.ErrorMessage))
                    {
                        continue; //skip if we know an error already exists
                    }
                    int cpFolderId = cpFolderImported.ControlPanelFolder.Id;
                    Builder.CoordinatorDataStore.AccessControlPanelFolderAdd(cpFolderImported.ControlPanelFolder);
                    addressBook.AdjustAccessControlPanelFolderIds(cpFolderId, cpFolderImported.ControlPanelFolder.Id);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format("Failed to import AccessControlPanelFolder ({0}).", cpFolderImported.ControlPanelFolder.Title));
                    cpFolderImported.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Any panel whose Folder.Id matches no stored folder is moved under the top-level panel
        /// import folder.
        /// </summary>
        private void EnsureAllControlPanelsHaveParentFolder(AddressBookImportedTreeNodes addressBook, AccessControlPanelFolder panelTopLevelImportFolder)
        {
            foreach (AddressBookAccessControlPanelInfo panelInfo in addressBook.AccessControlPanelsImported)
            {
                AccessControlPanelFolder folder = Builder.CoordinatorDataStore.AccessControlPanelFolderGet(panelInfo.ControlPanel.Folder.Id);

                if (folder == null)
                {
                    panelInfo.ControlPanel.Folder.Id = panelTopLevelImportFolder.Id;
                }
            }
        }

        /// <summary>
        /// Stores each panel that has no error. Failures are logged and kept in the entry's
        /// ErrorMessage, so they show up in the node error export.
        /// </summary>
        private void AddImportedControlPanelsToDatabase(AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookAccessControlPanelInfo panelInfo2 in addressBook.AccessControlPanelsImported)
            {
                try
                {
                    if (!String.IsNullOrEmpty(panelInfo2.ErrorMessage))
                    {
                        continue; //skip if we know an error already exists
                    }
                    Builder.CoordinatorDataStore.AccessControlPanelAdd(panelInfo2.ControlPanel);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format("Import AccessControlPanel {0}: the likely cause is a unique constraint violation on the ID or the Title", panelInfo2.ControlPanel.Title));
                    panelInfo2.ErrorMessage = ex.Message;
                }
            }
        }
        #endregion
    }
}
