// Stand-in for the native recorder SDK (HCNetSDK) and its SADP discovery library, which can't be
// had here: discovery finds no device, and every device call fails with SdkError.NotAvailable.
using System;
using System.Runtime.InteropServices;

namespace DeviceManager
{
    /// <summary>
    /// The recorder SDK calls, structures and error codes that the device manager uses.
    /// </summary>
    public static class Sdk
    {
        public delegate void PDEVICE_FIND_CALLBACK(IntPtr lpDeviceInfo, IntPtr pUserData);

        public enum SdkError : uint
        {
            None = 0,
            Credentials = 1,
            NotAvailable = 3,
            PasswordComplexityError = 153
        }

        public enum SadpError : uint
        {
            None = 0,
            SADP_NOT_AVAILABLE = 2001,
            SADP_DEVICE_DENY = 2004,
            SADP_PASSWORD_ERROR = 2011
        }

        public enum FirmwareUpgradeStatus
        {
            Failed = -1,
            Success = 1,
            IsUpgrading = 2,
            FailedUpgrading = 3,
            NetworkDisconnected = 4,
            Rebooting = 5,
            Uploaded = 6
        }

        private static bool Fail()
        {
            return false;
        }

        public static bool NET_DVR_Init() { return true; }
        public static uint NET_DVR_GetLastError() { return (uint)SdkError.NotAvailable; }
        public static int NET_DVR_Login_V30(string address, int port, string userName, string password, IntPtr deviceInfo) { return -1; }
        public static bool NET_DVR_Logout_V30(int userId) { return Fail(); }
        public static bool NET_DVR_RebootDVR(int userId) { return Fail(); }
        public static int NET_DVR_Upgrade(int userId, string fileName) { return -1; }
        public static int NET_DVR_GetUpgradeState(int upgradeHandle) { return (int)FirmwareUpgradeStatus.Failed; }
        public static int NET_DVR_GetUpgradeProgress(int upgradeHandle) { return 0; }
        public static bool NET_DVR_CloseUpgradeHandle(int upgradeHandle) { return Fail(); }
        public static bool NET_DVR_SetConfigFile(int userId, string fileName) { return Fail(); }
        public static bool NET_DVR_GetConfigFile(int userId, string fileName) { return Fail(); }
        public static bool NET_DVR_GetDVRConfig(int userId, uint command, int channel, IntPtr outBuffer, uint outBufferSize, out uint bytesReturned) { bytesReturned = 0; return Fail(); }
        public static bool NET_DVR_SetDVRConfig(int userId, uint command, int channel, IntPtr inBuffer, uint inBufferSize) { return Fail(); }
        public static bool NET_DVR_CaptureJPEGPicture_NEW(int userId, int channel, IntPtr jpegParameters, byte[] buffer, int bufferSize, out int pictureSize) { pictureSize = 0; return Fail(); }

        public static uint SADP_GetLastError() { return (uint)SadpError.SADP_NOT_AVAILABLE; }
        public static bool SADP_Start_V30(PDEVICE_FIND_CALLBACK callback, int mode, IntPtr userData) { return true; }
        public static bool SADP_Stop() { return true; }
        public static bool SADP_Clearup() { return true; }
        public static bool SADP_SendInquiry() { return true; }
        public static bool SADP_ActivateDevice(string serialNumber, string password) { return Fail(); }
        public static bool SADP_ResetDefaultPasswdEx(string serialNumber, string key) { return Fail(); }
        public static bool SADP_ResetPasswd(string serialNumber, IntPtr resetParameters) { return Fail(); }
        public static bool SADP_ModifyDeviceNetParam_V40(string macAddress, string password, IntPtr networkParameters, IntPtr retryParameters, uint size) { return Fail(); }
        public static bool SADP_GetDeviceConfig(string serialNumber, uint configType, IntPtr inBuffer, uint inSize, IntPtr outBuffer, uint outSize) { return Fail(); }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_DeviceInfo
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] SerialNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] MacAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] IpV4Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Subnet;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Gateway;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
            public byte[] Ipv6Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
            public byte[] Ipv6Gateway;
            public byte IpV6MaskLen;
            public ushort Port;
            public ushort HttpPort;
            public byte DhcpEnabled;
            public byte Activated;
            public int SupportXmlResetPw;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] SoftwareVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] Description;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_DeviceNetworkParam
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4SubnetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Gateway;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] Ipv6Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] Ipv6Gateway;
            public byte IpV6MaskLen;
            public byte DhcpEnable;
            public ushort Port;
            public ushort HttpPort;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_DeviceNetworkRetryPram
        {
            public uint RetryModifyTime;
            public uint SurplusLockTime;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_ResetParam
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Password;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string AuthorizedResetFile;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_Safe_Code
        {
            public uint CodeSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 384)]
            public string DeviceCode;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DeviceInfo_V30
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] SerialNumber;
            public byte ChannelCount;
            public byte StartChannel;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_DEVICECFG_V40
        {
            public uint FirmwareVersion;
            public uint FirmwareDateYyMmDd;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_USER_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] UserName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Password;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_USER_V40
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public NET_DVR_USER_INFO[] User;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_JPEGPARA
        {
            public ushort PicSize;
            public ushort PicQuality;
        }
    }
}
