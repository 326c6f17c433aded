/*
 * Runs a disk analysis for one device camera by camera, in response to events raised by its form.
 * A retrieve request takes the form's selected cameras and asks the HAL to analyse the first one.
 * Each `CameraAnalysisRetrieved` result for the awaited camera adds a timeline track, removes that
 * camera and requests the next, until none remain. `_isDiskAnalysisInProgress`, `_currentCamera`,
 * `_camerasSelected` and `_searchRequest` hold that progress between events. Showing the form
 * stops the controller's timeline camera analysis timer, and closing the form restarts it;
 * double-click and export turn the selected tracks back into cameras for playback or export.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorDiskAnalysisClient
    {
        /// <summary>
        /// Set true when a retrieval starts. Set false when the queue empties, on a form abort, or
        /// when the form is shown. While true, a second retrieve request is ignored and HAL results
        /// are accepted.
        /// </summary>
        public bool _isDiskAnalysisInProgress = false;
        private FormDiskAnalysisClient _formDiskAnalysisClient;
        /// <summary>
        /// One request object is reused for every camera in a run; its camera numbers are reset to
        /// the current camera's slot before each later retrieval.
        /// </summary>
        private SearchRequest _searchRequest;
        /// <summary>
        /// The camera whose results are awaited; results for any other camera are dropped by the
        /// result handler.
        /// </summary>
        private Camera _currentCamera;        
        /// <summary>
        /// Cameras still queued for analysis; while a run is active, the head of the list is the
        /// current camera.
        /// </summary>
        private List<Camera> _camerasSelected = new List<Camera>();

        /// <summary>
        /// Wires every form event and the HAL result event to this instance, so one coordinator
        /// serves the form for its whole lifetime.
        /// </summary>
        public CoordinatorDiskAnalysisClient()
        {
            _formDiskAnalysisClient = new FormDiskAnalysisClient();
            _formDiskAnalysisClient.Owner = Builder.FormMain;
            _formDiskAnalysisClient.DiskAnalysisRetrieve += new FormDiskAnalysisClient.FormDiskAnalysisHandler(FormDiskAnalysisClient_DiskAnalysisRetrieve);
            _formDiskAnalysisClient.DiskAnalysisAbort += new FormDiskAnalysisClient.FormDiskAnalysisHandler(FormDiskAnalysisClient_DiskAnalysisAbort);
            _formDiskAnalysisClient.TrackDoubleClicked += new FormDiskAnalysisClient.DateTimeHandler(FormDiskAnalysisClient_VideoRequest);
            _formDiskAnalysisClient.ExportVideo += new FormDiskAnalysisClient.UniversalHandler(FormDiskAnalysisClient_ExportVideo);
            _formDiskAnalysisClient.FormDiskAnalysisClosing += new FormDiskAnalysisClient.UniversalHandler(FormDiskAnalysisClient_FormDiskAnalysisClosing);
            Builder.CoordinatorHal.CameraAnalysisRetrieved += new CoordinatorHal.CameraAnalysisResultsHandler(CoordinatorHal_CameraAnalysisRetrieved);
        }
        /// <summary>
        /// Restarts the timeline timer that `DiskAnalysisShow` stopped, passing 10 to the
        /// controller.
        /// </summary>
        private void FormDiskAnalysisClient_FormDiskAnalysisClosing()
        {
            Builder.CoordinatorController.TimelineCameraAnalysisTimerStart(10);
        }
        /// <summary>
        /// If cameras are still queued, the pending retrieval for the current camera is aborted.
        /// Clearing the flag then makes late results be ignored and lets a new retrieve start,
        /// though the queue itself is left as it was.
        /// </summary>
        public void DiskAnalysisShow(Device device)
        {
            Builder.CoordinatorController.TimelineCameraAnalysisTimerStop();
            _formDiskAnalysisClient.Device = device;
            _formDiskAnalysisClient.Show();
            if(_camerasSelected.Count != 0)
            {
                Builder.CoordinatorHal.CameraAnalysisAbort(_currentCamera);
            }
            _isDiskAnalysisInProgress = false;
        }
        /// <summary>
        /// Hides the form only when it shows the given device; requests for other devices are
        /// ignored.
        /// </summary>
        public void DiskAnalysisHide(Device device)
        {
            if (_formDiskAnalysisClient == null)
            {
                return;
            }
            if (!_formDiskAnalysisClient.IsSameDevice(device))
            {
                return;
            }
            _formDiskAnalysisClient.Hide();
        }
        /// <summary>
        /// Tells the HAL to stop the current camera, then empties the queue and clears the flag, so
        /// that any result still arriving is dropped by the result handler.
        /// </summary>
        private void FormDiskAnalysisClient_DiskAnalysisAbort()
        {
            Builder.CoordinatorHal.CameraAnalysisAbort(_currentCamera);
            _camerasSelected.Clear();
            _isDiskAnalysisInProgress = false;
            _formDiskAnalysisClient.AbortDiskAnalysis();
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.TEXT_ID_DISK_ANALYSIS_ABORTED));
        }
        /// <summary>
        /// Starts a run. The in-progress check keeps a second click from starting another run over
        /// the active one.
        /// </summary>
        private void FormDiskAnalysisClient_DiskAnalysisRetrieve()
        {
            if(_isDiskAnalysisInProgress)
            {
                return;
            }
            _camerasSelected = _formDiskAnalysisClient.SelectedCameras;
            // With nothing selected, the form's controls are re-enabled and the HAL is never
            // contacted.
            if(_camerasSelected.Count == 0)
            {
                _isDiskAnalysisInProgress = false;
                _formDiskAnalysisClient.EnableDiskAnalysisControls(true);
                return;
            }            
            _currentCamera = _camerasSelected[0];
            _searchRequest = _formDiskAnalysisClient.SearchRequest;
            // The request starts with the first camera's slot; later cameras replace it in the
            // result handler.
            _searchRequest.CameraNumbers.Add(_currentCamera.Slot);
            _isDiskAnalysisInProgress = true;
            String statusMsg = String.Format("{0} : {1}", _currentCamera.Title, CoordinatorText.GetText(TextId.TEXT_ID_DISK_STATUS_RETRIEVING_DATA));
            Builder.FormMain.ShowStatusMessage(statusMsg);
            Builder.CoordinatorHal.CameraAnalysisRetrieve(_currentCamera, _searchRequest);
        }
        /// <summary>
        /// Advances the queue. Example with selected cameras [A, B]: retrieve asks for A; A's
        /// result adds a track, removes A, makes B current and asks for B; B's result removes B,
        /// empties the list, clears the flag, re-enables the controls and clears the status text.
        /// </summary>
        private void CoordinatorHal_CameraAnalysisRetrieved(Camera camera, List<SearchResult> results)
        {
            if (!_isDiskAnalysisInProgress)
            {
                return;
            }
            if (_currentCamera != camera)
            {
                return;
            }
            ShowCameraSearchResults(camera, results );

			_camerasSelected.Remove(camera);
			if(_camerasSelected.Count == 0)
			{		
				_isDiskAnalysisInProgress = false;
				_formDiskAnalysisClient.EnableDiskAnalysisControls(true);
                Builder.FormMain.ShowStatusMessage(string.Empty);
				return;
			}
			_currentCamera = _camerasSelected[0];
			// Cleared first so that the request names only the new current camera.
			_searchRequest.CameraNumbers.Clear();
			_searchRequest.CameraNumbers.Add(_currentCamera.Slot);
			// The date range is re-read from the form for each camera, so every camera uses the
			// form's current range.
			_searchRequest.FromDate = _formDiskAnalysisClient.SearchRequest.FromDate;
			_searchRequest.ToDate = _formDiskAnalysisClient.SearchRequest.ToDate;			
			String statusMsg = String.Format("{0} : {1}", _currentCamera.Title, CoordinatorText.GetText(TextId.TEXT_ID_DISK_STATUS_RETRIEVING_DATA));
			Builder.FormMain.ShowStatusMessage(statusMsg);
			Builder.CoordinatorHal.CameraAnalysisRetrieve(_currentCamera, _searchRequest);
			return;
        }
        /// <summary>
        /// An external abort for a device acts only while a run is active and the current camera
        /// belongs to that device. It only notifies the form; the flag and queue change only when
        /// the form's abort event comes back here.
        /// </summary>
        public void DiskAnalysisAbort(Device device)
        {
            if(!_isDiskAnalysisInProgress)
            {
                return;
            }
            if(_currentCamera.Device != device)
            {
                return;
            }
            _formDiskAnalysisClient.AbortDiskAnalysis();
        }        
        private void ShowCameraSearchResults(Camera camera, List<SearchResult> searchResults)
        {
            _formDiskAnalysisClient.TimelineTrackbarAdd(camera, searchResults);
        }
        /// <summary>
        /// Collects the cameras behind the selected tracks, skipping tracks with no camera and
        /// cameras no longer found under their device in the navigator. It then opens playback at
        /// the double-clicked time.
        /// </summary>
        private void FormDiskAnalysisClient_VideoRequest(DateTime startTime)
        {
            List<Camera> cameras = new List<Camera>();
            foreach (DiskAnalysisTimelineControl trackbar in _formDiskAnalysisClient.SelectedTracks) 
            {
                Camera camera = _formDiskAnalysisClient.GetCamera(trackbar);
                if(camera == null)
                {
                    continue;
                }
                if (IsValidCamera(camera))
                {
                    cameras.Add(camera);
                }
            }
            // Playback is refused when the active viewer is an event monitor; an error message is
            // shown instead.
            if (Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.IsEventMonitor)
            {
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.TEXT_ID_TIMELINE_CANNOT_VIEW));
                return;
            }
            Builder.CoordinatorViewer.VideoOpenPlayback(cameras, startTime);
        }
        /// <summary>
        /// Looks under the camera's device node in the navigator. For a direct camera child, it
        /// asks whether the device node contains the camera. For a panoramic or encoder child, it
        /// asks whether that child node contains the camera. It returns false when no child
        /// matches.
        /// </summary>
        private bool IsValidCamera(Camera camera)
        {
            TreeNode devicenode = Builder.CoordinatorNavigator.Navigator.DeviceNodeFind(camera.Device);
            foreach (TreeNode childNode in devicenode.Nodes)
            {
                if (Builder.CoordinatorNavigator.Navigator.IsCameraNode(childNode))
                {
                    if(!Builder.CoordinatorNavigator.DeviceNodeContains(devicenode, camera))
                    {
                        continue;
                    }
                    return true;
                }
                if (Builder.CoordinatorNavigator.Navigator.IsPanoramicCameraNode(childNode)
                    || Builder.CoordinatorNavigator.Navigator.IsEncoderNode(childNode))
                {
                    foreach(TreeNode cameranode in childNode.Nodes)
                    {
                        if (Builder.CoordinatorNavigator.DeviceNodeContains(childNode, camera))
                        {
                            return true;
                        }
                    }
                    continue;
                }
                continue;
            }                        
            return false;
        }
        /// <summary>
        /// Requires at least one selected track; the first track's selection start and end are used
        /// as the time range for every selected camera. Unlike playback, cameras here are not
        /// checked against the navigator.
        /// </summary>
        private void FormDiskAnalysisClient_ExportVideo()
        {
            DiskAnalysisTimelineControl timeline = _formDiskAnalysisClient.SelectedTracks[0];
            List<Camera> cameras = GetCamerasForSelectedTracks();
            Builder.CoordinatorExportVideo.DoExportVideo(_formDiskAnalysisClient.Device, cameras, timeline.SelectionStartTime, timeline.SelectionEndTime, true);
        }
        private List<Camera> GetCamerasForSelectedTracks()
        {
            List<Camera> cameras = new List<Camera>();
            foreach (DiskAnalysisTimelineControl trackbar in _formDiskAnalysisClient.SelectedTracks)
            {
                Camera camera = _formDiskAnalysisClient.GetCamera(trackbar);
                cameras.Add(camera);
            }
            return cameras;
        }        
    }
}
