/*
 * Builds video export tasks for chosen cameras over a time range and queues them with the shared
 * task coordinator. DoExportVideo gets its task list in one of two ways: from the FormExportVideo
 * dialog, or by building one task per camera directly. A null list ends the flow. Otherwise
 * AddTasksToPanel makes sure the export folder exists, shows the standalone player, stamps each
 * task with user, machine and starting-status fields, and hands it to Builder.CoordinatorTasks.
 * GetDeviceCameras is a separate helper that gathers the visible cameras of a device, its encoders
 * and its panoramic cameras.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorExportVideo
    {
        private bool _isCameraExport;
        public bool IsCameraExport
        {
            get { return _isCameraExport; }
            set { _isCameraExport = value; }
        }

        /// <summary>
        /// The device argument is used only on the dialog path; the direct path builds tasks from
        /// the camera list and time range alone.
        /// </summary>
        public void DoExportVideo(Device device, List<Camera> selectedCameras, DateTime startDateTime, DateTime endDateTime, bool showForm)
        {
            List<ScheduledTaskVideoExport> tasks;
            if (showForm)
            {
                tasks = CreateExportVideoTasksOnForm(device, selectedCameras, startDateTime, endDateTime);
            }
            else
            {
                tasks = CreateExportVideoTasks(selectedCameras, startDateTime, endDateTime);
            }
            // Null means the dialog was cancelled, the in-use prompt was declined, an error was
            // caught, or start equals end; an empty list is not null and still goes on to
            // AddTasksToPanel.
            if (tasks == null)
                return;

            AddTasksToPanel(tasks);
        }

        /// <summary>
        /// Returns the dialog's tasks, or null on cancel, on a declined prompt, or after an
        /// exception that is logged and shown in the status bar.
        /// </summary>
        private List<ScheduledTaskVideoExport> CreateExportVideoTasksOnForm(Device device, List<Camera> selectedCameras, DateTime startDateTime, DateTime endDateTime)
        {
            FormExportVideo formVideoLength = null;
            try
            {
                formVideoLength = new FormExportVideo(startDateTime, endDateTime);
                formVideoLength.Device = device;
                formVideoLength.SelectedCameras = selectedCameras;
                if (formVideoLength.ShowDialog(Builder.FormMain) != DialogResult.OK)
                {
                    return null;
                }

                // Device does not support multiple playback streams.
                // Check if the cameras are in use and prompt the user for 
                // the handling of the situation (wait or cancel).
                if (device.Capabilities.MaxPlaybackConnectionsPerDevice <= 1)
                {
                    // Check if the cameras are in use. 
                    foreach (Camera camera in device.Cameras)
                    {
                        // Every camera on the device is checked, not only the selected ones; each
                        // camera with open videos raises the prompt, and answering Yes closes the
                        // device's viewers before the loop goes on.
                        if (camera.Videos.Count != 0)
                        {
                            String msg = CoordinatorText.GetText(TextId.FormRetrieveCameraImageWaitForViewerMsg);
                            String caption = CoordinatorText.GetText(TextId.ExportVideoDefaultTitle);
                            if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return null;
                            }
                            else
                            {
                                Builder.CoordinatorViewer.CamerasClose(device);
                            }
                        }
                    }
                }

                // Ensure the playback window is shown before we start async exporting video.
                Builder.CoordinatorCollector.ExportStandalonePlayer();

                return formVideoLength.CreateExportVideoTasks();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Export Video Error. {0}", ex.Message);
                CoordinatorLogging.LogError(ex);
                Builder.FormMain.ShowStatusMessageError(msg);
            }
            finally
            {
                // Runs on every exit, including the early null returns, so the form is always
                // cleared once it has been created.
                formVideoLength.FormVideoExportClear();
                formVideoLength = null;
            }
            return null;
        }

        /// <summary>
        /// Produces one task per selected camera, all sharing the same start and end times.
        /// </summary>
        private List<ScheduledTaskVideoExport> CreateExportVideoTasks(List<Camera> selectedCameras, DateTime startDateTime, DateTime endDateTime)
        {
            // Return null if export length is zero.
            if ((startDateTime.Equals(endDateTime))) return null;

            List<ScheduledTaskVideoExport> tasks = new List<ScheduledTaskVideoExport>();

            foreach (Camera camera in selectedCameras)
            {
                ScheduledTaskVideoExport task = CreateExportVideoTask(camera, startDateTime, endDateTime);
                tasks.Add(task);
            }
            return tasks;
        }

        /// <summary>
        /// ScheduledTime is the moment of creation, and RemoveTaskWhenCompleted false keeps the
        /// task in the list after it finishes.
        /// </summary>
        public ScheduledTaskVideoExport CreateExportVideoTask(Camera camera, DateTime startDateTime, DateTime endDateTime)
        {
            ScheduledTaskVideoExport task = new ScheduledTaskVideoExport();
            task.ScheduledTime = DateTime.Now;
            task.RemoveTaskWhenCompleted = false;
            // A camera with dewarping enabled is exported through a VideoView carrying its mount
            // type; any other camera gets a plain Video.
            if (Builder.CoordinatorViewer.IsDewarpEnabled(camera))
            {
                VideoView videoView = new VideoView(camera);
                videoView.MountType = Builder.CoordinatorViewer.MountTypeGet(camera);
                task.Video = videoView;
            }
            else
            {
                task.Video = new Video(camera);               
            }
            task.StartDateTime = startDateTime;
            task.EndDateTime = endDateTime;
            task.CanCancelWhileInProgress = true;
            task.Type = ScheduledTaskTypeEnum.VideoExport;

            // The file name is built from the current time, not from the export start time.
            string fileName = GetVideoFileNameWithExtension(camera, DateTime.Now);
            task.OutputFilepath = Path.Combine(Builder.CollectorPanel.ExportFolder, fileName);

            return task;

        }

        private string GetVideoFileNameWithExtension(Camera camera, DateTime startTime)
        {
            string ext = "video";
            // The extension stays "video" unless the device type reports exactly one extension;
            // for example ["mp4"] gives "Title.mp4", while null, an empty array or ["avi","mp4"]
            // give "Title.video".
            string[] deviceTypeExportedExtensions = Builder.CoordinatorHal.GetExportedVideoFileExtensionsForDeviceType(camera.Device.Type);
            if ((deviceTypeExportedExtensions != null) && (deviceTypeExportedExtensions.Length == 1))
            {
                ext = deviceTypeExportedExtensions[0];
            }

            return string.Format("{0}.{1}", Builder.CoordinatorCollector.GetCollectorItemTitle(camera, DateTime.Now), ext);
        }

        /// <summary>
        /// Collects cameras in a fixed order: device cameras, then encoder cameras, then panoramic
        /// sub-cameras. If an exception occurs partway through, it is logged and the list gathered
        /// so far is returned.
        /// </summary>
        public List<Camera> GetDeviceCameras(Device device)
        {
            List<Camera> availableCameraList = new List<Camera>();
            try
            {
                foreach (Camera camera in device.Cameras)
                {
                    if (camera.IsVirtualStream) continue;
                    if (camera.IsVisible == false) continue;                   
                    availableCameraList.Add(camera);
                }

                foreach (Encoder encoder in device.Encoders)
                {
                    foreach (Camera camera in encoder.Cameras)
                    {
                        if (camera.IsVirtualStream) continue;
                        if (camera.IsVisible == false) continue;                   
                        availableCameraList.Add(camera);
                    }
                }

                foreach (CameraPanoramic panocam in device.PanoramicCameras)
                {
                    foreach (Camera camera in panocam.Cameras)
                    {
                        // Panoramic sub-cameras are filtered only by visibility; the
                        // virtual-stream check used for the other two groups is not applied here.
                        if (camera.IsVisible == false) continue;                   
                        availableCameraList.Add(camera);
                    }
                }                
            }
            catch (Exception ex)
            {
                string msg = string.Format("Export Video Error. {0}", ex.Message);
                CoordinatorLogging.LogError(ex);
                Builder.FormMain.ShowStatusMessageError(msg);
            }

            return availableCameraList;
        }


        /// <summary>
        /// Queues each task with the task coordinator and shows the wait cursor while doing so.
        /// </summary>
        private void AddTasksToPanel(List<ScheduledTaskVideoExport> videoExportList)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Folder creation failures are reported inside CreateExportFolder and do not stop
                // the tasks from being queued.
                CreateExportFolder();

                // Ensure the playback window is shown before we start async exporting video.
                Builder.CoordinatorCollector.ExportStandalonePlayer();
                
                int currentCount = 0;
                foreach (ScheduledTaskVideoExport task in videoExportList)
                {
                    currentCount++;
                    // currentCount starts at 1, so three tasks show progress counts of 1, 2 and 3
                    // against a total of 3.
                    Builder.FormMain.ShowStatusMessage(string.Format(CoordinatorText.GetText(TextId.FormStatus_PrepareExportVideoProgessMsg), currentCount.ToString(), videoExportList.Count));
                    
                    // These fields are set here whichever path produced the task, so dialog-built
                    // and directly built tasks reach AddTask with the same starting state.
                    task.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
                    task.MachineId = Builder.CoordinatorDataStore.Settings.Machine.Id;
                    task.MachineName = Environment.MachineName;
                    task.Status = ScheduledTaskStatusEnum.New;
                    task.StatusMessage = CoordinatorText.GetText(TextId.TaskManagerTaskEngineStatus_BeginExportVideo);
                    task.StreamNumber = 0;
                    task.ExportProgress = 0;
                    task.SourceName = string.Empty;
                    task.SourceFps = 0.0F;
                    task.CanCancelWhileInProgress = true;

                    Builder.CoordinatorTasks.AddTask(task);
                }
                // Clears the progress text once every task has been handed over.
                Builder.FormMain.ShowStatusMessage(string.Empty);
            }
            catch (Exception ex)
            {
                // Exceptions reach DoExportVideo's caller; the finally block still restores the
                // cursor first.
                throw ex;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void CreateExportFolder()
        {
            // The folder path is read from the collector panel, the same source
            // CreateExportVideoTask uses for output paths.
            string exportFolder = Builder.CollectorPanel.ExportFolder;

            try
            {
                // An existing folder is left as it is; on failure the error is logged and shown,
                // but nothing is thrown.
                if (Directory.Exists(exportFolder)) return;

                Directory.CreateDirectory(exportFolder);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.CollectorWorkspaceErrorExportCreatingFolder));
            }
        }
    }
}
