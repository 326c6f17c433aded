// Stand-in for the recorders' and cameras' HTTP configuration API, which the devices here (the
// simulated recorder) don't serve: every call fails with NotSupportedException.
using System;
using System.Drawing;

namespace DeviceManager
{
    /// <summary>
    /// Device HTTP configuration requests of the device manager.
    /// </summary>
    public static class IsApi
    {
        private static NotSupportedException NotAvailable(string address)
        {
            return new NotSupportedException(string.Format("The HTTP configuration API of {0} is not available.", address));
        }

        public static FenvoBex.TruNav.Common.DeviceInfo GetDeviceInfo(string address, int port, string username, string password, bool encrypt)
        {
            throw NotAvailable(address);
        }

        public static Image ExportSnapshotLive(string address, int port, string username, string password)
        {
            throw NotAvailable(address);
        }

        public static bool UploadIpcFile(string address, int port, string username, string password, string file, bool encrypt)
        {
            throw NotAvailable(address);
        }

        public static void CameraTitleUpdate(string address, int port, string username, string password, string title, int channel, bool encrypt)
        {
            throw NotAvailable(address);
        }

        public static bool DisbaleAnalogCameras(string address, int port, string username, string password, int startChannel, int cameraCount, bool encrypt)
        {
            throw NotAvailable(address);
        }
    }
}
