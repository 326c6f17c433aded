/*
 * Writes the address book to a comma-separated text file, with one line for each device folder and
 * each device. It walks the folder tree depth first from the root. ExportToFile builds the whole
 * text in a StringBuilder through ExportFolderWithChildren, which writes a folder, then its
 * devices, then recurses into its subfolders, so a folder's line always comes before the lines of
 * its contents. The current user's permissions decide what is written: a folder without view
 * permission is skipped along with everything beneath it, and a device without edit permission is
 * left out.
 */
using System;
using System.Text;
using System.IO;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class AddressBookExport : AddressBook
    {
        public AddressBookExport(string filePath)
            : base(filePath)
        {
        }

        public virtual void ExportToFile()
        {
            StringBuilder sb = new StringBuilder();
            // Passing null starts at the root: no line is written for the root itself, but its
            // child devices and folders are.
            ExportFolderWithChildren(sb, null);
            // Constructing a StreamWriter from a path replaces any existing file, and nothing is
            // written until the whole tree has been built in memory.
            using (StreamWriter sw = new StreamWriter(FilePath))
            {
                sw.Write(sb.ToString());
            }
        }

        protected virtual void ExportFolderWithChildren(StringBuilder sb, DeviceFolder deviceFolder)
        {
            // The null root is never checked, so the walk always gets past this point at least
            // once.
            if ((deviceFolder != null) && 
                (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                        DirectoryNodeType.DeviceFolder, deviceFolder.Id, PermissionCodeEnum.RunManagementView)))
            {
                // Returning here also skips every device and subfolder beneath this folder, even
                // ones the user could see on their own.
                return;
            }

            ExportFolder(sb, deviceFolder);

            Device[] childDevices = Builder.CoordinatorDataStore.DeviceGetChildren(deviceFolder).ToArray();
            foreach (Device device in childDevices)
            {
                ExportDevice(sb, device);
            }

            DeviceFolder[] childDeviceFolders = Builder.CoordinatorDataStore.DeviceFolderGetChildren(deviceFolder).ToArray();
            foreach (DeviceFolder deviceFolderChild in childDeviceFolders)
            {
                ExportFolderWithChildren(sb, deviceFolderChild);
            }
        }

        protected void ExportFolder(StringBuilder sb, DeviceFolder deviceFolder)
        {
            if (deviceFolder == null)
            {
                return;
            }

            // A root-level folder is written with parent -1, which the import reads back as having
            // no parent.
            int parentId = (deviceFolder.Parent == null) ? -1 : deviceFolder.Parent.Id;
            sb.AppendFormat("Folder,{0},{1},{2}{3}",
                deviceFolder.Id,
                parentId,
                Quote(deviceFolder.Title),
                System.Environment.NewLine
                );
        }

        protected virtual void ExportDevice(StringBuilder sb, Device device)
        {
            if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Device, device.Id, PermissionCodeEnum.RunManagementEdit))
            {
                return;
            }

            // Device lines carry no device id of their own; the last field is the parent folder's
            // id, which matches the folder ids written by ExportFolder.
            sb.AppendFormat("Device,{0},{1},{2},{3},{4},{5},{6},{7}{8}",
                device.Type.ToString(),
                Quote(device.Title),
                device.Address,
                device.Port.ToString(),
                device.StreamingProtocol.ToString(),
                Quote(device.UserName),
                System.Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(device.Password)),
                device.ParentFolderId,
                System.Environment.NewLine
                );
        }

        /// <summary>
        /// Puts a text field in quotes, with its own quotes doubled, so that a comma in it stays in
        /// its column; the import reads it back whole. A null text is written empty, as before.
        /// </summary>
        protected static string Quote(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
