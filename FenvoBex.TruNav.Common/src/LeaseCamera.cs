/*
 * Link between a leased device and one of its cameras, with the connection type and an active
 * flag, each kept in a plain backing field.
 */
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class LeaseCamera
    {
        int _id;
        int _leaseDeviceId;
        int _cameraId;
        ConnectionType _connectionType;
        bool _active;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int LeaseDeviceId
        {
            get { return _leaseDeviceId; }
            set { _leaseDeviceId = value; }
        }

        public int CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; } 
        }

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }

        /// <summary>
        /// The public flag is spelled _Active and wraps the private _active; renaming either one
        /// changes a public member name.
        /// </summary>
        public bool _Active
        {
            get { return _active; }
            set { _active = value; }
        }
    }
}
