/*
 * Lease of a device by a user: which client and machine hold it, the connection type and priority
 * as plain integers, an active flag and a time.
 */
using System;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class LeaseDevice
    {
        /// <summary>
        /// Id starts at -1 while every other field keeps its default, such as Guid.Empty for
        /// ClientId and DateTime.MinValue for DateTime.
        /// </summary>
        int _id = -1;
        User _user;
        Guid _clientId;
        string _machineName;
        Device _device;
        int _connectionType;
        int _connectionPriority;
        bool _active;
        DateTime _dateTime;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public User User
        {
            get{ return _user;}
            set{_user = value;}
        }

        public Guid ClientId
        {
            get{ return _clientId;}
            set{ _clientId = value; }
        }

        public string MachineName
        {
            get{ return _machineName;}
            set{ _machineName = value; }
        }

        public Device Device
        {
            get { return _device; }
            set { _device = value; }
        }

        /// <summary>
        /// Stored as int rather than the ConnectionType enum used by LeaseCamera, so comparing the
        /// two needs a cast.
        /// </summary>
        public int ConnectionType
        {
            get{ return _connectionType;}
            set{ _connectionType = value;}
        }

        public int ConnectionPriority
        {
            get{ return _connectionPriority; }
            set{ _connectionPriority = value; }
        }
        
        public bool _Active
        {
            get{ return _active; }
            set{ _active = value; }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
    }
}
