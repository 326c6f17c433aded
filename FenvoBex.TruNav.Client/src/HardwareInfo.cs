/*
 * Mutable record for one discovered device, filled by drivers such as Dynacolor and passed through
 * their events; the Is properties derive the device's kind from Classification.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using FenvoBex.TruNav.Client;

namespace FenvoBex.TruNav.Client
{
    public class HardwareInfo
    {
        public EquipmentType Classification;

        public EquipmentManufacturer Manufacturer;

        public string Type = String.Empty;

        public string Model = String.Empty;

        public IPAddress IpAddress;

        public int Port;

        public IPAddress SubnetMask;

        public IPAddress Gateway;

        public string SerialNumber;

        public string Notes = String.Empty;

        public string FirmwareVersion = String.Empty;

        public PhysicalAddress MacAddress;

        /// <summary>
        /// Each instance gets its own capabilities object, so a driver can set flags directly right
        /// after construction.
        /// </summary>
        public HardwareCapabilities Capabilities = new HardwareCapabilities();

        public Exception LastException;

        /// <summary>
        /// Panoramic cameras also count as cameras. IsVideoEquipment is true for cameras,
        /// recorders, encoders and decoders, but not for switches or access control.
        /// </summary>
        public bool IsVideoCamera { get { return Classification == EquipmentType.VideoCamera || Classification == EquipmentType.VideoCameraPanoramic; } }
        public bool IsVideoEncoder { get { return Classification == EquipmentType.VideoEncoder; } }
        public bool IsVideoRecorder { get { return Classification == EquipmentType.VideoRecorder; } }
        public bool IsVideoDecoder { get { return Classification == EquipmentType.VideoDecoder; } }
        public bool IsVideoEquipment { get { return IsVideoCamera || IsVideoRecorder || IsVideoEncoder || IsVideoDecoder; } }
        public bool IsNetworkSwitch { get { return Classification == EquipmentType.NetworkSwitch; } }
        public bool IsAccessControl { get { return Classification == EquipmentType.AccessControl; } }

        /// <summary>
        /// The IPv6 fields default to IPAddress.None, while the IPv4 address, mask and gateway
        /// start as null.
        /// </summary>
        public IPAddress IpAddressV6 = IPAddress.None;

        public IPAddress Ipv6Gateway = IPAddress.None;

        public int Ipv6SubnetMasklength;
    }
}
