/*
 * Routes door, panel, connection and notification commands to TruPortalDriver instances and
 * re-raises their log, warning, exception and notification events as this class's own events. Each
 * command resolves a driver through the registry and then calls the matching driver method.
 * Failures are rethrown as a plain Exception whose message names the door or panel; ConnectSync
 * instead throws CouldntConnectAccessControlPanelException. Commands reach a connected driver only
 * after ConnectSync or NotificationStart has registered it, and DisconnectSync drops that
 * registration.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Entry point for door and panel commands. Each call reuses the registered driver for the
    /// panel when there is one; otherwise it builds a new driver for that call only, which is not
    /// kept, except that starting notifications registers the driver it uses.
    /// </summary>
    public class AccessControlFacade
    {
        /// <summary>
        /// Registry of drivers that outlive a single call. ConnectSync and NotificationStart add to
        /// it, DisconnectSync removes from it, and every command checks it by panel field
        /// comparison, not by reference.
        /// </summary>
        private AccessControlDriverDictionary _knownAccessControlDrivers = new AccessControlDriverDictionary();

        public void DoorOpen(AccessControlDoor door)
        {
            try
            {
                if (door == null)
                    throw new ArgumentNullException("door");

                if (door.Panel == null)
                    throw new ArgumentNullException("door.Panel");

                AccessControlDriver driver;

                // Contains followed by GetDeviceDriver is the lookup pattern repeated by every
                // command below; the fallback driver has its events wired but is dropped after
                // this call.
                if (_knownAccessControlDrivers.Contains(door.Panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(door.Panel);
                else
                    driver = DeviceDriverInitialize(door.Panel);

                driver.DoorOpen(door);
            }
            catch (Exception ex)
            {
                // The text names the door by Title and the panel by Type, Address and Port,
                // followed by the caught exception's message.
                string msg = string.Format("Couldn't open door {0} on panel {1} at {2}:{3}. {4}",
                    door.Title, door.Panel.Type, door.Panel.Address, door.Panel.Port, ex.Message);

                // When the caught exception has an inner one, only that inner message is kept.
                // Example: the driver throws A wrapping B, so the new message is B's message and A
                // becomes the inner exception of the rethrown Exception.
                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Same lookup and error wrapping as DoorOpen, calling the driver's DoorUnlock.
        /// </summary>
        public void DoorUnlock(AccessControlDoor door)
        {
            try
            {
                if (door == null)
                    throw new ArgumentNullException("door");

                if (door.Panel == null)
                    throw new ArgumentNullException("door.Panel");

                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(door.Panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(door.Panel);
                else
                    driver = DeviceDriverInitialize(door.Panel);

                driver.DoorUnlock(door);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't unlock door {0} on panel {1} at {2}:{3}. {4}",
                    door.Title, door.Panel.Type, door.Panel.Address, door.Panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Same lookup and error wrapping as DoorOpen, calling the driver's DoorLockOut.
        /// </summary>
        public void DoorLockOut(AccessControlDoor door)
        {
            try
            {
                if (door == null)
                    throw new ArgumentNullException("door");

                if (door.Panel == null)
                    throw new ArgumentNullException("door.Panel");

                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(door.Panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(door.Panel);
                else
                    driver = DeviceDriverInitialize(door.Panel);

                driver.DoorLockOut(door);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't lockout door {0} on panel {1} at {2}:{3}. {4}",
                    door.Title, door.Panel.Type, door.Panel.Address, door.Panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Same lookup and error wrapping as DoorOpen, calling the driver's DoorReinstate.
        /// </summary>
        public void DoorReinstate(AccessControlDoor door)
        {
            try
            {
                if (door == null)
                    throw new ArgumentNullException("door");

                if (door.Panel == null)
                    throw new ArgumentNullException("door.Panel");

                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(door.Panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(door.Panel);
                else
                    driver = DeviceDriverInitialize(door.Panel);

                driver.DoorReinstate(door);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't reinstate door {0} on panel {1} at {2}:{3}. {4}",
                    door.Title, door.Panel.Type, door.Panel.Address, door.Panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Same lookup and error wrapping as DoorOpen, calling the driver's DoorSecure.
        /// </summary>
        public void DoorSecure(AccessControlDoor door)
        {
            try
            {
                if (door == null)
                    throw new ArgumentNullException("door");

                if (door.Panel == null)
                    throw new ArgumentNullException("door.Panel");

                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(door.Panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(door.Panel);
                else
                    driver = DeviceDriverInitialize(door.Panel);

                driver.DoorSecure(door);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't secure door {0} on panel {1} at {2}:{3}. {4}",
                    door.Title, door.Panel.Type, door.Panel.Address, door.Panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Panel-wide variant: the driver receives the panel itself rather than a door, and failure
        /// messages name only the panel.
        /// </summary>
        public void DoorsReinstate(AccessControlPanel panel)
        {
            try
            {
                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = DeviceDriverInitialize(panel);

                driver.DoorsReinstate(panel);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't reinstate doors on panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Same panel-wide flow as DoorsReinstate, calling the driver's DoorsLockOut.
        /// </summary>
        public void DoorsLockOut(AccessControlPanel panel)
        {
            try
            {
                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = DeviceDriverInitialize(panel);

                driver.DoorsLockOut(panel);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't lockout doors on panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Same panel-wide flow as DoorsReinstate, calling the driver's DoorsUnlock.
        /// </summary>
        public void DoorsUnlock(AccessControlPanel panel)
        {
            try
            {
                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = DeviceDriverInitialize(panel);

                driver.DoorsUnlock(panel);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't unlock doors on panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        public void ConfigurationPanelRetrieve(AccessControlPanel panel)
        {
            try
            {
                if (panel == null)
                    throw new ArgumentNullException("panel");

                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = DeviceDriverInitialize(panel);

                // The driver call returns nothing, so any retrieved configuration is not handed
                // back by this method.
                driver.ConfigurationPanelRetrieve();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't get configuration from panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        public bool TestConnectionSync(AccessControlPanel panel)
        {
            try
            {
                if (panel == null)
                    throw new ArgumentNullException("panel");

                AccessControlDriver driver;

                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = DeviceDriverInitialize(panel);

                // The driver's result is passed through unchanged, so a false result stays false;
                // only exceptions are wrapped.
                return driver.TestConnectionSync();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't connect to panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        public void ConnectSync(AccessControlPanel panel)
        {
            try
            {
                if (panel == null)
                    throw new ArgumentNullException("panel");

                // Logging goes through FireLogInfo, so the text reaches LogInfo subscribers only.
                FireLogInfo(panel, string.Format("{0} Connecting", GetDeviceTitleAndAddress(panel)));

                // Connecting registers the driver, so later commands reuse this connected
                // instance.
                GetDeviceDriverWithoutConnecting(panel).ConnectSync();

                // IsOnline becomes true only after the driver's ConnectSync returns without
                // throwing.
                panel.IsOnline = true;

                FireLogInfo(panel, string.Format("{0} Connected", GetDeviceTitleAndAddress(panel)));
            }
            catch (NotSupportedException ex)
            {
                // NotSupportedException escapes unwrapped and leaves IsOnline unchanged, so
                // callers can tell an unsupported operation from a failed connection.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure marks the panel offline and wraps the cause. The driver
                // registered above stays in the registry, so a retry reuses it.
                panel.IsOnline = false;

                CouldntConnectAccessControlPanelException exceptionToThrow =
                    new CouldntConnectAccessControlPanelException(panel, ex);
                throw exceptionToThrow;
            }
        }

        public void DisconnectSync(AccessControlPanel panel)
        {
            AccessControlDriver driver = null;

            try
            {
                if (panel == null)
                    throw new ArgumentNullException("panel");

                FireLogInfo(panel, string.Format("{0} Disconnecting ", GetDeviceTitleAndAddress(panel)));

                // If no driver was registered, this builds and registers one, which the next step
                // removes again.
                driver = GetDeviceDriverWithoutConnecting(panel);

                // The registration is dropped before the online check, so even an offline panel
                // leaves no driver behind.
                _knownAccessControlDrivers.Remove(panel);

                // Offline panels skip the driver's DisconnectSync, yet the finally block still
                // logs Disconnected.
                if (false == panel.IsOnline)
                    return;

                driver.DisconnectSync();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Couldn't disconnect from device. {0}", ex.Message), ex);
            }
            finally
            {
                // Runs on success, early return and failure alike. It reads driver.Panel, so when
                // no driver was obtained the log shows the unknown-panel text.
                FireLogInfo(panel, string.Format("{0} Disconnected", GetDeviceTitleAndAddress(driver == null ? null : driver.Panel)));
            }
        }

        /// <summary>
        /// Builds a driver without registering it; the caller decides whether it goes into the
        /// registry.
        /// </summary>
        private AccessControlDriver DeviceDriverInitialize(AccessControlPanel panel)
        {
            AccessControlDriver driver = CreateAccessControlDriver(panel);

            return driver;
        }

        private static string GetDeviceTitleAndAddress(AccessControlPanel panel)
        {
            if (panel == null)
                return "Unknown access control panel";

            // Concatenation treats null as empty, so this holds only when Title and Address are
            // both null or empty. Example: Title "Lobby" and Address "host1" give "Lobby (host1)";
            // a null Title with Address "host1" gives " (host1)".
            if (string.IsNullOrEmpty(panel.Title + panel.Address))
                return string.Empty;

            return string.Format("{0} ({1})", panel.Title, panel.Address);
        }

        private AccessControlDriver GetDeviceDriverWithoutConnecting(AccessControlPanel panel)
        {
            if (panel == null)
                throw new ArgumentNullException("panel");

            // If we know the driver, return the existing driver
            if (_knownAccessControlDrivers.Contains(panel))
                return _knownAccessControlDrivers.GetDeviceDriver(panel);

            // Otherwise, initalize a new one and get that
            AccessControlDriver driver = DeviceDriverInitialize(panel);
            // Registering here is what lets later commands, NotifcationStop and DisconnectSync
            // reach this same instance.
            _knownAccessControlDrivers.Add(panel, driver);

            return driver;
        }

        public AccessControlDriver CreateAccessControlDriver(AccessControlPanel panel)
        {
            if (panel == null)
                throw new ArgumentNullException("panel");

            // Every driver built here is a TruPortalDriver, whatever the panel's Type.
            AccessControlDriver driver = new FenvoBex.TruNav.Common.TruPortalDriver(panel);

            // Hook up control events
            driver.LogInfo += FireLogInfo;
            driver.LogWarning += FireLogWarning;
            driver.Exception += FireException;
            driver.NotificationReceived += Driver_NotificationReceived;
   
            return driver;
        }

        private void Driver_NotificationReceived(AccessControlPanel panel, NotificationAccessControl notification)
        {
            FireNotificationReceived(panel, notification);
        }

        public List<AccessControlEvent> GetEventsForDoor(AccessControlPanel panel, AccessControlDoor door)
        {
            if (panel == null)
                throw new ArgumentNullException("panel");

            // Builds its own driver outside the registry and without event wiring, so this
            // driver's log, warning and exception events do not reach facade subscribers.
            AccessControlDriver driver = new FenvoBex.TruNav.Common.TruPortalDriver(panel);

            return driver.GetEventsForDoor(door);
        }

        public List<AccessControlEvent> GetEventsForPanel(AccessControlPanel panel)
        {
            if (panel == null)
                throw new ArgumentException("panel");

            AccessControlDriver driver = new FenvoBex.TruNav.Common.TruPortalDriver(panel);

            return driver.GetEventsForPanel(panel);
        }
        #region LogInfo
        public delegate void AccessControlPanelStringHandler(AccessControlPanel panel, string text);

        public event AccessControlPanelStringHandler LogInfo;

        public void FireLogInfo(AccessControlPanel panel, string text)
        {
            // With no subscribers the call does nothing. Otherwise handlers run synchronously on
            // the calling thread, so an exception thrown by a handler propagates to whoever fired
            // the event.
            if (LogInfo == null)
                return;

            LogInfo(panel, text);
        }
        #endregion

        #region LogWarning
        public event AccessControlPanelStringHandler LogWarning;

        public void FireLogWarning(AccessControlPanel panel, string text)
        {
            // Same no-subscriber rule and synchronous call as FireLogInfo.
            if (LogWarning == null)
                return;

            LogWarning(panel, text);
        }
        #endregion

        #region LogError
        public delegate void AccessControlPanelExceptionHandler(AccessControlPanel panel, Exception ex);

        public event AccessControlPanelExceptionHandler Exception;

        public void FireException(AccessControlPanel panel, Exception ex)
        {
            // Same no-subscriber rule as FireLogInfo; handlers receive the panel together with the
            // exception.
            if (Exception == null)
                return;

            Exception(panel, ex);
        }
        #endregion

        #region NotificationReceived
        public delegate void AccessControlPanelNotificationHandler(AccessControlPanel panel, NotificationAccessControl notification);

        public event AccessControlPanelNotificationHandler NotificationReceived;

        public void FireNotificationReceived(AccessControlPanel panel, NotificationAccessControl notification)
        {
            // Driver notifications arrive here through Driver_NotificationReceived and are passed
            // on unchanged along with their panel.
            if (NotificationReceived == null)
                return;

            NotificationReceived(panel, notification);
        }
        #endregion
        #region Notifications
        /// <summary> Starts the notification thread for the corresponding panel</summary>
        /// <param name="panel"></param>
        public void NotificationStart(AccessControlPanel panel)
        {
            try
            {
                if (panel == null)
                    throw new ArgumentNullException("panel");

                AccessControlDriver driver;

                // Unlike the door commands, a missing driver is built through
                // GetDeviceDriverWithoutConnecting, which also registers it.
                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = GetDeviceDriverWithoutConnecting(panel);

                // The driver is registered, so a later NotifcationStop call reaches the same
                // instance.
                driver.NotifcationStart();
            }
            catch (Exception ex)
            {
                // Failures follow the same inner-message rule as the door commands, with wording
                // about connecting.
                string msg = string.Format("Couldn't connect to panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }

        /// <summary>
        /// Stops all notification threads associated with the given panel
        /// </summary>
        /// <param name="panel"></param>
        public void NotifcationStop(AccessControlPanel panel)
        {
            try
            {
                if (panel == null)
                    throw new ArgumentNullException("panel");

                AccessControlDriver driver;

                // Only a registered driver can be the one NotificationStart used; without one, the
                // stop goes to a new unregistered driver. The driver stays registered after
                // stopping.
                if (_knownAccessControlDrivers.Contains(panel))
                    driver = _knownAccessControlDrivers.GetDeviceDriver(panel);
                else
                    driver = DeviceDriverInitialize(panel);

                driver.NotificationStop();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Couldn't connect to panel {0} at {1}:{2}. {3}",
                    panel.Type, panel.Address, panel.Port, ex.Message);

                if (ex.InnerException != null)
                    msg = ex.InnerException.Message;

                throw new Exception(msg, ex);
            }
        }
        #endregion
    }
}
