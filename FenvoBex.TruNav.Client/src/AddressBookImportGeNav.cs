/*
 * Reads an address book in the comma-separated format that the export writes, one line per call,
 * and turns each line into a pending folder or device record carrying any error text found for it.
 * ImportLine dispatches on the first word of the line. Folder and device lines are split by the
 * inherited SplitLine and read field by field with GetWord. File ids are turned into negative ids
 * by 0 - id - 1, so folder ids, parent links and device folder links stay consistent with each
 * other while staying apart from the real stored ids. Parse problems become messages on the
 * record, except when a device line fails outright; that case is logged and counted instead.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Import Address Book in GeNav CSV format
    /// </summary>
    public class AddressBookImportGeNav : AddressBookImport
    {
        public AddressBookImportGeNav(string filePath)
            : base(filePath)
        {
        }

        /// <summary>
        /// Perform the import
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="lineNumber"></param>
        protected override void ImportLine(StreamReader sr, int lineNumber)
        {
            // Each call consumes exactly one line from the reader.
            string line = sr.ReadLine();
            // Only the prefix is matched, so a line starting with "Folder" or "Device" is taken as
            // that kind whatever follows it.
            if (line.StartsWith("Folder"))
            {
                ImportFolder(line, lineNumber);
            }
            else if (line.StartsWith("Device"))
            {
                ImportDevice(line, lineNumber);
            }
            else
            {
                // Any other line is only counted as an error; no record is added for it.
                ErrorCount++;
            }
        }
        /// <summary>
        /// Import a Device Folder line from CSV Address Book
        /// </summary>
        protected override void ImportFolder(string line, int lineNumber)
        {
            // Line format:
            //  Folder,123,3,"title"
            // (the title is quoted by the export; an unquoted title of an older file reads too)
            // Contents:
            //   "Folder","Unique ID","Unique ID of Parent Folder", "Title"
            string errorMessage = string.Empty;
            // These defaults stand when a field fails to parse; for example, an id left at 0
            // becomes stored id -1 below.
            int uniqueId = 0;
            int parentUniqueId = 0;
            string title = string.Empty;

            string[] words = SplitLine(line);
            int i = 1;      // work thru array, starting with second word
            try
            {
                if (!Int32.TryParse(GetWord(words, i), out uniqueId))
                {
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.ImportFolderUniqueIdNotNumber), GetWord(words, i));
                }
                i++;

                if (!Int32.TryParse(GetWord(words, i), out parentUniqueId))
                {
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.ImportFolderUniqueIdNotNumber), GetWord(words, i));
                }
                i++;

                title = GetWord(words, i);
                i++;
            }
            catch (Exception)
            {
                // Folder lines reuse the device error text.
                errorMessage += CoordinatorText.GetText(TextId.ImportDeviceError);
            }
            finally
            {
                // The finally block adds a record for every folder line, even after an exception,
                // so a bad line still shows up with its messages.
                DeviceFolder deviceFolder = new DeviceFolder();
                // For example, file id 7 becomes -8, and a parent of 3 becomes -4.
                deviceFolder.Id = 0 - uniqueId - 1;       // use negative unique ids to distinguish from Actual ids
                // A parent of -1, which the export writes for root-level folders, leaves Parent
                // null; a parent that failed to parse stays 0 and so links to stored id -1.
                if (parentUniqueId > -1)
                {
                    deviceFolder.Parent = new DeviceFolder();
                    deviceFolder.Parent.Id = 0 - parentUniqueId - 1;       // use negative unique ids to distinguish from Actual ids
                }
                deviceFolder.Title = title;

                FoldersImported.Add(new AddressBookDeviceFolderInfo(deviceFolder, lineNumber, line, errorMessage));
            }
        }
        /// <summary>
        /// Import a Device line from CSV address book
        /// </summary>
        protected override void ImportDevice(string line, int lineNumber)
        {
            // Line format:
            //  Device, type, "title", address, port, protocol, "username", encoded-passwd, folder
            // (title and username are quoted by the export; unquoted ones of an older file read too)
            string errorMessage = string.Empty;
            FenvoBex.Hal.DeviceType deviceType = FenvoBex.Hal.DeviceType.None;
            string title = string.Empty;
            IPAddress ipAddress = null;
            string address = string.Empty;
            int port = 0;
            // The check below treats -1 as an unrecognized protocol, so the same value serves as
            // the starting default.
            FenvoBex.Hal.VideoStreamingProtocol videoStreamingProtocol = (FenvoBex.Hal.VideoStreamingProtocol)(-1);
            string username = string.Empty;
            int parentFolderUniqueId = 0;       // should be negative, and used to find/update

            string[] words = SplitLine(line);
            int i = 1;      // work thru array, starting with second word
            try
            {
                if (!Enum.TryParse(GetWord(words, i), out deviceType))
                {
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.ImportUnrecognizedDeviceType), GetWord(words, i));
                }
                i++;

                title = GetWord(words, i);
                i++;

                // A literal IPv4 or IPv6 address is kept in ipAddress; any other text is treated
                // as a host name, possibly followed by a port.
                if (!IPAddress.TryParse(GetWord(words, i), out ipAddress))
                {
                    address = GetWord(words, i);
                    string hostToCheck = address;
                    if (address.Contains(":"))
                    {
                        // Text after the last colon is dropped only for the check, so
                        // "cam.local:8080" is checked as "cam.local" while the full text is still
                        // stored.
                        hostToCheck = address.Substring(0, address.LastIndexOf(":"));
                    }
                    if (Uri.CheckHostName(hostToCheck) == UriHostNameType.Unknown)
                    {
                        errorMessage += CoordinatorText.GetText(TextId.IpAddressNotRecognized);
                    }
                }
                i++;

                if (!Int32.TryParse(GetWord(words, i), out port))
                {
                    errorMessage += CoordinatorText.GetText(TextId.PortNotNumber);
                }
                i++;

                videoStreamingProtocol = VideoStreamingProtocolConverter.GetVideoStreamingProtocol(GetWord(words, i));
                if (videoStreamingProtocol == (VideoStreamingProtocol)(-1))
                {
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.UserAccountProtocolIsNotRecognized), GetWord(words, i));
                }
                i++;

                username = GetWord(words, i++);
                string encodedPassword = GetWord(words, i++);
                if (!Int32.TryParse(GetWord(words, i), out parentFolderUniqueId))
                {
                    // A folder id that cannot be parsed falls back to 1, which maps to stored id
                    // -2 below.
                    parentFolderUniqueId = 1;
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.ImportFolderUniqueIdNotNumber), GetWord(words, i));
                }

                // The device is built only if every step above finished without an exception.
                Device device = new Device();
                device.Tag = new DeviceInfo();
                device.Type = deviceType;
                device.Title = title;
                // A parsed IP address is stored in its standard text form; otherwise the raw host
                // text is kept.
                device.Address = (ipAddress != null) ? ipAddress.ToString() : address;
                device.Port = port;
                device.StreamingProtocol = videoStreamingProtocol;
                device.UserName = username;
                // FromBase64String throws on text that is not valid Base64, which sends the whole
                // line to the catch block with no record added.
                byte[] data = Convert.FromBase64String(encodedPassword);
                device.Password = System.Text.Encoding.Unicode.GetString(data);
                // This uses the same mapping as ImportFolder, so file folder 3 becomes -4 here and
                // in that folder's own record.
                device.ParentFolderId = 0 - parentFolderUniqueId - 1;   // use negative unique ids to distinguish from Actual ids

                // A title or address that already exists in the data store only adds a message;
                // the device is still added to the list below.
                if (Builder.CoordinatorDataStore.DeviceTitleExists(device))
                {
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.ImportUnableToAddDevice_TitleExists), GetWord(words, i));
                }
                if (Builder.CoordinatorDataStore.DeviceAddressExists(device, device.Address, device.Port))
                {
                    errorMessage += string.Format(CoordinatorText.GetText(TextId.ImportUnableToAddDevice_IpExists), GetWord(words, i));
                }

                DevicesImported.Add(new AddressBookDeviceInfo(device, lineNumber, line, errorMessage));
            }
            catch (Exception ex)
            {
                // Unlike a folder line, a device line that fails here adds no record; the error is
                // logged and counted instead.
                errorMessage += CoordinatorText.GetText(TextId.ImportDeviceError);
                CoordinatorLogging.LogError(errorMessage, ex);
                ErrorCount++;
            }
        }
    }
}
