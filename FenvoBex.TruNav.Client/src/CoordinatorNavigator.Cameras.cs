/*
 * Handles what the user does to cameras, devices and folders in the navigator tree, and keeps the
 * tree, the viewer, the data store and the hardware layer in step through the shared Builder
 * objects. Camera actions such as event monitor assignment, export, configuration, deletion,
 * opening live video and PTZ sequence menus each go through this chain of calls. Devices are
 * loaded into the tree with permission filtering. The digital output form is refreshed from the
 * hardware on a BackgroundWorker. The `_navigator`, `_formDigitalOutput` and `UseWaitCursor` are
 * state shared by all handlers, and `UseWaitCursor` is often set in one method and cleared in
 * another.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	public partial class CoordinatorNavigator
	{
		/// <summary>
		/// When a recorder node is selected, the digital output form is retargeted to that
		/// recorder. Any other selection closes the form.
		/// </summary>
		private void Navigator_NodeSelected(TreeNode node)
		{  
			if (_navigator.IsRecorderNode(node))
			{
				Device device = node.Tag as Device;
				// Selecting a recorder never opens the form by itself. It only refreshes a form
				// that is already visible so it shows the newly selected device.
				if (!_formDigitalOutput.Visible) return;
				ShowDigitalOutputForm(device);
			}
			else HideDigitalOutputForm();		
		}
  
		#region Camera Tree Node Events
		//-----------------------------------------------
		// Camera Node Events
		//-----------------------------------------------

		#region Camera is added to an event monitor
		public void Navigator_CameraAssignedToEventMonitor(TreeNode node, Camera camera)
		{
			// Toggles whether the camera is on the event monitor. Cameras without a CameraInfo tag
			// and virtual streams are ignored.
			var cameraInfo = camera.Tag as CameraInfo;
			if (cameraInfo == null) return;
			if (camera.IsVirtualStream)
                return;

			// The maximum is checked only when adding a camera (IsHotTile currently false).
			// Removing a camera is always allowed.
			if(cameraInfo.IsHotTile == false )
			{
				if(Builder.CoordinatorViewer.ExceededMaximumCamerasAssignedToEventMonitor)
				{
					MessageBox.Show(CoordinatorText.GetText(TextId.TILES_ASSIGNED_MAX_REACHED), CoordinatorText.GetText(TextId.TILES_ASSIGNED));
					return;
				}
			}
			// The flag is flipped first and the viewer's counter then follows the new state, so
			// each call moves the count by exactly one.
			cameraInfo.IsHotTile = !cameraInfo.IsHotTile;
			if (cameraInfo.IsHotTile)
			{
				Builder.CoordinatorViewer.EventMonitorCameraAdd();
			}
			else
			{
				Builder.CoordinatorViewer.EventMonitorCameraRemove();
			}

			// The event monitor is created the first time a camera is assigned. It is not removed
			// here when the count falls back to zero.
			if (!Builder.CoordinatorViewer.HasEventMontior &&
				Builder.CoordinatorViewer.CamerasAssignedToEventMonitor > 0)
			{
				Builder.CoordinatorViewer.AddEventMonitor();	
			}

			// Update Navigator CameraInfo
			Builder.CoordinatorNavigator.CameraUpdate(camera);

			// Update Datastore CameraInfo
			Builder.CoordinatorDataStore.CameraUpdate(camera);
		}
		#endregion 
  
		#region Export Video
		/// <summary>
		/// Starts a single-camera export with a preset time window, passing a one-element camera
		/// list to the shared export routine.
		/// </summary>
		public void Navigator_CameraExportVideo(TreeNode node, Camera camera)
		{
			Builder.CoordinatorExportVideo.IsCameraExport = true;

			var list = new List<Camera> {camera};

			// The window runs from one hour ago to ten minutes ago. For example, at 14:00 it
			// covers 13:00 to 13:50, which is 50 minutes.
			DateTime start = DateTime.Now.AddHours(-1);
			DateTime end = DateTime.Now.AddMinutes(-10);
			Builder.CoordinatorExportVideo.DoExportVideo(camera.Device, list, start, end, true);
		}
		#endregion
		
		#region Camera Properties
		public void Navigator_CameraProperties(TreeNode node, Camera camera)
		{
			// Shown modally with the main form as owner, so this handler returns only after the
			// dialog closes.
			FormCameraProperties form = new FormCameraProperties();
			form.Camera = camera;
			form.ShowDialog(Builder.FormMain);
		}
		#endregion

		#region Camera Remove
		public void Navigator_CameraRemove(TreeNode node, Camera camera)
		{
			string msg = CoordinatorText.GetText(TextId.CAMERA_REMOVE_CONFIRM_MESSAGE);
			string title = CoordinatorText.GetText(TextId.DELETE_CAMERA);
			// Any answer other than Yes leaves the camera untouched.
			if (MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			try
			{
				// The CameraNotAllowedToBeDeletedException message is shown without logging, while
				// any other exception is also logged. Both paths turn the wait cursor off first.
				CameraDeleteSilently(camera);
			}
			catch (CameraNotAllowedToBeDeletedException ex)
			{
				UseWaitCursor = false;
				string text = CoordinatorText.GetText(TextId.CAMERA_CONFIGURE);
				MessageBox.Show(ex.Message, text);
			}
			catch (Exception ex)
			{
				UseWaitCursor = false;
				CoordinatorLogging.LogError(ex);
				string text = CoordinatorText.GetText(TextId.CAMERA_CONFIGURE);
				MessageBox.Show(ex.Message, text);
			}
		}

		/// <summary>
		/// Removes the camera from each subsystem without prompting. Video tasks are cancelled and
		/// the viewer is closed first, then map and logical view references, HAL, data store,
		/// collector and bookmarks are cleared, and the tree node goes last. If a step throws, the
		/// later steps do not run and the exception goes to the caller.
		/// </summary>
		private void CameraDeleteSilently(Camera camera)
		{
			Builder.CoordinatorTasks.VideoTasksCancel(camera);
			Builder.CoordinatorViewer.CameraClose(camera);
			Builder.CoordinatorNavigator.MapDeleteCamera(camera);
			Builder.CoordinatorNavigator.LogicalViewDeleteCamera(camera);
			UpdateEventMonitorCountOnCameraDelete(camera);
			Builder.CoordinatorHal.CameraIpDelete(camera);
			Builder.CoordinatorDataStore.CameraDelete(camera);
			Builder.CoordinatorCollector.RemoveItems(camera);
			Builder.CoordinatorBookmarks.BookmarksDelete(camera);
			_navigator.CameraDelete(camera);     
		}
		#endregion

		#region Camera Configure
		/// <summary>
		/// Requests the configuration and leaves the wait cursor on after a successful request.
		/// CameraConfigurationRetrieved is where it is turned off and the configuration UI is
		/// shown. On failure the cursor is cleared here, and the error is logged and shown.
		/// </summary>
		public void Navigator_CameraConfigure(TreeNode node, Camera camera)
		{
			try
			{
				// Repaints the main form before the status message and the hardware call, so the
				// UI is current while it waits.
				Builder.FormMain.Update();
				UseWaitCursor = true;
				Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.CAMERA_RETRIEVING_CONFIGURATION));
				Builder.CoordinatorHal.ConfigurationCameraRetrieve(camera);
			}
			catch(Exception ex)
			{
				UseWaitCursor = false;
				CoordinatorLogging.LogError("Couldn't retrieve camera configuration",ex);
				Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.CAMERA_CONFIGURE_ERROR));
				MessageBox.Show(ex.Message);
			}
		}

		public void CameraConfigurationRetrieved(Camera camera)
		{
			// The status and cursor are reset before the UI is requested, so they are cleared even
			// when no form is returned or showing it fails.
			Builder.FormMain.ShowStatusMessage("");
			UseWaitCursor = false;
			try
			{
				var form = Builder.CoordinatorHal.ConfigurationCameraGetUi(camera);
				if (form == null)
					return;
				
				form.ShowDialog(Builder.FormMain);
			}
			catch(Exception ex)
			{
				CoordinatorLogging.LogError("Error showing camera configuration", ex);
				MessageBox.Show(ex.Message, "Error showing camera configuration");
			}
		}

		/// <summary>
		/// While a configuration is being applied, the camera's video is closed if its device is
		/// not connected.
		/// </summary>
		public void CameraConfigurationChanging(Camera camera)
		{
			Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.CAMERA_CONFIGURING));
			if(!camera.Device.IsConnected)
				Builder.CoordinatorViewer.CameraClose(camera);
		}

		/// <summary>
		/// Runs after a configuration change. The camera is saved, its video is closed if the
		/// camera is no longer visible, the tree, viewer, control and PTZ panels are refreshed, and
		/// an audit entry is written last.
		/// </summary>
		public void CameraConfigurationChanged(Camera camera)
		{
			Builder.FormMain.ShowStatusMessage("");
			Builder.CoordinatorDataStore.CameraUpdate(camera);
			if (!camera.IsVisible)
				Builder.CoordinatorViewer.CameraClose(camera);
			_navigator.CameraUpdate(camera);
			Builder.CoordinatorViewer.CameraUpdate(camera);
			Builder.CoordinatorController.UpdateControls();
			Builder.CoordinatorPtz.UpdateControls();

			// Audit Entry
			string param = CoordinatorText.GetText(TextId.CAMERA_CONFIGURED);
			Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Configuration, camera.Title, param);
		}
		#endregion

		#region Camera Double Clicked
		/// <summary>
		/// Moves the viewer to the next available tab first, so the live video opens in that tab's
		/// active viewer.
		/// </summary>
		public void Navigator_CameraDoubleClicked(TreeNode node, Camera camera)
		{
			Builder.CoordinatorViewer.SwitchToNextAvailableTab();
			OpenVideo(camera);
		}
		#endregion 

		/// <summary>
		/// Opens live video in the active viewer. Nothing happens if the device is disconnected. It
		/// also does nothing if the camera already has a video and its device lacks multi-stream
		/// support: a camera with one open video on such a device returns here.
		/// </summary>
		private void OpenVideo(Camera camera)
		{
			if (camera.Device.IsConnected == false) return;
			if (camera.Videos.Count > 0 && !Builder.CoordinatorViewer.IsMultiStreamSupport(camera.Device))
				return;

			try
			{
				// update cursor
				Cursor.Current = Cursors.WaitCursor;
				// Lets the wait cursor paint before the open request runs on the UI thread.
				Application.DoEvents();

				// send the request
                Builder.CoordinatorViewer.CameraOpenLive(Builder.CoordinatorViewer.TabbedViewer.ActiveViewer, camera, true);

				// update the UI
				_navigator.CameraUpdate(camera);
			}
			catch(Exception ex)
			{
				// On failure the tree node is still refreshed so its state matches the viewer, and
				// the error text is placed into the localized message.
				Cursor.Current = Cursors.Default;
				_navigator.CameraUpdate(camera);
				Builder.FormMain.ShowStatusMessageError(string.Format(CoordinatorText.GetText(TextId.CAMERA_OPEN_ERROR), ex.Message));
			}
		}

		#region Camera Edited
		public string Navigator_CameraTitleEdited(TreeNode node, Camera camera, string newName)
		{
			// The new name goes through NodeTextEdited with a limit of 50, and the result is what
			// gets stored and sent to the data store and viewer. The method returns newName as
			// passed in.
			camera.Title = NodeTextEdited(node, camera.Title, newName, 50);
			Builder.CoordinatorDataStore.CameraUpdate(camera);
			Builder.CoordinatorViewer.CameraUpdate(camera);
			return newName;
		}
		#endregion

		#region Camera PTZ
		/// <summary>
		/// Builds menu items for the camera's PTZ sequences. It returns null when PTZ is disabled
		/// or the store gives no list, and an empty list when no sequence qualifies.
		/// </summary>
		public List<ToolStripMenuItem> Navigator_CameraPtzSequencesGet(Camera camera)
		{
			if (!camera.PtzEnabled)
				return null;
			var tsml = new List<ToolStripMenuItem>();
			List<PtzSequence> sequences = Builder.CoordinatorDataStore.PtzSequencesGet(camera);

			if (sequences == null)
				return null;

			foreach (PtzSequence sequence in sequences)
			{
				// Skips sequences that belong to another camera and sequences with no items.
				if (sequence.CameraId != camera.Id || sequence.SequenceItems.Count == 0)
					continue;

				var tsmi = new ToolStripMenuItem(sequence.Name);
				// The Tag carries the camera so the single shared click handler knows which camera
				// the item is for. The check mark mirrors the sequence's Enabled flag.
				tsmi.Tag = camera;
				tsmi.Checked = sequence.Enabled;
				tsmi.Click += Builder.CoordinatorPtz.Navigator_CameraPtzSequenceClick;
				tsml.Add(tsmi);
			}

			return tsml;
		}

		public void Navigator_CameraPtzSequencesManage(TreeNode node, Camera camera)
		{
			Builder.CoordinatorPtz.ShowPtzSequencesForm(camera);
		}
		#endregion

		#endregion

		#region VideoPlayer Selction Changed Events
        /// <summary>
        /// Finds the camera list nodes associated with the video.
        /// </summary>
        /// <param name="video">Video from the player</param>
        protected List<TreeNode> FindCameraTreeNode(Video video)
        {
			// from either the real tree view or a logical view
			Camera camera = video.Camera;
			// The camera's parent id is used to find the recorder node if no logical view holds
			// the camera.
			int recorderId = camera.Parent.Id;
			List<TreeNode> cameraNodes = new List<TreeNode>();

			// Logical view nodes take priority. If the camera appears in any logical view, only
			// those nodes are returned and the device tree is not searched.
			if (_navigator.HasLogicalViews)
			{
				cameraNodes = _navigator.TileToLogicalViewCameraFind(camera);
				if (cameraNodes.Count > 0)
				{
					return cameraNodes;
				}
			}

			// Fallback path: finds the recorder node, then the camera under it. The list comes
			// back empty when either lookup fails.
			TreeNode recorderNode = _navigator.DeviceNodeFind(recorderId);
			TreeNode cameraNode = _navigator.CameraNodeFind(recorderNode, camera);
			if (cameraNode != null)
			{
				cameraNodes.Add(cameraNode);
			}

			return cameraNodes;
        }

        public void CoordinatorViewer_VideoPlayerSelectionChanged()
        {
        	// Stops the loop between the viewer and the tree. When the tree itself started the
        	// selection, it is not pushed back.
        	if(_navigator.SelectionFromTreeViewNodes == true) return;
            List<VideoPlayer> vpSelected = Builder.CoordinatorViewer.VideoPlayersSelected;

            List<TreeNode> nodes = new List<TreeNode>();	
			foreach(VideoPlayer player in vpSelected)
			{
				// Players whose camera has no node in the tree add nothing to the selection.
				var foundNodes = FindCameraTreeNode(player.Video);
				if (foundNodes.Count == 0) continue;
				nodes.AddRange(foundNodes);

			}

            // SelectionFromViewer is raised only around the assignment, so the tree can tell this
            // selection came from the viewer and not from the user.
            _navigator.SelectionFromViewer = true;
			_navigator.SelectedNodes = nodes;
			_navigator.SelectionFromViewer = false;
        }
        #endregion

        #region Camera changed
        public void CoordinatorViewer_CameraUpdate(VideoPlayer player)
        {
            // The tree node is refreshed from the player's camera before the player is disposed.
            _navigator.CameraUpdate(player.Video.Camera);
            player.Dispose();
        }
        #endregion

		#region Alarm IO

		/// <summary>
		/// Both overloads open the digital output form for the device, one from a tree node context
		/// and one from the device alone.
		/// </summary>
		public void NavigatorCaption_ShowTriggerOutputs(TreeNode node, Device device)
		{
			ShowDigitalOutputForm(device);
		}

		public void NavigatorCaption_ShowTriggerOutputs(Device device)
		{
			ShowDigitalOutputForm(device);
		}

		/// <summary>
		/// Authorized by either the system-wide permission (directory id 0) or the permission for
		/// this recorder. A null device is never authorized.
		/// </summary>
		public bool UserHasTriggerOutputsPermission(Device device)
		{
			if (device == null) return false;
			bool hasSystemPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganSystemController, 0, PermissionCodeEnum.permManageDigitalIO);
			bool hasRecorderPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganRecorder, device.Id, PermissionCodeEnum.permManageDigitalIO);
			return hasSystemPermission || hasRecorderPermission;
		}

		/// <summary>
		/// Same rule as the device overload, but the second check is made against the camera's own
		/// id.
		/// </summary>
		public bool UserHasTriggerOutputsPermission(Camera camera)
		{
			if (camera == null) return false;
			bool hasSystemPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganSystemController, 0, PermissionCodeEnum.permManageDigitalIO);
			bool hasCameraPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganCamera, camera.Id, PermissionCodeEnum.permManageDigitalIO);
			return hasSystemPermission || hasCameraPermission;
		}

		/// <summary>
		/// Needs a selected node with a Tag. A disconnected device hides the form at once.
		/// Otherwise the device's alarm IO is refreshed on a new BackgroundWorker and the form is
		/// updated in the completion handler.
		/// </summary>
		public void ShowDigitalOutputForm(Device device)
		{
			if (_navigator.SelectedNode == null) return;
			if (_navigator.SelectedNode.Tag == null) return;
			if (!device.IsConnected)
			{
				_formDigitalOutput.Hide();
				return;
			}
			var worker = new BackgroundWorker { WorkerSupportsCancellation = false }; 
			worker.DoWork += Worker_DoWork;
			worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
			worker.RunWorkerAsync(device);
		}

		/// <summary>
		/// Runs off the UI thread and passes the device through as the result for the completion
		/// handler.
		/// </summary>
		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			var device = e.Argument as Device;
			Builder.CoordinatorHal.UpdateDigitalAlarmIO(device);
			e.Result = device;
		}

		/// <summary>
		/// On error only a status message is shown and the form is left as it was. A device with
		/// zero digital outputs hides the form and reports that none are available.
		/// </summary>
		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if(e.Error != null)
			{
				Builder.FormMain.ShowStatusMessageError(e.Error.Message);
				return;
			}
			var device = e.Result as FenvoBex.Hal.Device;
			_formDigitalOutput.Device = device;
			if(_formDigitalOutput.Device.DigitalOutputs.Count>0)
			{
				_formDigitalOutput.Show();
			}
			else
			{
				_formDigitalOutput.Hide();
				string text = CoordinatorText.GetText(TextId.DIGITAL_OUTPUTS_NOT_AVAILABLE);
				Builder.FormMain.ShowStatusMessage(text);
			}
		}

		/// <summary>
		/// Closes the form only if it is visible and currently showing the device with this id.
		/// </summary>
		public void HideDigitalOutputForm(Device device)
		{
			if (!_formDigitalOutput.Visible) return;
			if (device.Id != _formDigitalOutput.Device.Id) return;
			_formDigitalOutput.Close();
		}

		public void HideDigitalOutputForm()
		{
			if (!_formDigitalOutput.Visible) return;
			_formDigitalOutput.Close();
		}

		/// <summary>
		/// Triggers the output through the HAL, then writes an audit entry. If the trigger throws,
		/// no audit is written and the error goes to the status bar.
		/// </summary>
		public void FormDigitalOutput_DigitalOutputTriggered(Device device, DigitalOutput digitalOutput)
		{
			try
			{
				string generic = CoordinatorText.GetText(TextId.GENERIC);
				string on = CoordinatorText.GetText(TextId.ON);
				string off = CoordinatorText.GetText(TextId.OFF);
				string triggered = CoordinatorText.GetText(TextId.TRIGGERED);
				string auditType = CoordinatorText.GetText(TextId.DIGITAL_OUTPUT);

                Builder.CoordinatorHal.TriggerDigitalOutput(device, digitalOutput);

				// An output without a title is audited under the generic label. On or off is read
				// from IsTriggered after the trigger call.
				var digitalOutputTitle = string.IsNullOrEmpty(digitalOutput.Title) ? generic : digitalOutput.Title;
				var lblTriggeredOnOff = digitalOutput.IsTriggered ? on : off;
				// The MSAccess100 database type writes through the offline audit method, and all
				// other types use the normal one. The formatted text is the same in both cases.
				if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.MSAccess100)
				{
					// Audit Entry
					Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.AlarmOut, device.Title,
						String.Format("{0} ({1}) {2}. {3}: {4}", auditType, digitalOutputTitle, lblTriggeredOnOff, triggered, digitalOutput.AlarmType));
				}
				else
				{
					// Audit Entry
					Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AlarmOut, device.Title,
						String.Format("{0} ({1}) {2}. {3}: {4}", auditType, digitalOutputTitle, lblTriggeredOnOff, triggered, digitalOutput.AlarmType));
                }
			}
			catch (Exception ex)
			{
				Builder.FormMain.ShowStatusMessageError(ex.Message);
			}
		}

		/// <summary>
		/// Checks only the recorder-level trigger permission, with no system-wide fallback.
		/// </summary>
		private bool UserHasTriggerAlarmPermission(Device device)
		{
			return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganRecorder, device.Id, PermissionCodeEnum.permTriggerAlarms);
		}

		#endregion

		#region Add Node Events
        //----------------------------------------
        // Node Caption Events
        //----------------------------------------

        #region Add Folder
		public void NavigatorCaption_AddFolder()
		{
			// With nothing selected, the folder is added under the devices root.
			if(_navigator.SelectedNode == null)
			{
				Navigator_DevicesAddFolder(treeNodeDevices);
			}
			else if(_navigator.IsDevicesNode(_navigator.SelectedNode) || _navigator.IsDeviceFolderNode(_navigator.SelectedNode))
			{
				Navigator_DevicesAddFolder(_navigator.SelectedNode);
			}
			else if(_navigator.IsMapsNode(_navigator.SelectedNode) || _navigator.IsMapFolderNode(_navigator.SelectedNode))
			{
				Navigator_MapsAddFolder(_navigator.SelectedNode);
			}
			else if(_navigator.IsAccessControlPanelsNode(_navigator.SelectedNode) || _navigator.IsAccessControlPanelFolderNode(_navigator.SelectedNode))
			{
				Navigator_AccessControllersAddFolder(_navigator.SelectedNode);
			}
			else if(_navigator.IsWebSitesNode(_navigator.SelectedNode) || _navigator.IsWebsiteFolderNode(_navigator.SelectedNode))
			{
				Navigator_WebsiteFolderAddFolder(_navigator.SelectedNode);
			}
			else if (_navigator.IsLogicalViewsNode(_navigator.SelectedNode) || _navigator.IsLogicalViewFolderNode(_navigator.SelectedNode))
			{
				Navigator_LogicalViewsAddFolder(_navigator.SelectedNode);
			}
			else
			{
				// If the view is on an object, dispatch the request to the top level node.
				TreeNode topLevelNode = GetParentNode(_navigator.SelectedNode);
				// For an object node, GetParentNode maps it to its top-level section. Anything it
				// does not recognise falls back to devices.
				if (topLevelNode == treeNodeAccessControlPanels)
					Navigator_AccessControllersAddFolder(topLevelNode);
				else if (topLevelNode == treeNodeWebsites)
					Navigator_WebsiteFolderAddFolder(topLevelNode);
				else if (topLevelNode == treeNodeMaps)
					Navigator_MapsAddFolder(topLevelNode);
				else if (topLevelNode == treeNodeLogicalViews)
					Navigator_LogicalViewsAddFolder(topLevelNode);
				else Navigator_DevicesAddFolder(topLevelNode);
			}
		}

		/// <summary>
		/// Picks the top-level section from the type of the node's Tag. Access control panels and
		/// doors, websites, maps, and logical views (or nodes whose parent is a logical view) each
		/// map to their own section. All other nodes map to devices.
		/// </summary>
		private TreeNode GetParentNode(TreeNode node)
		{
			if (node.Tag is AccessControlPanel || node.Tag is AccessControlDoor)
			{
				return treeNodeAccessControlPanels;
			}
			else if (node.Tag is Website)
			{
				return treeNodeWebsites;
			}
			else if (node.Tag is Map)
			{
				return treeNodeMaps;
			}
			else if (node.Tag is LogicalView || node.Parent.Tag is LogicalView)
			{
				return treeNodeLogicalViews;
			}

			return treeNodeDevices;
		}
		#endregion

		#region Add Device Manually
		public void NavigatorCaption_AddDeviceManually()
		{
			// null is add device, if it were existing, a reference to the existing device
			// object would be passed.
			DeviceConnectAddNew(null);
        }
		#endregion

		#region Add Device From List
		public void NavigatorCaption_AddDeviceFromList()
		{
			// null is add device, if it were existing, a reference to the existing device
			// object would be passed.
			DeviceFolder deviceFolder = null;
			// A null folder is passed on as is.
			Navigator_DevicesAddDeviceFromList(deviceFolder);
        }
 		#endregion

		#region Search
		public void NavigatorCaption_Search(string text, bool doStartSearchFromFromRootNode)
		{
			// Empty search text is ignored. A match becomes the only selected node and all of its
			// ancestors are expanded.
			if(String.IsNullOrEmpty(text))return;
			TreeNode node = _navigator.Find(text, doStartSearchFromFromRootNode);
			if(node == null)
			{
				string msg = CoordinatorText.GetText(TextId.NAVIGATOR_NODE_NOT_FOUND);
				string title = CoordinatorText.GetText(TextId.NAVIGATOR_NAVIGATOR_SEARCH);
				MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			var list = new List<TreeNode> {node};
			_navigator.SelectedNodes = list;
			ExpandParentOnSearch(node);
		}

		/// <summary>
		/// Walks up to the root, expanding each parent so the found node is visible.
		/// </summary>
		private void ExpandParentOnSearch(TreeNode node)
		{
			if(node.Parent == null)
				return;
			node.Parent.Expand();
			ExpandParentOnSearch(node.Parent);
		}
		#endregion
		#endregion

		#region Load Devices
		private void DevicesAdd(TreeNode parentNode)
		{
			// Suspends tree repainting while many nodes are added.
			_navigator.TreeView.BeginUpdate();
			DevicesAddDo(parentNode);
			_navigator.TreeView.EndUpdate();
        }

		private void DevicesAddDo(TreeNode parentNode)
		{
			DeviceFolder deviceFolder = null;
			// parent node may or may not have a folder 
			if(parentNode != null && parentNode != _navigator.TreeNodeDevices)
			{
				deviceFolder = _navigator.DeviceFolderGet(parentNode);
            }

			// recurse the data store for the devices
			IList<Device> deviceList =
				Builder.CoordinatorDataStore.DeviceGetChildren(deviceFolder);
			foreach (Device device in deviceList)
			{
				DeviceAddWithChildren(device, parentNode);
			}
		}

		/// <summary>
		/// Adds the device node first. Encoders and panoramic cameras are added beneath it only
		/// when the device is connected and the DeviceInfo in its Tag is verified.
		/// </summary>
		private void DeviceAddWithChildren(Device device, TreeNode parentNode)
		{
			TreeNode deviceNode = DeviceAdd(device, parentNode);

			// don't bother to attampt to get the configuration if device is not connected.
           if (device.IsConnected == false)
           {
	           return;
           }

			// don't add cameras if device was not verified
			if (((DeviceInfo)device.Tag).IsVerified == false)
			{
				return;
			}

			// add the child encoders
			foreach(Encoder encoder in device.Encoders)
			{
				DeviceAdd(encoder, deviceNode);
			}

			// add the child panoramic cameras
			foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
			{
				DeviceAdd(panoramicCamera, deviceNode);
			}
        }

		/// <summary>
		/// Devices the user cannot access are left out and yield null.
		/// </summary>
		private TreeNode DeviceAdd(Device deviceOrEncoderOrPanoramicCamera, TreeNode parentNode)
		{
			if (IsDeviceAccessibleToUser(deviceOrEncoderOrPanoramicCamera) == false)
				return null;

			return DeviceAddDo(deviceOrEncoderOrPanoramicCamera, parentNode);
        }

		private TreeNode DeviceAddDo(Device deviceOrEncoderOrPanoramicCamera, TreeNode parentNode)
		{
            // Capabilities are set from the HAL by device type before the permission checks and
            // camera loading.
            deviceOrEncoderOrPanoramicCamera.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(deviceOrEncoderOrPanoramicCamera.Type);

			bool hasAnyCameraAccessible = IsAnyCameraAccessibleToUser(deviceOrEncoderOrPanoramicCamera);
            bool hasSystemUpdatePermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganRecorder, deviceOrEncoderOrPanoramicCamera.Id, PermissionCodeEnum.permRecorderConfigSystemUpdates);
            bool hasSetupPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.ganRecorder, deviceOrEncoderOrPanoramicCamera.Id, PermissionCodeEnum.permRecorderConfigSetup);
            // The node is added if the user has the system update or setup permission on the
            // recorder, or can see at least one camera.
            if (hasSystemUpdatePermission == false && hasSetupPermission == false && hasAnyCameraAccessible == false)
				return null;

			TreeNode deviceNode = _navigator.DeviceAdd(parentNode, deviceOrEncoderOrPanoramicCamera);

            // A user with only setup permission and no visible cameras gets the device node
            // without camera children, and the capability update below is skipped.
            if (hasAnyCameraAccessible == false)
                return deviceNode;

            if (deviceOrEncoderOrPanoramicCamera.IsConnected)
                CamerasLoad(deviceNode, deviceOrEncoderOrPanoramicCamera);

            Builder.CoordinatorHal.UpdateDeviceAndCamerasCapabilities(deviceOrEncoderOrPanoramicCamera);
            return deviceNode;
		}

		/// <summary>
		/// Rebuilds the device tree object, similar to an expand of a node.
		/// </summary>
		/// <param name="device">Actual recorder device object connected in the device tree via a recorder tree node.</param>
		public void RefreshDeviceTreeNode(Device device)
		{
			// Finds the device's node and clears its child nodes, then calls DeviceAddWithChildren
			// with that node's parent.
			TreeNode deviceNode = _navigator.DeviceNodeFind(device);
			if (deviceNode == null)
				return;

			// remove all the cameras, encoders, etc
			deviceNode.Nodes.Clear();
            
			DeviceAddWithChildren(device, deviceNode.Parent);

		}

		#endregion

		#region Add Cameras
		/// <summary>
		/// Shows the IP camera add form with duplicate validators attached. Its Load handler turns
		/// the wait cursor off once the form appears. Cancel returns without adding, and failures
		/// are logged with the device's title, address and port.
		/// </summary>
		public void Navigator_DeviceAddCamerasManually(TreeNode node, Device device)
		{
			try
			{
				Builder.FormMain.Update();
				UseWaitCursor = true;
				Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DISCOVERING_DEVICE_NETWORK_MODULE_NAME));

				// show the form and get the cameras from the form
				FormCameraIpAdd form = Builder.CoordinatorHal.CameraIpAddGetUiForm(device);
				form.Load += FormCameraIpAdd_Load;
				form.IsValidCameraIpAddress += CameraAlreadyAdded;
				form.IsValidPanoramicCameraIpAddress += PanoramicCameraAlreadyAdded;

				if (form.ShowDialog(Builder.FormMain) != DialogResult.OK)
					return;

				UseWaitCursor = true;

				CamerasAdd(device, form.Cameras);

				UseWaitCursor = false;
			}
			catch(Exception ex)
			{
				UseWaitCursor = false;
				CoordinatorLogging.LogError(String.Format(CoordinatorText.GetText(TextId.ADD_CAMERA_FAILED), device.Title, device.Address, device.Port), ex);
				MessageBox.Show(ex.Message, CoordinatorText.GetText(TextId.ADD_NEW_CAMERA));
			}
		}

        public void Navigator_DeviceManageIpCameras(TreeNode node, Device device)
        {
            // Only devices whose capabilities allow configuration by web page only are handled.
            // All others return silently.
            if (!device.Capabilities.ConfigurationByWebPageOnly)
            {
                return;
            }

			// check to see if in limited range, simply return and do nothing
			if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
			{
				MessageBox.Show(CoordinatorText.GetText(TextId.MEMORY_LIMIT_ERROR));
				return;
			}

			var form = Builder.CoordinatorHal.CameraIpAddGetWebUiForm(device);
            if (form == null)
                return;
            
            form.Text = CoordinatorText.GetText(TextId.CAMERA_MANAGEMENT);
            form.Owner = Builder.FormMain;
            form.ShowDialog(Builder.FormMain);
            // The form is disposed explicitly after the modal dialog closes.
            form.Dispose();
        }

		private void FormCameraIpAdd_Load(object sender, EventArgs e)
		{
			UseWaitCursor = false;
			Builder.FormMain.ShowStatusMessageError(string.Empty);
		}

		/// <summary>
		/// Write-only switch for the application-wide wait cursor. Writing Cursor.Position back to
		/// itself makes the cursor shape update, and DoEvents lets that paint before any blocking
		/// work that follows.
		/// </summary>
		private bool UseWaitCursor
		{
			set
			{
				Application.UseWaitCursor = value;
				Cursor.Position = Cursor.Position;
				Application.DoEvents();
			}
		}

        /// <summary>
        /// Status text is chosen by count. For example, three cameras with one conflict gives a
        /// count of 2 and the multiple-cameras message. The success message appears only when at
        /// least one camera was added.
        /// </summary>
        private void CamerasAdd(Device device, List<Camera> cameras)
        {
            if (cameras.Count == 0)
                return;

            string msg;
            if (cameras.Count == 1)
            {
                msg = CoordinatorText.GetText(TextId.ADDING_SINGLE_CAMERA);
            }
            else
            {
                msg = CoordinatorText.GetText(TextId.ADDING_MULTIPLE_CAMERAS);
            }

			Builder.FormMain.ShowStatusMessage(msg);
			int count = CamerasAddDo(device, cameras);

			if (count == 1)
            {
				msg = CoordinatorText.GetText(TextId.CAMERA_ADD_SINGLE);
            }
			else
			{
				msg = CoordinatorText.GetText(TextId.CAMERA_ADD_MULTIPLE);
			}
			if (count >= 1)
			{
				Builder.FormMain.ShowStatusMessage(msg);
			}
        }

		/// <summary>
		/// Each camera is checked with CameraAlreadyAdded. Any that report a conflict are skipped
		/// and their messages are joined into one error.
		/// </summary>
		private int CamerasAddDo(Device device, List<Camera> cameras)
		{
			if(cameras.Count == 0)
			{
				return 0;
			}

			string message = string.Empty;
			var addedCameras = new List<Camera>();
			foreach(Camera camera in cameras)
			{
				string cameraMessage = CameraAlreadyAdded(camera);
				message += cameraMessage;
				// Message accumulates across the loop, but only a camera that reports a conflict
				// itself is skipped.
				if (!string.IsNullOrEmpty(cameraMessage)) continue;
				addedCameras.Add(camera);
				// Only cameras that pass the check are tied to the device.
				camera.Device = device;
			}

			if(addedCameras.Count > 0)
			{
				// All remaining cameras are sent to the HAL in a single call. Permissions are then
				// reapplied and the device node is refreshed, but only when at least one camera
				// was added.
				Builder.CoordinatorHal.CameraIpAdd(device, addedCameras);
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
				_navigator.DeviceUpdate(device);
			}

			if (message.Length > 0)
				Builder.FormMain.ShowStatusMessageError(message);

			// The count of cameras actually added, which CamerasAdd uses to pick its status
			// message.
			return addedCameras.Count;
		}
		#endregion
	}
}
