// Stand-in for the recorders' and cameras' HTTP configuration API: the simulated devices
// (stubs/SimRecorder) serve it on their HTTP port in their line protocol (see Sdk), so these calls
// are requests of that protocol. The encryption flag of the real API has no use here.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NPOI.SS.UserModel;

namespace DeviceManager
{
    /// <summary>
    /// Device HTTP configuration requests of the device manager.
    /// </summary>
    public static class IsApi
    {
        private static Sdk.Session Device(string address, int port, string username, string password)
        {
            return new Sdk.Session { Address = address, Port = port, UserName = username, Password = password };
        }

        /// <summary>
        /// The device's information, or null when it can't be read.
        /// </summary>
        public static FenvoBex.TruNav.Common.DeviceInfo GetDeviceInfo(string address, int port, string username, string password, bool encrypt)
        {
            try
            {
                string info = Encoding.UTF8.GetString(Sdk.Request(Device(address, port, username, password), null, "INFO"));
                return new FenvoBex.TruNav.Common.DeviceInfo { IsVerified = true, Notes = info };
            }
            catch (Sdk.DeviceException)
            {
                return null;
            }
        }

        /// <summary>
        /// The first camera's live picture; throws when the device can't give it.
        /// </summary>
        public static Image ExportSnapshotLive(string address, int port, string username, string password)
        {
            byte[] frame = Sdk.Request(Device(address, port, username, password), null, "FRAME", 0, "LIVE", "main");
            return new Bitmap(Image.FromStream(new MemoryStream(frame, 1, frame.Length - 1)));
        }

        /// <summary>
        /// Adds the IP cameras of the workbook (first sheet, from its third row: channel in column A,
        /// address in B, port in C) to the device on their channels, titled by their address until
        /// the titles are set.
        /// True when the device refused one, as the callers take it.
        /// </summary>
        public static bool UploadIpcFile(string address, int port, string username, string password, string file, bool encrypt)
        {
            Sdk.Session device = Device(address, port, username, password);
            ISheet sheet;
            using (FileStream stream = File.OpenRead(file))
            {
                sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
            }
            try
            {
                for (int row = 2; row <= sheet.LastRowNum; row++)
                {
                    IRow cells = sheet.GetRow(row);
                    if (cells != null && !string.IsNullOrEmpty(Cell(cells, 0)))
                    {
                        Sdk.Request(device, null, "CHANNEL-ADD", Cell(cells, 1), Cell(cells, 1), Cell(cells, 2), Cell(cells, 0));
                    }
                }
                return false;
            }
            catch (Sdk.DeviceException)
            {
                return true;
            }
        }

        private static string Cell(IRow cells, int column)
        {
            ICell cell = cells.GetCell(column);
            return cell == null ? string.Empty : cell.ToString();
        }

        /// <summary>
        /// Sets the title of the camera (channels numbered from 1) in the device's configuration.
        /// </summary>
        public static void CameraTitleUpdate(string address, int port, string username, string password, string title, int channel, bool encrypt)
        {
            Sdk.Session device = Device(address, port, username, password);
            XmlDocument configuration = new XmlDocument();
            configuration.LoadXml(Encoding.UTF8.GetString(Sdk.Request(device, null, "CONFIG-GET")));
            XmlElement camera = configuration.SelectNodes("/Configuration/Channel").Cast<XmlElement>().First(c => c.GetAttribute("Number") == (channel - 1).ToString());
            camera.SetAttribute("Title", title);
            Sdk.Request(device, Encoding.UTF8.GetBytes(configuration.OuterXml), "CONFIG-SET");
        }

        /// <summary>
        /// Switches off the cameraCount analog channels that end at startChannel (numbered from 1)
        /// to make room for as many IP cameras. True when one was switched off (the device then
        /// needs a reboot), false when they were off already.
        /// </summary>
        public static bool DisbaleAnalogCameras(string address, int port, string username, string password, int startChannel, int cameraCount, bool encrypt)
        {
            Sdk.Session device = Device(address, port, username, password);
            XmlDocument configuration = new XmlDocument();
            configuration.LoadXml(Encoding.UTF8.GetString(Sdk.Request(device, null, "CONFIG-GET")));
            var analog = configuration.SelectNodes("/Configuration/Channel").Cast<XmlElement>().Where(c => !c.HasAttribute("Address") && c.GetAttribute("Enabled") != "false"
                && int.Parse(c.GetAttribute("Number")) >= startChannel - cameraCount && int.Parse(c.GetAttribute("Number")) < startChannel).ToList();
            analog.ForEach(c => c.SetAttribute("Enabled", "false"));
            if (analog.Count > 0)
            {
                Sdk.Request(device, Encoding.UTF8.GetBytes(configuration.OuterXml), "CONFIG-SET");
            }
            return analog.Count > 0;
        }
    }
}
