/*
 * Keeps a registry of access control drivers keyed by panel, guarded by a lock on the instance.
 * Panels are matched through AreSamePanel's field comparison rather than the dictionary's own key
 * equality. Lookups, Contains and removals therefore walk the entries one by one, so two distinct
 * panel objects describing the same device find the same driver. Members that call each other
 * while holding the lock re-enter the same monitor.
 */
using System;
using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
    public class AccessControlDriverDictionary
    {
        /// <summary>
        /// Keys are the panel objects passed to Add and values are their drivers. The indexer, Add
        /// and Remove still use the key's own equality, which is why lookups first find the stored
        /// key by scanning with AreSamePanel.
        /// </summary>
        private Dictionary<AccessControlPanel, AccessControlDriver> _driversByPanel = new Dictionary<AccessControlPanel, AccessControlDriver>();

        public int Count
        {
            get
            {
                lock (this) return _driversByPanel.Count;
            }
        }

        public AccessControlPanel[] Panels
        {
            get
            {
                lock (this)
                {
                    // Keys are copied into a new array while locked, so callers can iterate the
                    // result after the lock is released, and later Add or Remove calls do not
                    // change it.
                    AccessControlPanel[] retValues = new AccessControlPanel[_driversByPanel.Keys.Count];
                    _driversByPanel.Keys.CopyTo(retValues, 0);
                    return retValues;
                }
            }
        }

        public bool Contains(AccessControlPanel panel)
        {
            lock (this)
            {
                // A null panel never matches, so Contains returns false rather than throwing.
                if (panel == null)
                    return false;

                // Compares against each driver's own Panel property, not the dictionary key, while
                // GetDeviceDriver(panel) afterwards scans the keys.
                foreach (AccessControlDriver driver in _driversByPanel.Values)
                    if (this.AreSamePanel(driver.Panel, panel))
                        return true;
                return false;
            }
        }

        /// <summary>Override the == operator?  That could be dangerous, because it would be hard to control where else it was being used.  Since we want to control this comparison here, I'm using this simple compare function.</summary>
        private bool AreSamePanel(AccessControlPanel p1, AccessControlPanel p2)
        {
            // Two panels match only when both are non-null and share runtime type, Type, Id,
            // Address and Port; Title and other fields are ignored. Example: two separate objects
            // with equal values in those five fields match, while a null on either side never
            // does.
            if (p1 == null || p2 == null)
            {
                return false;
            }
            if (p1.GetType() != p2.GetType())
            {
                return false;
            }
            if (p1.Type != p2.Type)
            {
                return false;
            }
            if (p1.Id != p2.Id)
            {
                return false;
            }
            if (p1.Address != p2.Address || p1.Port != p2.Port)
            {
                return false;
            }
            return true;
        }

        public AccessControlDriver GetDeviceDriver(AccessControlPanel panel)
        {
            lock (this)
            {
                // Monitor locks are reentrant, so calling Contains while already holding the lock
                // does not block. A null or unknown panel yields null.
                if (!Contains(panel))
                {
                    return null;
                }
                foreach (AccessControlPanel p in _driversByPanel.Keys)
                {
                    if (AreSamePanel(p, panel))
                    {
                        return _driversByPanel[p];
                    }
                }
                return null;
            }
        }

        public AccessControlDriver GetDeviceDriver(string address)
        {
            lock (this)
            {
                foreach (AccessControlPanel panel in _driversByPanel.Keys)
                {
                    AccessControlDriver driver = _driversByPanel[panel];
                    // Matches only on exact Address string equality, ignoring Port, Id and type,
                    // and returns the first match in enumeration order, or null when none matches.
                    if (driver.Panel != null && driver.Panel.Address == address)
                    {
                        return driver;
                    }
                }
                return null;
            }
        }

        public void Add(AccessControlPanel panel, AccessControlDriver deviceDriver)
        {
            lock (this)
            {
                // A panel matching one already registered is silently ignored, so the first
                // registered driver stays and the new one is not stored.
                if (GetDeviceDriver(panel) != null)
                {
                    return;
                }
                _driversByPanel.Add(panel, deviceDriver);
            }
        }

        public bool Remove(AccessControlPanel panel)
        {
            lock (this)
            {
                if (!Contains(panel))
                {
                    return false;
                }
                // Dictionary.Remove uses the key's own equality, so the stored key is found with
                // AreSamePanel first and that key is the one removed.
                foreach (AccessControlPanel p in _driversByPanel.Keys)
                {
                    if (AreSamePanel(p, panel))
                    {
                        // Returning at once matters because the dictionary changes during the
                        // foreach, and continuing the loop would make the enumerator throw.
                        return _driversByPanel.Remove(p);
                    }
                }
                return false;
            }
        }

        public void Remove(AccessControlDriver deviceDriver)
        {
            lock (this)
            {
                // ContainsValue uses the driver's default equality, while the loop compares
                // references, so the entry removed is the one holding this exact instance.
                if (!_driversByPanel.ContainsValue(deviceDriver))
                    return;

                foreach (AccessControlPanel panel in _driversByPanel.Keys)
                    if ((object)_driversByPanel[panel] == (object)deviceDriver)
                    {
                        // Returning right after the removal keeps the foreach from advancing over
                        // the modified dictionary, which would throw.
                        _driversByPanel.Remove(panel);
                        return;
                    }
            }
        }
    }
}
