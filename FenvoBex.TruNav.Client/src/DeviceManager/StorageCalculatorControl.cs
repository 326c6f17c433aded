using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace DeviceManager
{
    /// <summary>
    /// Works out the disk space a set of cameras takes: one CameraParameters row per camera, and
    /// the total per day and for the days to keep. The stream tables come from the storage XML
    /// data of the device manager.
    /// </summary>
    public partial class StorageCalculatorControl : UserControl
    {
        private StorageInfo _storageInfoH264;
        private StorageInfo _storageInfoH265;
        private RecordersData _recordersData;
        private CamerasData _camerasData;
        private List<CameraParameters> _cameraParameters = new List<CameraParameters>();
        private List<Device> _cameras = new List<Device>();
        private Device _recorder;

        public StorageCalculatorControl()
        {
            InitializeComponent();
        }

        public string ProjectName
        {
            get { return textBoxProjectName.Text; }
        }

        public List<Device> Cameras
        {
            get { return _cameras; }
        }

        public List<CameraParameters> CameraParameters
        {
            get { return _cameraParameters; }
        }

        /// <summary>
        /// One row per camera device; with no devices, one empty row to fill in.
        /// </summary>
        public void LoadData(List<Device> devices)
        {
            LoadTables();
            _cameras = devices ?? new List<Device>();
            _cameraParameters.Clear();
            flowLayoutPanelCameras.Controls.Clear();
            foreach (Device device in _cameras)
            {
                CameraParameters row = AddRow();
                row.IpAddress = device.IPAddress;
                row.Port = device.HttpPort.ToString();
                row.Username = device.Username;
                row.Password = device.Password;
                row.CameraNamecheck = device.Model;
            }
            if (_cameras.Count == 0)
            {
                AddRow();
            }
            UpdateTotals();
        }

        public void LoadData(Device recorder, List<Device> cameras)
        {
            textBoxProjectName.Text = recorder == null ? string.Empty : recorder.Title;
            _recorder = recorder;
            LoadData(cameras);
        }

        public void LoadThumbnails()
        {
            foreach (CameraParameters row in _cameraParameters)
            {
                if (!string.IsNullOrEmpty(row.IpAddress))
                {
                    row.LoadThumbnailAsync();
                }
            }
        }

        /// <summary>
        /// Writes the IP camera workbook the recorder takes, read without a header row: row 1 holds
        /// the recorder's serial number in column B, row 2 the column names, then one row per camera:
        /// channel (A), address (B), port (C), main stream resolution, frame rate, bit rate and GB a
        /// day (D to G) and the camera's title in the 34th column (AH). Returns the path written.
        /// </summary>
        public string SaveToExcelFile(string path)
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("IP Cameras");
            WriteRow(sheet, 0, null, "Recorder", _recorder == null ? string.Empty : _recorder.SerialNumber);
            WriteRow(sheet, 1, "Camera Title", "Channel", "IP Address", "Port", "Resolution", "Frame Rate", "Bit Rate Kbps", "GB per Day");
            foreach (CameraParameters row in _cameraParameters)
            {
                WriteRow(sheet, sheet.LastRowNum + 1, row.CameraName, row.ChannelNumber.ToString(), row.IpAddress, row.Port,
                    row.ResolutionMainText, row.FrameRateMainText, row.BitRateKbps.ToString(), row.StoragePerDayGb.ToString("0.000"));
            }
            using (FileStream stream = File.Create(path))
            {
                workbook.Write(stream);
            }
            return path;
        }

        private static void WriteRow(ISheet sheet, int index, string title, params string[] values)
        {
            IRow row = sheet.CreateRow(index);
            for (int column = 0; column < values.Length; column++)
            {
                row.CreateCell(column).SetCellValue(values[column]);
            }
            if (title != null)
            {
                row.CreateCell(33).SetCellValue(title);
            }
        }

        private void LoadTables()
        {
            if (_storageInfoH264 != null)
            {
                return;
            }
            _storageInfoH264 = Read<StorageInfo>("StorageInfoH264.xml");
            _storageInfoH265 = Read<StorageInfo>("StorageInfoH265.xml");
            _recordersData = Read<RecordersData>("RecordersData.xml");
            _camerasData = Read<CamerasData>("CamerasData.xml");
        }

        private static T Read<T>(string fileName)
        {
            using (StringReader reader = new StringReader(Builder.CoordinatorDeviceManager.GetXml(fileName)))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        private CameraParameters AddRow()
        {
            CameraParameters row = new CameraParameters(_storageInfoH264, _storageInfoH265, _recordersData, _camerasData);
            row.ChannelNumber = _cameraParameters.Count + 1;
            row.PopulateEncoding(new List<string> { EncodingType.H264.ToString(), EncodingType.H265.ToString() });
            row.ParametersChanged += UpdateTotals;
            _cameraParameters.Add(row);
            flowLayoutPanelCameras.Controls.Add(row);
            return row;
        }

        private void UpdateTotals()
        {
            double perDay = 0;
            foreach (CameraParameters row in _cameraParameters)
            {
                perDay += row.StoragePerDayGb;
            }
            labelTotal.Text = string.Format("{0:0.000} GB a day, {1:0.000} GB for {2} days", perDay, perDay * (double)numericUpDownDays.Value, numericUpDownDays.Value);
        }

        private void buttonAddCamera_Click(object sender, EventArgs e)
        {
            AddRow();
            UpdateTotals();
        }

        private void numericUpDownDays_ValueChanged(object sender, EventArgs e)
        {
            UpdateTotals();
        }
    }
}
