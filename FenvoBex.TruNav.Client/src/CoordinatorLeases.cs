using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using System.Timers;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Records in the data store which device and camera connections this user holds on this
    /// machine (leases). Before opening a connection it checks the limits and, when they are
    /// reached, asks the current holders to hand over. While any lease is held it polls every 30 s
    /// for hand-over requests from others.
    /// </summary>
    public class CoordinatorLeases
    {
        /// <summary>
        /// Milliseconds: 30000 = 30 s between polls.
        /// </summary>
        private const double LEASE_REQUEST_TIMER_INTERVAL = 30000;
        private System.Timers.Timer leaseRequestIntervalTimer;

        FormLeaseRequestor formLeaseRequestor = null;
        FormLeaseRequestee formLeaseRequestee = null;

        private Device _device = null;
        private LeaseDevice _leaseDevice = null;

        public CoordinatorLeases()
        {
            leaseRequestIntervalTimer = new System.Timers.Timer(LEASE_REQUEST_TIMER_INTERVAL);
            // Fires once per Start. The Elapsed handler restarts the timer in its finally block,
            // so polls never overlap even when a data store call runs longer than 30 s.
            leaseRequestIntervalTimer.AutoReset = false;
            leaseRequestIntervalTimer.Elapsed += new System.Timers.ElapsedEventHandler(LeaseRequestIntervalTimer_Elapsed);
        }

        public void StopTimer()
        {
            leaseRequestIntervalTimer.Stop();
        }

        /// <summary>
        /// Expired leases are purged first, so a stale lease does not keep polling alive. Polling
        /// runs only while this user still holds a lease on this machine.
        /// </summary>
        private void UpdateExistingConnectionsAndListenForRequests()
        {
            try
            {
                Builder.CoordinatorDataStore.LeaseDeviceDeleteExpired();

                if (Builder.CoordinatorDataStore.IsLeaseDeviceExistForUser(Builder.CoordinatorDataStore.CurrentUser.Id, Builder.CoordinatorDataStore.Settings.Machine.Id))
                {
                    leaseRequestIntervalTimer.Start();
                }
                else
                {
                    leaseRequestIntervalTimer.Stop();
                }
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for UpdateExistingConnectionsAndListenForRequests", e);
                // After an error polling stops. The next connect or disconnect calls this again
                // and can restart it.
                leaseRequestIntervalTimer.Stop();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, because the timer has no SynchronizingObject. Any form
        /// work therefore goes through FormMain.Invoke.
        /// </summary>
        void LeaseRequestIntervalTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                // The heartbeat is refreshed before expired leases are purged, so this machine's
                // own leases count as live in that purge.
                Builder.CoordinatorDataStore.LeaseDeviceUpdateHeartBeat(Builder.CoordinatorDataStore.Settings.Machine.Id);
                Builder.CoordinatorDataStore.LeaseDeviceDeleteExpired();

                List<LeaseTransferRequest> TransferRequests = Builder.CoordinatorDataStore.LeaseTransferRequestGet(Builder.CoordinatorDataStore.CurrentUser.Id,
                    Builder.CoordinatorDataStore.Settings.Machine.Id, true);

                foreach (LeaseTransferRequest leaseTransferRequest in TransferRequests)
                {
                    // Requests that were already accepted or declined are skipped.
                    if (leaseTransferRequest.TransferAccepted == LeaseTransferAcceptResult.NotResponded)
                    {
                        if (Builder.FormMain.InvokeRequired)
                        {
                            Builder.FormMain.Invoke(new UniversalHandler(DoLeaseRequestTransferRequest), leaseTransferRequest);
                        }
                        else
                        {
                            DoLeaseRequestTransferRequest(leaseTransferRequest);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseRequestIntervalTimer_Elapsed", ex);
            }
            finally
            {
                // Rescheduling sits in finally, so one failed poll does not end polling. The timer
                // restarts only while a lease is still held.
                try
                {
                    if (Builder.CoordinatorDataStore.IsLeaseDeviceExistForUser(
                        Builder.CoordinatorDataStore.CurrentUser.Id, Builder.CoordinatorDataStore.Settings.Machine.Id))
                    {
                        leaseRequestIntervalTimer.Start();
                    }
                    else
                    {
                        leaseRequestIntervalTimer.Stop();
                    }
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseRequestIntervalTimer_Elapsed", ex);
                }
            }
        }

        /// <summary>
        /// Signature matches DoLeaseRequestTransferRequest so it can be marshalled through Invoke.
        /// </summary>
        private delegate void UniversalHandler(LeaseTransferRequest leaseTransferRequest);

        /// <summary>
        /// Runs on the UI thread. Deleting the request before showing it keeps the next poll from
        /// showing it a second time.
        /// </summary>
        private void DoLeaseRequestTransferRequest(LeaseTransferRequest leaseTransferRequest)
        {
            // Assuming this request doesn't change so delete it here!
            // Equality comparer will tell us if it was accepted
            Builder.CoordinatorDataStore.LeaseTransferRequestDelete(leaseTransferRequest.Id);

            ProcessLeaseDeviceTransferRequest(leaseTransferRequest);
        }

        /// <summary>
        /// Setting e.Cancel vetoes the connection. When the limit is reached this can block on a
        /// modal dialog until the user answers.
        /// </summary>
        public void DeviceConnecting(Device device, ConnectionType connectionType, CancelEventArgs e)
        {
            // Special case - no leasing for devices that support multiple playback - e.g. S1000 DVRs
            // Only limited by memory constraints...
            if (device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                e.Cancel = false;
                return;
            }

            // Dead clients' leases are purged before counting, so they do not use up the
            // connection limit.
            Builder.CoordinatorDataStore.LeaseDeviceDeleteExpired();

            e.Cancel = !CanOpenConnection(device, connectionType);
        }

        /// <summary>
        /// The "&gt;= 4" exemption must be the same in every handler in this class. Otherwise a
        /// lease could be added here and never removed on disconnect, or the reverse.
        /// </summary>
        public void DeviceConnected(Device device, ConnectionType connectionType)
        {
            if (device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                return;
            }
            // The lease is recorded only once the connection has actually been made.
            LeaseDeviceAdd(device, connectionType);

            // Listen for the request now that there are some connections
            UpdateExistingConnectionsAndListenForRequests();
        }

        public void DeviceDisconnected(Device device, ConnectionType connectionType)
        {
            if (device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                return;
            }
            // Don't delete the device lease because the cameras can still be video'd by someone else.
            // Only delete the camera lease.
            // NOTE: DO NOT DELETE A LEASE THAT WE'RE CURRENTLY TRYING TO BORROW AS THIS ERASSES THE SUCCESSFUL TRANSFER STATUS!
            if (formLeaseRequestee == null || (formLeaseRequestee != null && !formLeaseRequestee.AccessAllowed))
            {
                LeaseDeviceDelete(device, connectionType);
            }

            // If possible then start listening for lease requests...
            UpdateExistingConnectionsAndListenForRequests();
        }

        /// <summary>
        /// The existence check makes repeated connects to the same device and type add only one
        /// lease.
        /// </summary>
        private void LeaseDeviceAdd(Device device, ConnectionType connectionType)
        {
            LeaseDevice leaseDevice = Builder.CoordinatorDataStore.LeaseDeviceCreate(device, connectionType);

            try
            {
                // Add if it's not there
                if (!Builder.CoordinatorDataStore.LeaseDeviceExists(leaseDevice))
                {
                    Builder.CoordinatorDataStore.LeaseDeviceAdd(leaseDevice);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseDeviceAdd", ex);
            }
        }

        /// <summary>
        /// The caller does not know which type was used, so all three are removed. Each delete logs
        /// its own errors, so one failure does not stop the others.
        /// </summary>
        public void LeaseDeviceDelete(Device device)
        {
            if (device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                return;
            }
            // Watch out.  There can be duplicates for non-Max3 devices where one connectionType allows device/camera
            // and another only has camera (unless we change that)...
            LeaseDeviceDelete(device, ConnectionType.ReadProductAndVideoInformation);
            LeaseDeviceDelete(device, ConnectionType.ReadProductUpgradeAndVideoInformation);
            LeaseDeviceDelete(device, ConnectionType.SoftwareUpgrade);
        }

        private void LeaseDeviceDelete(Device device, ConnectionType connectionType)
        {
            try
            {
                LeaseDevice leaseDevice = Builder.CoordinatorDataStore.LeaseDeviceCreate(device, connectionType);

                // Only the two video connection types carry camera leases. Those leases point at
                // the device lease through LeaseDeviceId, so they are removed before it.
                if (connectionType == ConnectionType.ReadProductAndVideoInformation ||
                    connectionType == ConnectionType.ReadProductUpgradeAndVideoInformation)
                {
                    // Remove the cameras first
                    Builder.CoordinatorDataStore.LeaseCameraDelete(leaseDevice);
                }
                Builder.CoordinatorDataStore.LeaseDeviceDelete(leaseDevice);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseDeviceDelete", ex);
            }
        }

        // This normally happens when connecting to a new server...
        public void LeaseDeviceDeleteAllByClientId()
        {
            try
            {
                Builder.CoordinatorDataStore.LeaseDeviceDeleteAllByClientId(Builder.CoordinatorDataStore.Settings.Machine.Id);
            }
            catch (Exception ex)
            {
                // Unlike the other lease errors, which are only logged, this failure is also shown
                // to the user.
                Builder.FormMain.ShowStatusMessageError(string.Format(CoordinatorText.GetText(TextId.Failed_to_reset_device_camera_leases), ex.Message));
                CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseDeviceDeleteAllByClientId", ex);
            }
        }

        public void VideoOpening(Video video, ConnectionType connectionType, CancelEventArgs e)
        {
            if (video.Camera.Device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                e.Cancel = false;
                return;
            }
            e.Cancel = !CanOpenVideo(video, connectionType);
        }

        public void VideoOpened(Video video, ConnectionType connectionType)
        {
            if (video.Camera.Device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                return;
            }
            LeaseCameraInsert(video.Camera, connectionType);
        }

        public void VideoClosed(Video video, ConnectionType connectionType)
        {
            if (video.Camera.Device.Capabilities.MaxPlaybackConnectionsPerDevice >= 4)
            {
                return;
            }
            LeaseCameraDelete(video.Camera, connectionType);
        }

        public void LeaseCameraInsert(Camera camera, ConnectionType connectionType)
        {
            try
            {
                // The existence check makes repeated opens of the same camera add only one lease.
                LeaseCamera leaseCamera = LeaseCameraCreate(camera, connectionType);

                // Just return if there's already a Lease for this camera (it's done)
                if (Builder.CoordinatorDataStore.LeaseCameraExists(leaseCamera))
                    return;

                Builder.CoordinatorDataStore.LeaseCameraAdd(leaseCamera);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseCameraInsert", ex);
            }
        }

        public void LeaseCameraDelete(Camera camera, ConnectionType connectionType)
        {
            try
            {
                LeaseCamera leaseCamera = LeaseCameraCreate(camera, connectionType);

                // NOTE: Fails silently if not found...
                if (!Builder.CoordinatorDataStore.LeaseCameraExists(leaseCamera))
                    return;

                Builder.CoordinatorDataStore.LeaseCameraDelete(leaseCamera);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for LeaseCameraDelete", ex);
            }
        }

        // Verifies that the connection can be disconnected or prompts the user that the connection is about to disconnect
        private bool CanOpenConnection(Device device, ConnectionType connectionType)
        {
            try
            {
                // Store these in public variables to use in case of a connection-lease failure later...
                _device = device;
                // These fields are overwritten on every call, so they describe only the most
                // recent connection attempt.
                _leaseDevice = Builder.CoordinatorDataStore.LeaseDeviceCreate(device, connectionType);

                // If there's a lease then just use it...
                if (Builder.CoordinatorDataStore.LeaseDeviceExists(_leaseDevice))
                    return true;

                // If the number of connections aren't reached then go ahead and connect...
                if (!Builder.CoordinatorDataStore.LeaseDeviceMaxConnectionsReached(_leaseDevice))
                    return true;

                // If we reach this point then it means that the connection would exceed the max number
                return LeaseDeviceTransferRequest(device, _leaseDevice);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for CanOpenConnection", ex);
                return false;
            }
        }

        // Verifies that the video can be opened or prompts the user if the video is about to close...
        private bool CanOpenVideo(Video video, ConnectionType connectionType)
        {
            try
            {
                LeaseCamera leaseCamera = LeaseCameraCreate(video.Camera, connectionType);

                // If there's a lease then just use it...
                if (Builder.CoordinatorDataStore.LeaseCameraExists(leaseCamera))
                    return true;

                // If the number of videos aren't reached then go ahead and open it...
                if (!Builder.CoordinatorDataStore.LeaseCameraMaxVideosReached(leaseCamera, video.Camera.Device))
                    return true;

                // Special case to be smart about checking if it's only the videos that are on it...
                // If they are then open them all without user intervention.
                if (Builder.CoordinatorDataStore.LeaseCameraAllTakenByCurrentUser(leaseCamera, video.Camera.Device))
                    return true;

                // If we reach this point then it means that the connection would exceed the max number
                return LeaseCameraTransferRequest(video.Camera.Device, leaseCamera);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorLeases exception for CanOpenVideo", ex);
                return false;
            }
        }

        /// <summary>
        /// The device lease id is looked up for this machine and the camera's device, which ties
        /// the camera lease to this client's device lease.
        /// </summary>
        private LeaseCamera LeaseCameraCreate(Camera camera, ConnectionType connectionType)
        {
            return new LeaseCamera()
            {
                CameraId = camera.Id,
                LeaseDeviceId = Builder.CoordinatorDataStore.LeaseDeviceIdGet(Builder.CoordinatorDataStore.Settings.Machine.Id, camera.Device.Id),
                ConnectionType = connectionType
            };
        }

        private bool LeaseDeviceTransferRequest(Device device, LeaseDevice leaseDevice)
        {
            return ProcessLeaseTransferRequestor(device, leaseDevice);
        }

        private bool LeaseCameraTransferRequest(Device device, LeaseCamera leaseCamera)
        {
            // Need to get the LeaseDevice that this LeaseCamera applies (it can be different in the DB)...
            LeaseDevice leaseDevice = Builder.CoordinatorDataStore.LeaseDeviceGet(leaseCamera.LeaseDeviceId);

            return ProcessLeaseTransferRequestor(device, leaseDevice);
        }

        /// <summary>
        /// Blocks the caller on a modal dialog. Returns true straight away when no other user holds
        /// a lease; otherwise it returns the user's choice. The formLeaseRequestor field is
        /// replaced on every call.
        /// </summary>
        private bool ProcessLeaseTransferRequestor(Device device, LeaseDevice leaseDevice)
        {
            formLeaseRequestor = new FormLeaseRequestor();
            formLeaseRequestor.User = Builder.CoordinatorDataStore.CurrentUser;
            formLeaseRequestor.DeviceName = device.Title;
            formLeaseRequestor.LeaseDevicesForConnectedUsers = Builder.CoordinatorDataStore.LeaseDeviceConnectedUsersGet(leaseDevice);

            // Special case at startup if no users are connected...
            if (formLeaseRequestor.LeaseDevicesForConnectedUsers.Count == 0)
            {
                return true;
            }

            formLeaseRequestor.ShowDialog(Builder.FormMain);

            // If the FormLeaseRequestor dialog was declined then we should re-show it again because the user was messaging
            // and 120 seconds elapsed...
            if (formLeaseRequestor.TransferAccepted)
            {
                // Save location because the ShowDialog moves it...
                Point temp = formLeaseRequestor.Location;

                // ShowDialog hides the form rather than disposing it, so the same instance can be
                // reopened here without blocking.
                formLeaseRequestor.Show(Builder.FormMain);        // Non-modal now (user can interact with other messages)
                formLeaseRequestor.Location = temp;               // Put it back where it was
                formLeaseRequestor.SetMessageLogScrollToBottom(); // Scroll to the bottom of the user messages
                formLeaseRequestor.Update();                      // Draw it now!
            }
            return formLeaseRequestor.TransferAccepted;
        }

        /// <summary>
        /// A newer request from the user already shown updates the open form in place. A request
        /// from a different user gets a new form.
        /// </summary>
        private void ProcessLeaseDeviceTransferRequest(LeaseTransferRequest leaseTransferRequest)
        {
            if (formLeaseRequestee != null && formLeaseRequestee.Visible)
            {
                // This is about the same user so just update the Label and UserMessages after the
                // current one has been answered...
                if (formLeaseRequestee.LeaseTransferRequest.UserId == leaseTransferRequest.UserId)
                {
                    formLeaseRequestee.LeaseTransferRequest = leaseTransferRequest;
                    formLeaseRequestee.UpdateUserMessagesAndControls();
                }
                else
                {
                    // Something IS displayed and it's about someone else so just recreate it
                    CreateLeaseTransferForRequestee(leaseTransferRequest);
                }
            }
            else
            {
                CreateLeaseTransferForRequestee(leaseTransferRequest);
            }
        }

        /// <summary>
        /// DeviceDisconnected reads formLeaseRequestee. While it reports AccessAllowed, a
        /// disconnect keeps the lease so the transfer status is not erased.
        /// </summary>
        private void CreateLeaseTransferForRequestee(LeaseTransferRequest leaseTransferRequest)
        {
            formLeaseRequestee = new FormLeaseRequestee();
            formLeaseRequestee.LeaseTransferRequest = leaseTransferRequest;
            formLeaseRequestee.Show(Builder.FormMain); // Non-modal - we'll close it automatically after 120 seconds...
            // Set after Show so the form opens over the main window.
            formLeaseRequestee.Location = Builder.FormMain.Location;
        }
    }
}
