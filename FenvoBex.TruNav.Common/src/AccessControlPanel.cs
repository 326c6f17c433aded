/*
 * Access-control panel: a device that carries connection details, hardware identity, a folder and
 * a permission flag, and owns lists of doors, readers, devices, persons, inputs and outputs. The
 * lists are created with the panel and exposed without setters, so callers fill them in place
 * rather than swap them. A new panel has Id -1 until a real id is assigned. Doors are found by a
 * linear scan of Doors comparing Id.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class AccessControlPanel : AccessControlDevice
    {
        public AccessControlPanelFolder Folder { get; set; }

        public AccessControlPanelType Type{ get; set; }

        public bool IsOnline { get; set; }

        public string Address { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public AccessControlDevice Device { get; set; }

        public PhysicalAddress MacAddress { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string FirmwareVersion { get; set; }
        public string SerialNumber { get; set; }

        public bool UseSSL { get; set; }

        public List<AccessControlDoor> Doors { get { return _doors; } }

        public List<AccessControlReader> Readers { get { return _readers; } }

        public List<AccessControlDevice> Devices { get { return _devices; } }
        
        public List<AccessControlPerson> Persons { get { return _persons; } }
        
        public List<DigitalInput> Inputs { get { return _inputs; } }
        
        public List<DigitalOutput> Outputs { get { return _outputs; } }

        List<AccessControlDoor> _doors = new List<AccessControlDoor>();
        List<AccessControlReader> _readers = new List<AccessControlReader>();
        List<AccessControlDevice> _devices = new List<AccessControlDevice>();
        List<AccessControlPerson> _persons = new List<AccessControlPerson>();
        List<DigitalInput> _inputs = new List<DigitalInput>();
        List<DigitalOutput> _outputs = new List<DigitalOutput>();

        public AccessControlPanel()
        {
            // Sets the inherited Id to -1 instead of 0, matching the -1 default used by panel
            // folders and maps.
            Id = -1;
        }

        public bool HasDoor(int doorId)
        {
            foreach (var door in Doors)
            {
                if (doorId == door.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first door whose Id matches, or null when none does; HasDoor scans the list
        /// first, so a hit costs two passes, and with duplicate ids the earliest door in list order
        /// wins.
        /// </summary>
        public AccessControlDoor GetDoor(int doorId)
        {
            if(!HasDoor(doorId))
            {
                return null;
            }
            foreach (var door in Doors)
            {
                if (door.Id == doorId)
                {
                    return door;
                }
            }
            return null;
        }

        bool _hasPermission;
        public bool HasPermission
        {
            get { return _hasPermission; }
            set { _hasPermission = value; }
        }
    }
}
