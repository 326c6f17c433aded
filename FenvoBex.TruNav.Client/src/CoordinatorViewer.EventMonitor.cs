/*
 * Counts the cameras assigned to the event monitor and reacts to device notifications by showing
 * hot-tile cameras there. UpdateEventMonitor resolves a notification's camera numbers to cameras
 * and, for alarm-like notification types, calls OpenVideoInEventMonitor. That method either opens
 * the camera live in each event monitor viewer or, if the camera is already shown, marks its tile
 * red and resets the background and padding of every other tile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorViewer
    {
        /// <summary>
        /// Adds one to the count with no upper check; ExceededMaximumCamerasAssignedToEventMonitor
        /// is where the limit is read.
        /// </summary>
        public void EventMonitorCameraAdd()
        {
            _camerasAssignedToEventMonitor++;
        }

        /// <summary>
        /// Subtracts one with no lower bound, so an unpaired call can drive the count below zero.
        /// </summary>
        public void EventMonitorCameraRemove()
        {
            _camerasAssignedToEventMonitor--;
        }

        public int CamerasAssignedToEventMonitor
        {
            get
            {
                return _camerasAssignedToEventMonitor;
            }
        }

        /// <summary>
        /// True once the count reaches 25, so 24 assigned cameras still report false.
        /// </summary>
        public bool ExceededMaximumCamerasAssignedToEventMonitor
        {
            get
            {
                const int maxCamerasAssignedToEventMonitor = 25;
                return _camerasAssignedToEventMonitor >= maxCamerasAssignedToEventMonitor;
            }
        }
        /// <summary>
        /// Ignores null notifications and notifications without camera numbers. Access control
        /// notifications carry camera ids that are looked up directly. Other notifications need a
        /// known, connected device, and their numbers are resolved within that device.
        /// </summary>
        public void UpdateEventMonitor(Notification notification)
        {

            if (notification == null)
            {
                return;
            }

            if (notification.CameraNumbers == null || notification.CameraNumbers.Count == 0)
                return;

            //check if the notification is an Access Control Level Trigger
            Device device = null;
            if (Builder.CoordinatorHal.IsAccessControlNotification(notification.Type) == false)
            {
                device = Builder.CoordinatorDataStore.GetDeviceByAddressOrMacAddress(notification.DeviceAddress, notification.MacAddress);
                if (device == null)
                    return;

                if (device.IsConnected == false)
                    return;
            }

            // Each listed camera is handled on its own, so one notification can open or highlight
            // several tiles.
            foreach (var cameraNumber in notification.CameraNumbers)
            {
                Camera camera = null;
                if (Builder.CoordinatorHal.IsAccessControlNotification(notification.Type) == true)
                {
                    camera = Builder.CoordinatorDataStore.CameraGet(cameraNumber);
                }
                else
                {
                    camera = Builder.CoordinatorDataStore.FindCamera(device, cameraNumber);
                }
                
                if(camera != null)
                {
                    var info = camera.Tag as CameraInfo;
                    if (info != null)
                    {
                        // Only cameras flagged as hot tiles in their CameraInfo tag react, and
                        // only to the alarm and access control types listed below; every other
                        // type is ignored.
                        if (info.IsHotTile == true)
                        {
                            switch (notification.Type)
                            {
                                case NotificationType.Digital:
                                case NotificationType.Motion:
                                case NotificationType.CameraAlarmInput1:
                                case NotificationType.CameraAlarmInput2:
                                case NotificationType.CameraAlarmInput3:
                                case NotificationType.CameraAlarmInput4:
                                case NotificationType.CameraAlarmInput5:
                                case NotificationType.CameraAlarmInput6:
                                case NotificationType.CameraAlarmInput7:
                                case NotificationType.CameraAlarmInput8:
                                case NotificationType.CameraAlarmInput9:
                                case NotificationType.CameraAlarmInput10:
                                case NotificationType.CaAlarmReceived:
                                case NotificationType.CaForcedOpenAlarm:
                                case NotificationType.CaHeldOpenAlarm:
                                case NotificationType.CaDoorOpenTooLongAlarm:
                                case NotificationType.CaDoorPropped:
                                case NotificationType.CaDoorLeftOpen:
                                case NotificationType.CaDoorLeftClosed:
                                case NotificationType.CaRexHeldOpen:
                                case NotificationType.CaDuressAlarm:
                                case NotificationType.CaDuressIdentification:
                                case NotificationType.CaTamperingAlarm:
                                case NotificationType.CaPowerFailureAlarm:
                                case NotificationType.CaPowerRestored:
                                    Builder.CoordinatorViewer.OpenVideoInEventMonitor(camera);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        public void OpenVideoInEventMonitor(Camera camera)
        {
            if (Builder.CoordinatorViewer.HasEventMontior == false)
            {
                Builder.CoordinatorViewer.AddEventMonitor();
            }

            foreach (Viewer viewer in Builder.CoordinatorViewer.TabbedViewer.Viewers)
            {
                if (viewer.IsEventMonitor)
                {
                    // Every event monitor viewer gets the alarm indicator on its tab.
                    viewer.TabButton.ShowAlarm = true;
                    // If the camera is already shown, its tile turns red and all other tiles get
                    // the normal background. If not, it is opened live in this viewer instead,
                    // without any highlight.
                    VideoPlayer hotTilePlayer = FindVideoPlayerByCamera(viewer.VideoPlayers, camera);
                    if (hotTilePlayer != null)
                    {
                        foreach (VideoPlayer player in viewer.VideoPlayers)
                        {
                            Control playerControl = player;
                            Tile tile = playerControl.Parent as Tile;
                            if (playerControl == hotTilePlayer)
                            {
                                // Tiles already in the wanted color are skipped, so padding is
                                // only reapplied to tiles whose color changed.
                                if (tile.BackColor == Color.Red)
                                {
                                    continue;
                                }
                                tile.BackColor = Color.Red;
                            }
                            else
                            {
                                // When a theme is loaded, the theme's viewer background takes the
                                // place of the stored default tile background.
                                if (Builder.CoordinatorTheme.HasTheme)
                                {
                                    if (tile.BackColor == Builder.CoordinatorTheme.Theme.ViewerBackgroundColor.Color)
                                    {
                                        continue;
                                    }
                                    tile.BackColor =Builder.CoordinatorTheme.Theme.ViewerBackgroundColor.Color;
                                }
                                else
                                {
                                    if (tile.BackColor == _tileBackground)
                                    {
                                        continue;
                                    }
                                    tile.BackColor = _tileBackground;
                                }
                            }
                            EventMonitorTilePaddingSet(tile);
                        }
                    }
                    else
                    {
                        Builder.CoordinatorViewer.CameraOpenLive(viewer, camera, true);
                    }
                }
            }
        }

        /// <summary>
        /// Preserving the video aspect ratio takes precedence over the fixed padding; the two are
        /// never applied together here.
        /// </summary>
        private void EventMonitorTilePaddingSet(Tile tile)
        {
            if (PreserveVideoAspectRatio != AspectRatio.None)
            {
                tile.PreserveAspectRatio = PreserveVideoAspectRatio;
            }
            else
            {
                tile.Padding = _padding;
            }
        }

        /// <summary>
        /// Matches by camera number and device address rather than by object identity, so a player
        /// for the same physical camera is found even when the Camera objects differ. Returns the
        /// first match, or null.
        /// </summary>
        private VideoPlayer FindVideoPlayerByCamera(List<VideoPlayer> players, Camera camera)
        {
            foreach (VideoPlayer player in players)
            {
                if (player.Video.Camera.Number == camera.Number && camera.Device.Address == player.Video.Camera.Device.Address)
                {
                    return player;
                }
            }
            return null;
        }

        /// <summary>
        /// Data store activity notifications feed straight into UpdateEventMonitor.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedNotification(Notification notification)
        {
            UpdateEventMonitor(notification);
        }
    }
}
