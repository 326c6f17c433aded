/*
 * Wraps an access control facade and re-raises its panel notifications. Before re-raising a door
 * event, it adds the numbers of cameras linked to that panel and door on each map in the data
 * store. The other methods pass connect, disconnect and notification start/stop calls through to
 * the facade.
 */
using System;
using System.Collections.Generic;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Server
{
    public class CoordinatorAccessControl
    {
        public delegate void AccessControlPanelNotificationHandler(AccessControlPanel panel, NotificationAccessControl notificaiton);
        public event AccessControlPanelNotificationHandler NotificationReceived;

        AccessControlFacade _facade;

        public CoordinatorAccessControl()
        {
            _facade = new AccessControlFacade();
            _facade.NotificationReceived += _facade_NotificationReceived;
        }
               
        /// <summary>
        /// Only notifications with a positive DoorId get cameras. Every map is searched, and the
        /// notification is raised whether or not any camera was found.
        /// </summary>
        void _facade_NotificationReceived(AccessControlPanel panel, NotificationAccessControl notification)
        {
            // Cameras need to be associated with the notification
            if (notification.DoorId > 0)
            {
                foreach (Map m in Builder.CoordinatorDataStore.Maps)
                {
                    List<int> camNumbers = m.GetAccesPanelLinkedCameras(panel.Id, notification.DoorId);
                    foreach (int c in camNumbers)
                    {
                        notification.CameraNumbers.Add(c);
                    }
                }
            }

            FireNotificationReceived(panel, notification);
        }

        public void NotificationStart(AccessControlPanel panel)
        {
            _facade.NotificationStart(panel);
        }

        /// <summary>
        /// Returns false when the connection test fails or connecting throws. Otherwise the result
        /// is the panel's IsOnline after connecting, so a connect that completes without bringing
        /// the panel online also gives false.
        /// </summary>
        public bool ConnectSync(AccessControlPanel panel)
        {
            if (!_facade.TestConnectionSync(panel))
            {
                return false;
            }

            try
            {
                _facade.ConnectSync(panel);
                return panel.IsOnline;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void NotificationStop(AccessControlPanel panel)
        {            
            _facade.NotifcationStop(panel);            
        }

        public void DisconnectSync(AccessControlPanel panel)
        {            
            _facade.DisconnectSync(panel);            
        }

        public void FireNotificationReceived(AccessControlPanel panel, NotificationAccessControl notification)
        {
            if (NotificationReceived != null)
            {
                NotificationReceived(panel, notification);
            }
        }
    }
}
