// Stand-in for the device layer FenvoBex.Hal's DeviceDiagnostics: the health report a device gives.
using System;
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class DeviceDiagnostics
    {
        public enum Health
        {
            Ok,
            Warning,
            Failed,
        }

        public class Disk
        {
            public string Name { get; set; }
            public int? TemperatureC { get; set; }
            public Health Health { get; set; }
            public float CapacityTb { get; set; }
        }

        public class Fan
        {
            public string Status { get; set; }
        }

        public DeviceDiagnostics()
        {
            Disks = new List<Disk>();
            Fans = new List<Fan>();
            PlayStatus = string.Empty;
        }

        /// <summary>
        /// A report taken at the given time.
        /// </summary>
        public DeviceDiagnostics(DateTime dateTime)
            : this()
        {
            DeviceDateTime = dateTime;
        }

        public int Id { get; set; }
        public Device Device { get; set; }
        public ConnectionStatus ConnectedStatus { get; set; }
        public DateTime DeviceDateTime { get; set; }
        public string IpAddress { get; set; }
        public string MacAddress { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public string ResponseVersion { get; set; }
        public string HostName { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
        public string NicName { get; set; }
        public string NicType { get; set; }
        public string SystemHealthOverall { get; set; }
        public int? SystemTemperatureC { get; set; }
        public int? NumberOfConnections { get; set; }
        public TimeSpan? PowerOnDuration { get; set; }
        public RecordingStatus RecordingStatus { get; set; }
        public TimeSpan? RecordingTimeLeft { get; set; }
        public TimeSpan? RecordingDuration { get; set; }
        public DateTime? RecordingStartTime { get; set; }
        public DateTime? RecordingEndTime { get; set; }
        public string CamerasInAlarm { get; set; }
        public string CamerasInVideoLoss { get; set; }
        public string HistoryAlarmMap { get; set; }
        public string HistoryVideoLossMap { get; set; }
        public string PlayStatus { get; set; }
        public string DhcpExpirationDate { get; set; }
        public string DdnsUpdateStatus { get; set; }
        public DateTime DdnsUpdateDate { get; set; }
        public int? LogicalDiskCount { get; set; }
        public string LogicalDiskSizes { get; set; }
        public string LogicalDiskVolumeNames { get; set; }
        public string LogicalDiskDeviceNames { get; set; }
        public string LogicalDiskNumbers { get; set; }
        public string LogicalDiskSerialNumbers { get; set; }
        public string LogicalDiskFreeSpaces { get; set; }
        public string PhysicalDiskPartitions { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentHardwareRevision { get; set; }
        public string EquipmentBuildDateTime { get; set; }
        public string EquipmentMemorySize { get; set; }
        public int? CpuCount { get; set; }
        public int? PowerSupplyCount { get; set; }
        public string Voltages { get; set; }
        public List<Disk> Disks { get; private set; }
        public List<Fan> Fans { get; private set; }
    }
}
