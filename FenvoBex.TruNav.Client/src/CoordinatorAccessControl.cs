/*
 * Passes connection, door, panel-configuration, notification start/stop and event-history calls
 * straight through to a single AccessControlFacade, and re-raises the facade's notifications on
 * its own NotificationReceived event. Before re-raising, a notification that names a door gets the
 * camera numbers linked to that panel and door on every map in Builder.CoordinatorDataStore
 * appended to it. Connecting first runs a connection test and reports success only when the panel
 * ends up online.
 */
using System;
using System.Collections.Generic;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorAccessControl
    {
        public delegate void AccessControlPanelNotificationHandler(AccessControlPanel panel, NotificationAccessControl notification);

        /// <summary>
        /// Created in the constructor and owned by this instance; the constructor is also the only
        /// place its NotificationReceived event is subscribed, so every facade notification passes
        /// through _facade_NotificationReceived.
        /// </summary>
        private AccessControlFacade _facade;

        public CoordinatorAccessControl()
        {
            _facade = new AccessControlFacade();
            this._facade.NotificationReceived += this._facade_NotificationReceived;
        }

        /// <summary>
        /// A DoorId of zero or less skips the camera lookup, so such notifications are forwarded
        /// unchanged. Otherwise cameras from all maps are added to the same notification object in
        /// map order, and that mutated object is what subscribers receive.
        /// </summary>
        void _facade_NotificationReceived(AccessControlPanel panel, NotificationAccessControl notificaiton)
        {
            if (notificaiton.DoorId > 0)
            {
                foreach (var currentMap in Builder.CoordinatorDataStore.Maps)
                {
                    var linkedCameras =
                        currentMap.GetAccesPanelLinkedCameras(panel.Id, notificaiton.DoorId);
                    foreach (var cameraNumber in linkedCameras)
                    {
                        notificaiton.CameraNumbers.Add(cameraNumber);
                    }
                }
            }
            this.FireNotificationReceived(panel, notificaiton);
        }

        /// <summary>
        /// Returns false without attempting a connection when the test fails, and turns any
        /// exception from the facade's ConnectSync into false. When the call returns normally, the
        /// result is whatever panel.IsOnline reports afterwards.
        /// </summary>
        public bool ConnectSync(AccessControlPanel panel)
        {
            if (!this._facade.TestConnectionSync(panel))
            {
                return false;
            }

            try
            {
                this._facade.ConnectSync(panel);
                return panel.IsOnline;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DisconnectSync(AccessControlPanel panel)
        {
            this._facade.DisconnectSync(panel);
        }

        public void DoorOpen(AccessControlDoor door)
        {
            this._facade.DoorOpen(door);
        }

        public void DoorUnlock(AccessControlDoor door)
        {
            this._facade.DoorUnlock(door);
        }

        public void DoorLockOut(AccessControlDoor door)
        {
            this._facade.DoorLockOut(door);
        }

        public void DoorReinstate(AccessControlDoor door)
        {
            this._facade.DoorReinstate(door);
        }

        public void DoorSecure(AccessControlDoor door)
        {
            this._facade.DoorSecure(door);
        }

        public void DoorsReinstate(AccessControlPanel panel)
        {
            this._facade.DoorsReinstate(panel);
        }

        public void DoorsLockOut(AccessControlPanel panel)
        {
            this._facade.DoorsLockOut(panel);
        }

        public void DoorsUnlock(AccessControlPanel panel)
        {
            this._facade.DoorsUnlock(panel);
        }

        public void ConfigurationPanelRetrieve(AccessControlPanel panel)
        {
            this._facade.ConfigurationPanelRetrieve(panel);
        }

        public void NotificationStart(AccessControlPanel panel)
        {
            this._facade.NotificationStart(panel);
        }

        public void NotificationStop(AccessControlPanel panel)
        {
            this._facade.NotifcationStop(panel);
        }

        public List<AccessControlEvent> GetEventsForDoor(AccessControlPanel panel, AccessControlDoor door)
        {
            return this._facade.GetEventsForDoor(panel,door);
        }

        public List<AccessControlEvent> GetEventsForPanel(AccessControlPanel panel)
        {
            return this._facade.GetEventsForPanel(panel);
        }

        public event AccessControlPanelNotificationHandler NotificationReceived;

        /// <summary>
        /// Public, so code outside this class can raise the event too. When nothing is subscribed,
        /// the call does nothing.
        /// </summary>
        public void FireNotificationReceived(AccessControlPanel panel, NotificationAccessControl notification)
        {
            if (this.NotificationReceived != null)
            {
                this.NotificationReceived(panel, notification);
            }
        }
    }
}
