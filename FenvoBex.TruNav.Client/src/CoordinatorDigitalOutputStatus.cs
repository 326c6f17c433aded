using System;
using System.Collections.Generic;
using System.Linq;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;
using Timer=System.Timers.Timer;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Every 2 s, asks each connected device on any map for its alarm output state and tells every
    /// map to refresh that device's markers.
    /// </summary>
    public class CoordinatorDigitalOutputStatus
    {
        private Timer _digitalOutputTimer;

        public CoordinatorDigitalOutputStatus()
        {
        }
        
        /// <summary>
        /// Stops polling the camera.
        /// </summary>
        public void PollingStop()
        {
            // Safe to call more than once or before PollingStart.
            if (_digitalOutputTimer == null)
            {
                return;
            }

            _digitalOutputTimer.Enabled = false;
            _digitalOutputTimer.Dispose();
            _digitalOutputTimer = null;
        }

        /// <summary>
        /// Starts polling the camera.
        /// </summary>
        public void PollingStart()
        {
            // Calling this again without PollingStop replaces the timer without stopping the old
            // one, so both keep firing.
            _digitalOutputTimer = new Timer();
            _digitalOutputTimer.Interval = 2000;
            _digitalOutputTimer.Enabled = true;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
            _digitalOutputTimer.Elapsed += PollingDigitalOutput_Tick;
            _digitalOutputTimer.Start();
        }

        /// <summary>
        /// When the timer's event happens, check our digital output state and update the alarm output
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void PollingDigitalOutput_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the scan so that a slow scan cannot overlap the next
            // tick. It restarts only when the scan finishes.
            if (_digitalOutputTimer != null)
                _digitalOutputTimer.Stop();

            // this is the list of all devices for our current list of maps on our sheet
            List<Device> associatedDevices = new List<Device>();

            //Loop through all the maps and build up a list of devices.
            try
            {
                foreach (MapControl map in Builder.CoordinatorViewer.Maps)
                {
                    List<Device> devices = Builder.CoordinatorViewer.GetDevicesByMap(map);

                    // Remove any duplicates
                    if (associatedDevices.Count > 0)
                    {
                        // A device shown on several maps is polled only once per tick.
                        devices = devices.Except(associatedDevices).ToList();
                    }

                    // Add the devices to the list of associatedDevices
                    associatedDevices.AddRange(devices);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogWarning(ex.Message);
            }

            // check our digital output state and update the alarm output gui based on this state
            foreach (Device device in associatedDevices)
            {
                // A failure for one device is logged and skipped, so the other devices are still
                // updated and the timer still restarts.
                try
                {
                    if (!device.IsConnected)
                    {
                        continue;
                    }

                    // Request that the coordinator hal get an updated status response from the device
                    // The device will fire an event that we should be looking for to obtain the responses
                    Builder.CoordinatorHal.UpdateDigitalAlarmIO(device);

                    // Each map must know about each device in order to find the necessary markers to update
                    //     with the appropriate status information.
                    foreach (MapControl maps in Builder.CoordinatorViewer.Maps)
                    {
                        // Every map is notified, because each map looks up its own markers for the
                        // device.
                        maps.FireUpdateMarkerOutputStatus(maps, device);
                    }
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(ex.Message);
                }
            }
            // Restart so we can get our next turn at this event
            if (_digitalOutputTimer != null)
                _digitalOutputTimer.Start();
        }
    }
}
