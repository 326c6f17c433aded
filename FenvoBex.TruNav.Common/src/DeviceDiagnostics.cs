/*
 * Property bag for one device's diagnostic snapshot: a numeric Id, the Device it describes, and
 * display values for network identity, hardware, health, recording, export and disk state. Every
 * property is a direct get/set on its backing field, with no validation, conversion or change
 * notification, so whatever is stored is exactly what is read back. Setting Device fills no other
 * property. Most values are strings, so their format and units are chosen by whoever writes them.
 */
namespace FenvoBex.TruNav.Common
{
    public class DeviceDiagnostics
    {
        // database fields
        private int _id;

        // input field
        private FenvoBex.Hal.Device _device;

        // display fields
        private byte _isDeviceConnected;
        /// <summary>
        /// String fields default to null, not empty, so a field that was never set reads back as
        /// null.
        /// </summary>
        private string _deviceTitle;
        private string _hostName;
        private string _ipAddress;
        private string _subnetMask;
        private string _gateway;
        private string _macAddress;
        private string _nicName;
        private string _nicType;
        private string _equipmentName;
        private string _modelName;
        private string _serialNumber;
        private string _hardwareRevision;
        private string _firmwareVersion;
        private string _buildDate;
        private string _deviceDateTime;
        private string _memorySize;
        /// <summary>
        /// Counts default to 0, which can't be told apart from a reported zero.
        /// </summary>
        private int _numberOfCpus;
        private int _numberOfPowerSupplies;
        private string _diagnosticDateTime;
        /// <summary>
        /// This is a bool, while the connection field above is a byte. The two are set
        /// independently, and nothing keeps them consistent.
        /// </summary>
        private bool _deviceResponded;
        private string _powerOnDuration;
        private string _fanStatus;
        /// <summary>
        /// Celsius and Fahrenheit are stored as separate strings and neither is derived from the
        /// other, so a writer must set both to keep them in step.
        /// </summary>
        private string _deviceTemperatureCelsius;
        private string _deviceTemperatureFahrenheit;
        private string _hddStatus;
        /// <summary>
        /// The disk temperatures are paired the same way, with no conversion between them.
        /// </summary>
        private string _hddTemperatureCelsius;
        private string _hddTemperatureFahrenheit;
        /// <summary>
        /// Capacity is text, so any arithmetic on it needs parsing first.
        /// </summary>
        private string _hddCapacityGb;
        private string _runningVoltages;
        private string _totalDeviceHealth;
        private string _currentClientConnections;
        private string _camerasInVideoLoss;
        private string _camerasInAlarm;
        private string _recordingStatus;
        private string _firstRecordedVideo;
        private string _lastRecordedVideo;
        private string _recordingTimeLeft;
        private string _videoStoredInDays;
        private string _videoStoredInHours;
        private string _deviceExportStatus;
        private string _deviceExportTimeLeft;
        private string _lastPolling;
        /// <summary>
        /// This count sits beside several plural string fields. Nothing here checks that the number
        /// of entries in those strings matches it, or defines how the entries are separated.
        /// </summary>
        private int _logicalDiskCount;
        private string _logicalDiskVolumeNames;
        private string _logicalDiskDeviceNames;
        private string _logicalDiskNumbers;
        private string _logicalDiskSerialNumbers;
        private string _logicalDiskTotalSpace;
        private string _logicalDiskFreeSpace;
        /// <summary>
        /// Physical disks follow the same pattern: a count plus strings, with no shared format
        /// enforced.
        /// </summary>
        private int _physicalDiskCount;
        private string _physicalDiskSizes;
        private string _physicalDiskModelNames;
        private string _physicalDiskPartitionCount;

        /// <summary>
        /// Id defaults to 0, while several other records in this namespace start at -1.
        /// </summary>
        public int Id { get { return _id; } set { _id = value; } }
        /// <summary>
        /// Stores a reference only; no other property reads from Device.
        /// </summary>
        public FenvoBex.Hal.Device Device { get { return _device; } set { _device = value; } }
        /// <summary>
        /// Exposed as a byte rather than a bool, and what each value means is not defined in this
        /// class.
        /// </summary>
        public byte IsDeviceConnected { get { return _isDeviceConnected; } set { _isDeviceConnected = value; } }
        public string DeviceTitle { get { return _deviceTitle; } set { _deviceTitle = value; } }
        public string HostName { get { return _hostName; } set { _hostName = value; } }
        public string IpAddress { get { return _ipAddress; } set { _ipAddress = value; } }
        public string SubnetMask { get { return _subnetMask; } set { _subnetMask = value; } }
        public string Gateway { get { return _gateway; } set { _gateway = value; } }
        public string MacAddress { get { return _macAddress; } set { _macAddress = value; } }
        public string NicName { get { return _nicName; } set { _nicName = value; } }
        public string NicType { get { return _nicType; } set { _nicType = value; } }
        public string EquipmentName { get { return _equipmentName; } set { _equipmentName = value; } }
        public string ModelName { get { return _modelName; } set { _modelName = value; } }
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }
        public string HardwareRevision { get { return _hardwareRevision; } set { _hardwareRevision = value; } }
        public string FirmwareVersion { get { return _firmwareVersion; } set { _firmwareVersion = value; } }
        public string BuildDate { get { return _buildDate; } set { _buildDate = value; } }
        public string DeviceDateTime { get { return _deviceDateTime; } set { _deviceDateTime = value; } }
        public string MemorySize { get { return _memorySize; } set { _memorySize = value; } }
        public int NumberOfCpus { get { return _numberOfCpus; } set { _numberOfCpus = value; } }
        public int NumberOfPowerSupplies { get { return _numberOfPowerSupplies; } set { _numberOfPowerSupplies = value; } }
        /// <summary>
        /// Timestamps such as this one and LastPolling are kept as text, so comparing or sorting
        /// them needs parsing with a known format.
        /// </summary>
        public string DiagnosticDateTime { get { return _diagnosticDateTime; } set { _diagnosticDateTime = value; } }
        public bool DeviceResponded { get { return _deviceResponded; } set { _deviceResponded = value; } }
        public string PowerOnDuration { get { return _powerOnDuration; } set { _powerOnDuration = value; } }
        public string FanStatus { get { return _fanStatus; } set { _fanStatus = value; } }
        public string DeviceTemperatureCelsius { get { return _deviceTemperatureCelsius; } set { _deviceTemperatureCelsius = value; } }
        public string DeviceTemperatureFahrenheit { get { return _deviceTemperatureFahrenheit; } set { _deviceTemperatureFahrenheit = value; } }
        public string HddStatus { get { return _hddStatus; } set { _hddStatus = value; } }
        public string HddTemperatureCelsius { get { return _hddTemperatureCelsius; } set { _hddTemperatureCelsius = value; } }
        public string HddTemperatureFahrenheit { get { return _hddTemperatureFahrenheit; } set { _hddTemperatureFahrenheit = value; } }
        public string HddCapacityGb { get { return _hddCapacityGb; } set { _hddCapacityGb = value; } }
        public string RunningVoltages { get { return _runningVoltages; } set { _runningVoltages = value; } }
        public string TotalDeviceHealth { get { return _totalDeviceHealth; } set { _totalDeviceHealth = value; } }
        public string CurrentClientConnections { get { return _currentClientConnections; } set { _currentClientConnections = value; } }
        public string CamerasInVideoLoss { get { return _camerasInVideoLoss; } set { _camerasInVideoLoss = value; } }
        public string CamerasInAlarm { get { return _camerasInAlarm; } set { _camerasInAlarm = value; } }
        public string RecordingStatus { get { return _recordingStatus; } set { _recordingStatus = value; } }
        public string FirstRecordedVideo { get { return _firstRecordedVideo; } set { _firstRecordedVideo = value; } }
        public string LastRecordedVideo { get { return _lastRecordedVideo; } set { _lastRecordedVideo = value; } }
        public string RecordingTimeLeft { get { return _recordingTimeLeft; } set { _recordingTimeLeft = value; } }
        public string VideoStoredInDays { get { return _videoStoredInDays; } set { _videoStoredInDays = value; } }
        public string VideoStoredInHours { get { return _videoStoredInHours; } set { _videoStoredInHours = value; } }
        public string DeviceExportStatus { get { return _deviceExportStatus; } set { _deviceExportStatus = value; } }
        public string DeviceExportTimeLeft { get { return _deviceExportTimeLeft; } set { _deviceExportTimeLeft = value; } }
        public string LastPolling { get { return _lastPolling; } set { _lastPolling = value; } }
        /// <summary>
        /// Changing this count does not trim or extend the logical disk string fields.
        /// </summary>
        public int LogicalDiskCount { get { return _logicalDiskCount; } set { _logicalDiskCount = value; } }
        public string LogicalDiskVolumeNames { get { return _logicalDiskVolumeNames; } set { _logicalDiskVolumeNames = value; } }
        public string LogicalDiskDeviceNames { get { return _logicalDiskDeviceNames; } set { _logicalDiskDeviceNames = value; } }
        public string LogicalDiskNumbers { get { return _logicalDiskNumbers; } set { _logicalDiskNumbers = value; } }
        public string LogicalDiskSerialNumbers { get { return _logicalDiskSerialNumbers; } set { _logicalDiskSerialNumbers = value; } }
        public string LogicalDiskTotalSpace { get { return _logicalDiskTotalSpace; } set { _logicalDiskTotalSpace = value; } }
        public string LogicalDiskFreeSpace { get { return _logicalDiskFreeSpace; } set { _logicalDiskFreeSpace = value; } }
        /// <summary>
        /// Changing this count likewise leaves the physical disk strings untouched.
        /// </summary>
        public int PhysicalDiskCount { get { return _physicalDiskCount; } set { _physicalDiskCount = value; } }
        public string PhysicalDiskSizes { get { return _physicalDiskSizes; } set { _physicalDiskSizes = value; } }
        public string PhysicalDiskModelNames { get { return _physicalDiskModelNames; } set { _physicalDiskModelNames = value; } }
        public string PhysicalDiskPartitionCount { get { return _physicalDiskPartitionCount; } set { _physicalDiskPartitionCount = value; } }
    }
}
