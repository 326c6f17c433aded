/*
 * Manages the viewer tabs and the tiles inside them. New viewers are built by CreateNewViewer,
 * which routes every viewer event to handlers in this class. Those handlers open, close and select
 * cameras, maps and websites, and they save, rename and delete custom views held in
 * Builder.CoordinatorDataStore. Stream choice combines three inputs: the user's permissions, a
 * count of live main streams and memory thresholds read from Builder.StatusBar. The tab titles,
 * the custom-view list of each viewer and the selection state of the players are shared across all
 * viewers in TabbedViewer, so a change in one handler is pushed to every tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
namespace FenvoBex.TruNav.Client
{
	public partial class CoordinatorViewer
	{
		/// <summary>
		/// Subscribes every viewer event to its handler before the viewer is shown. The layout
		/// drop-down borrows the layout selector's image list so that custom-view entries show the
		/// same icons. Event monitors are forced to a single-tile layout.
		/// </summary>
		private Viewer CreateNewViewer(bool isEventMonitor)
		{
			Viewer viewer = new Viewer();
			viewer.Load += Viewer_Load;
			viewer.FullScreenClicked += Viewer_FullScreenClicked;
			viewer.CloseAll += Viewer_CloseAll;
			viewer.SelectAllPlayers += Viewer_SelectAllPlayers;

			viewer.ZoomToFit += Viewer_ZoomToFit;
			viewer.MapClose += Viewer_MapClose;
			viewer.MapUpdateAlarmOutputsStatus += Viewer_MapUpdateAlarmOutputsStatus;
			viewer.CaptureSnapshot += Viewer_CaptureSnapshot;
			viewer.VideoPlayerClose += Viewer_VideoPlayerClose;
			viewer.ShowMotionRules += Viewer_ShowMotionRules;
			viewer.ShowVcaRules += Viewer_ShowVcaRules;
			viewer.ShowThermalOsd += Viewer_ShowThermalOsd;
			viewer.StartLocalRecording += Viewer_StartLocalRecording;
			viewer.SwitchStream += Viewer_SwitchStream;
			viewer.InstantReplay += Viewer_InstantReplay;
			viewer.AddToEventMonitor += Viewer_AddToEventMonitor;
			viewer.SearchCamera += Viewer_SearchCamera;
			viewer.OpenVideoViewPtz += Viewer_OpenVideoViewPtz;
			viewer.OpenVideoViewPanoramic180 += Viewer_OpenVideoViewPanoramic180;
			viewer.OpenVideoViewPanoramic360 += Viewer_OpenVideoViewPanoramic360;
			viewer.TriggerAlarmOutput += Viewer_TriggerAlarmOutput;
			viewer.PosTextChange += Viewer_PosTextChange;
			viewer.ObjectCountingReset += Viewer_ObjectCountingReset;
			viewer.ObjectCountingOverylayChange += Viewer_ObjectCountingOverylayChange;
			viewer.ObjectCountingStatistics += Viewer_ObjectCountingStatistics;
			viewer.DeviceDropped += Viewer_DeviceDropped;
			viewer.CameraDropped += Viewer_CameraDropped;
			viewer.VideoPlayerDropped += Viewer_VideoPlayerDropped;
			viewer.MapControlDropped += Viewer_MapControlDropped;
			viewer.WebsiteControlDropped += Viewer_WebsiteControlDropped;
			viewer.MapDropped += Viewer_MapDropped;
			viewer.WebsiteDropped += Viewer_WebsiteDropped;
			viewer.LogicalViewDropped += Viewer_LogicalViewDropped;
			viewer.CustomViewClicked += Viewer_CustomViewClicked;
			viewer.CustomViewDelete += Viewer_CustomViewDelete;
			viewer.CustomViewRename += Viewer_CustomViewRename;
			viewer.CustomViewSave += Viewer_CustomViewSave;
			viewer.CustomViewMakePublic += Viewer_CustomViewMakePublic;
			viewer.AccessControlDoorDropped += Viewer_AccessControlDoorDropped;
			viewer.CameraSequencePause += Viewer_CameraSequencePause;
			viewer.CameraSequenceResume += Viewer_CameraSequenceResume;
			viewer.FormLayoutDropDown.listViewCustomViews.SmallImageList = viewer.layoutSelector.imageList;
			viewer.IsEventMonitor = isEventMonitor;
			if (isEventMonitor)
			{
				viewer.LayoutMode = LayoutMode.One;
			}
			return viewer;
		}

		/// <summary>
		/// Places each camera of a logical view into the next free tile of the viewer that received
		/// the drop; the dropped-on tile is used only to find that viewer.
		/// </summary>
		private void Viewer_LogicalViewDropped(Tile tile, LogicalView view)
		{
			// The layout is enlarged to fit the cameras only when the current layout is too small
			// and the user has not locked it. A locked layout keeps its size and may fill up
			// below.
			if (!CanLayoutAccommodateNewCameras(tile.Viewer, view.CameraList) && !tile.Viewer.IsLayoutLocked)
			{
				LayoutMode layoutModeForCameras = GetLayoutModeForCameras(tile.Viewer, view.CameraList);
				tile.Viewer.LayoutMode = layoutModeForCameras;
			}
			foreach (Camera camera in view.CameraList)
			{
				tile = tile.Viewer.TileGetNextEmpty();
				// When the viewer runs out of tiles partway through the list, the wait cursor and
				// status text are cleared and the user is told. Cameras already opened stay open
				// and the rest are skipped.
				if (tile == null)
				{
					Application.UseWaitCursor = false;
					Builder.FormMain.ShowStatusMessage("");
					MessageBox.Show(CoordinatorText.GetText(TextId.TextViewerIsFull), CoordinatorText.GetText(TextId.TextViewerIsFullTitle));
					return;
				}
				else
				{
					CameraOpenLive(camera, tile, false);
				}
			}
		}

		private void Viewer_TriggerAlarmOutput(Tile tile, bool isChecked)
		{
			// Both the trigger-output request and the object-counting actions act on the camera or
			// video of the tile's player, so the tile must hold a video player.
			Builder.CoordinatorNavigator.NavigatorCaption_ShowTriggerOutputs(tile.VideoPlayer.Video.Camera.Device);
		}

		private void Viewer_ObjectCountingStatistics(Tile tile, bool isChecked)
		{
			// The HAL returns a general form, which is cast to the object-counting viewer and
			// shown modally over the main window.
			FormObjectCountingViewer formObjectCountingViewer = (FormObjectCountingViewer)Builder.CoordinatorHal.ObjectCountingStatisticsGetUiForm(tile.VideoPlayer.Video.Camera);
			formObjectCountingViewer.ShowDialog(Builder.FormMain);
		}

		private void Viewer_ObjectCountingReset(Tile tile, bool isChecked)
		{
			Builder.CoordinatorHal.ObjectCountingReset(tile.VideoPlayer.Video);
		}

		private void Viewer_ObjectCountingOverylayChange(Tile tile, bool isChecked)
		{
			Builder.CoordinatorHal.ObjectCountingOverylayChange(tile.VideoPlayer.Video);
		}

		private void Viewer_SelectAllPlayers(Viewer viewer)
		{
			SelectAllTiles(viewer);
		}

		/// <summary>
		/// A slide-show viewer's camera sequence is stopped before the viewer is removed, so the
		/// sequence does not keep driving a viewer that is gone.
		/// </summary>
		public void DeleteDetachedViewer(Viewer viewer)
		{
			if (viewer.IsSlideShowViewer)
			{
				Builder.CoordinatorViewer.StopCameraSequence(viewer);
			}
			_tabbedViewer.RemoveDetachedViewer(viewer);
		}

		/// <summary>
		/// Clears every tab, then adds one fresh viewer with a numbered default title.
		/// </summary>
		public void SetDefaultViewer()
		{
			TabbedViewer.ClearTabs();
			Viewer viewer = AddViewer();
			SetDefaultTabTitle(viewer);
		}

		/// <summary>
		/// Tries titles built from the localized tab text and the numbers 1 to the tab count, and
		/// uses the first one no tab already shows. Example: with three tabs titled "Viewer 1",
		/// "Viewer 3" and the new one, "Viewer 1" is taken and "Viewer 2" is chosen. If every
		/// candidate is taken, the title is left unchanged.
		/// </summary>
		public void SetDefaultTabTitle(Viewer viewer)
		{
			int index = 0;
			int count = TabbedViewer.Viewers.Count;
			while (true)
			{
				if (!(index < count))
				{
					break;
				}
				string title = CoordinatorText.GetText(TextId.TabViewer) + " " + (index + 1);
				if (!TabViewerDefaultTitleIsExists(title))
				{
					viewer.TabButton.Text = title;
					break;
				}
				index++;
			}
		}

		/// <summary>
		/// Compares titles with the current culture while ignoring case, so "viewer 2" and "Viewer
		/// 2" count as the same title.
		/// </summary>
		private bool TabViewerDefaultTitleIsExists(string title)
		{
			int index = 0;
			int count = TabbedViewer.Viewers.Count;
			while (true)
			{
				if (index >= count)
				{
					break;
				}
				if (string.Compare(TabbedViewer.Viewers[index].TabButton.Text, title, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					return true;
				}
				index++;
			}
			return false;
		}

		public void SetEventMonitorTitle(Viewer viewer)
		{
			string text = CoordinatorText.GetText(TextId.TabEventMonitor);
			viewer.TabButton.Text = text;
		}

		/// <summary>
		/// Closes the cameras in every tab, then resets to a single default tab.
		/// </summary>
		public void CloseAllViewers()
		{
			foreach (Viewer viewer in TabbedViewer.Viewers)
			{
				CamerasCloseAll(viewer);
			}
			SetDefaultViewer();
		}

		private void Viewer_CloseAll(Viewer viewer)
		{
			CloseAllTiles(viewer, true);
		}

		/// <summary>
		/// Toggles rather than sets. A second call deselects everything. Each call also turns off
		/// audio input on every player, both in the flag and through the HAL, and clears the PTZ
		/// panel, because no single video stays the focus.
		/// </summary>
		public void SelectAllTiles(Viewer viewer)
		{
			viewer.SelectAll = !viewer.SelectAll;
			foreach (VideoPlayer videoPlayer in viewer.VideoPlayers)
			{
				videoPlayer.IsSelected = viewer.SelectAll;
				videoPlayer.Video.IsAudioInputEnabled = false;
				Builder.CoordinatorHal.AudioInputEnable(videoPlayer.Video, videoPlayer.Video.IsAudioInputEnabled);
			}
			Builder.CoordinatorViewer.VideoPlayerSelectionChanged.Invoke();
			Builder.CoordinatorController.UpdateControls();
			Builder.PtzPanel.Video = null;
		}

		/// <summary>
		/// Returns false for a null viewer or when the user declines, and returns true at once for
		/// an empty viewer without asking. The caller can use the result to tell whether the tiles
		/// were actually closed.
		/// </summary>
		public bool CloseAllTiles(Viewer viewer, bool inSync)
		{
			if (viewer == null)
			{
				return false;
			}
			if (viewer.VideoPlayers.Count + viewer.Maps.Count + viewer.Websites.Count == 0)
			{
				return true;
			}
			// The confirmation is asked before a maximized tile is restored, so the restore and
			// repaint happen whatever the answer is.
			DialogResult dialogResult = MessageBox.Show(CoordinatorText.GetText(TextId.TextCloseViewsConfirm), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (viewer.IsSingleTileMaximized)
			{
				viewer.TileRestore();
			}
			viewer.tableLayoutPanel.Invalidate();
			if (dialogResult == DialogResult.No)
			{
				return false;
			}
			// Layout is suspended while the tiles are torn down. The finally block resumes it on
			// every return path, including the early false from the recording prompt.
			try
			{
				viewer.SuspendLayout();
				// Only one of these preparation branches runs: slide-show, then local recording,
				// then event monitor. A slide-show viewer is put back to a normal four-tile
				// layout.
				if (viewer.IsSlideShowViewer)
				{
					StopCameraSequence(viewer);
					viewer.IsSlideShowViewer = false;
					viewer.LayoutMode = LayoutMode.Four;
				}
				else if (IsLocalRecordingInProgress(viewer))
				{
					string text = CoordinatorText.GetText(TextId.TextCloseAllViewsLocalRecordingInProgress);
					string caption = CoordinatorText.GetText(TextId.TextCloseAllViewsLocalRecordingInProgressTitle);
					DialogResult recordingDialogResult = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					viewer.tableLayoutPanel.Invalidate();
					if (recordingDialogResult == DialogResult.No)
					{
						return false;
					}
					// Recording is stopped on every player before the players are closed, and only
					// after the user agrees in the second prompt.
					foreach (VideoPlayer videoPlayer in viewer.VideoPlayers)
					{
						Builder.CoordinatorController.LocalRecordingStop(videoPlayer.Video);
					}
				}
				else if (viewer.IsEventMonitor)
				{
					// An event monitor loses its alarm indicator. Each tile gets its themed or
					// default background back and its padding removed.
					viewer.TabButton.ShowAlarm = false;
					foreach (Tile tile in viewer.Tiles)
					{
						if (Builder.CoordinatorTheme.HasTheme)
						{
							tile.BackColor = Builder.CoordinatorTheme.Theme.ViewerBackgroundColor.Color;
						}
						else
						{
							tile.BackColor = _tileBackground;
						}
						tile.Padding = new Padding(0);
					}
				}
				// Players, maps and websites are all closed, then selection listeners are notified
				// once at the end.
				foreach (VideoPlayer videoPlayer in viewer.VideoPlayers)
				{
					VideoPlayerCloseSilent(videoPlayer, inSync);
				}
				foreach (MapControl map in viewer.Maps)
				{
					MapClose(map);
				}
				foreach (WebsiteControl website in viewer.Websites)
				{
					WebsiteClose(website);
				}
				FireVideoPlayerSelectionChanged();
				return true;
			}
			finally
			{
				viewer.ResumeLayout();
			}
		}

		/// <summary>
		/// True if any player in any tab is recording to a local file.
		/// </summary>
		public bool IsLocalRecordingInProgress()
		{
			foreach (Viewer viewer in TabbedViewer.Viewers)
			{
				if (IsLocalRecordingInProgress(viewer))
				{
					return true;
				}
			}
			return false;
		}

		private bool IsLocalRecordingInProgress(Viewer viewer)
		{
			foreach (VideoPlayer videoPlayer in viewer.VideoPlayers)
			{
				if (videoPlayer.Video.IsLocalFileRecording)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Full screen is forwarded to the main window only for viewers docked in the tab control.
		/// Detached viewers ignore it.
		/// </summary>
		private void Viewer_FullScreenClicked(Viewer viewer)
		{
			if (!viewer.IsDetached)
			{
				Builder.CoordinatorMain.ViewerPanelMaximizeClicked();
			}
		}

		/// <summary>
		/// The timer is disabled while the update runs so a slow update cannot overlap the next
		/// tick. It is re-enabled in finally, so an exception is logged and does not stop the
		/// timer.
		/// </summary>
		private void TabbedViewer_TimerVideoTime_Tick(object sender, EventArgs e)
		{
			TabbedViewer.timerVideoTime.Enabled = false;
			try
			{
				VideoTimeUpdate();
			}
			catch (Exception ex)
			{
				CoordinatorLogging.LogError("Exception occurred in TabbedViewer_TimerVideoTime_Tick", ex);
			}
			finally
			{
				TabbedViewer.timerVideoTime.Enabled = true;
			}
		}

		private void VideoTimeUpdate()
		{
			// Skipped when there are no tabs or no players. A failure on one player is logged and
			// ends the loop for that tick.
			if (TabbedViewer.Viewers.Count != 0 && TabbedViewer.VideoPlayers.Count != 0)
			{
				try
				{
					foreach (VideoPlayer player in VideoPlayers)
					{
						UpdateVideoTime(player);
					}
				}
				catch (Exception ex)
				{
					CoordinatorLogging.LogError("Error updating video time", ex);
				}
			}
		}

		private bool UserHasWatchPlaybackVideoPermissionOnCamera(Camera camera)
		{
			return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchPlayback);
		}

		/// <summary>
		/// Live viewing is allowed with either the single-stream live permission or the full live
		/// permission. High bandwidth, checked below, requires the full one.
		/// </summary>
		private bool UserHasWatchLiveVideoPermissionOnCamera(Camera camera)
		{
			return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLive1Stream) || Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLive);
		}

		private bool UserHasWatchHighBandwidthPermissionOnCamera(Camera camera)
		{
			return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLive);
		}

		/// <summary>
		/// Instant playback needs a tile attached to a viewer that is not an event monitor, the
		/// playback permission and a device that reports playback support; the first failing check
		/// decides.
		/// </summary>
		private bool IsInstantPlaybackSupported(Video video, Tile tile)
		{
			bool result;
			if (tile == null)
			{
				result = false;
			}
			else if (tile.Viewer == null)
			{
				result = false;
			}
			else if (tile.Viewer.IsEventMonitor)
			{
				result = false;
			}
			else if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, video.Camera.Id, PermissionCodeEnum.WatchPlayback))
			{
				result = false;
			}
			else
			{
				result = video.Camera.Device.Capabilities.PlaybackPlay;
			}
			return result;
		}

		/// <summary>
		/// The checks are tried in order and the first match wins. A video already on the alternate
		/// stream stays there. Playback stays unless it is switching to live, and a paused video
		/// stays. Missing full live permission or too many main streams forces the sub stream.
		/// Under memory pressure the sub stream is used unless the tile is maximized.
		/// </summary>
		public bool ShouldSwitchToSubStream(VideoPlayer videoPlayer, bool isPlaybackToLiveSwitch, bool isSingleTileMaximized)
		{
			bool result;
			if (videoPlayer.Video.IsAlternateStream)
			{
				result = true;
			}
			else if (videoPlayer.Video.IsPlayback && !isPlaybackToLiveSwitch)
			{
				result = false;
			}
			else if (videoPlayer.Video.IsPaused)
			{
				result = false;
			}
			else if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, videoPlayer.Video.Camera.Id, PermissionCodeEnum.WatchLive))
			{
				result = true;
			}
			else if (ExceededMaxMainStream(videoPlayer))
			{
				result = true;
			}
			else if (IsMemoryInLimittedRange())
			{
				if (isSingleTileMaximized)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Counts the other players that are live on their main stream, leaving out the player
		/// asked about. Example: with MaxMainStream 4 and four others on main, the count 4 is not
		/// below 4, so the result is true. A setting of 0 makes every player exceed the limit.
		/// </summary>
		private bool ExceededMaxMainStream(VideoPlayer videoPlayer)
		{
			int liveMainStreamCount = 0;
			int maxMainStream = Builder.CoordinatorDataStore.Settings.Machine.MaxMainStream;
			foreach (VideoPlayer otherVideoPlayer in Builder.CoordinatorViewer.VideoPlayers)
			{
				if (otherVideoPlayer != videoPlayer)
				{
					if (otherVideoPlayer.Video.IsLive)
					{
						if (!otherVideoPlayer.Video.IsAlternateStream)
						{
							liveMainStreamCount = checked(liveMainStreamCount + 1);
						}
					}
				}
			}
			bool result;
			if (liveMainStreamCount < maxMainStream)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Both memory checks compare the status bar's memory reading against fixed thresholds, the
		/// second one being the higher limit.
		/// </summary>
		public bool IsMemoryInLimittedRange()
		{
			return Builder.StatusBar.MemoryUsedInTime > 900.0;
		}

		public bool IsMaxCommitedSize()
		{
			return Builder.StatusBar.MemoryUsedInTime > 1100.0;
		}

		/// <summary>
		/// Estimates playback cost from resolution times 30, divided twice by 1024 with integer
		/// division. Example: 1920×1080×30 = 62,208,000, giving 60,750 and then 59. An unknown
		/// resolution gives 0 and is replaced by 10. The multiplication is checked, so an overflow
		/// throws.
		/// </summary>
		public bool IsPlaybackFitMemory(Video video)
		{
			int playbackCost = checked(video.Camera.ResolutionHeight * video.Camera.ResolutionWidth * 30 / 1024 / 1024);
			if (playbackCost == 0)
			{
				playbackCost = 10;
			}
			// When the estimate pushes memory past the threshold, local file playback is refused.
			// Device playback is allowed only by moving the video to the alternate stream, when
			// the device has more than one playback stream and reports storage mode 2.
			if (Builder.StatusBar.MemoryUsedInTime + (double)playbackCost > 950.0)
			{
				if (video.IsLocalFilePlayback)
				{
					return false;
				}
				if (video.Camera.Device.Capabilities.PlaybackStreams > 1 && Builder.CoordinatorHal.DeviceCurrentStorageMode(video.Camera.Device) == 2)
				{
					video.IsAlternateStream = true;
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// A tile is treated as blocked for memory when its player's error text equals the
		/// localized memory message exactly.
		/// </summary>
		public bool IsMaxMemViewTile(VideoPlayer player)
		{
			string text = CoordinatorText.GetText(TextId.VideoViewer_MemMessage);
			bool result;
			if (player.ErrorMessage == text)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Applies one stream choice to every player in the active tab. Players recording locally
		/// are left alone, with a message for each. The primary stream is used only when it is
		/// requested and the user has high-bandwidth permission.
		/// </summary>
		private void SwitchActiveViewerStream(bool isSubstream)
		{
			foreach (VideoPlayer videoPlayer in TabbedViewer.ActiveViewer.VideoPlayers)
			{
				if (CheckLocalRecordingStatus(videoPlayer))
				{
					if (!isSubstream && UserHasWatchHighBandwidthPermissionOnCamera(videoPlayer.Video.Camera))
					{
						Builder.CoordinatorHal.StreamSetPrimary(videoPlayer.Video);
					}
					else
					{
						Builder.CoordinatorHal.StreamSetAlternate(videoPlayer.Video);
					}
				}
			}
		}

		/// <summary>
		/// True means the stream may be changed: either there is no video or it is not recording to
		/// a local file.
		/// </summary>
		private bool CheckLocalRecordingStatus(VideoPlayer player)
		{
			if (player.Video == null)
			{
				return true;
			}
			if (!player.Video.IsLocalFileRecording)
			{
				return true;
			}
			MessageBox.Show(CoordinatorText.GetText(TextId.Common_LocalRecordingInProgressMessage), CoordinatorText.GetText(TextId.Common_LocalRecordingInProgress));
			return false;
		}

		public bool IsLayoutChanged(LayoutMode layoutMode)
		{
			bool result;
			if (layoutMode == _tabbedViewer.ActiveViewer.LayoutMode)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Write-only settings that apply one display choice to every viewer, or to every tile in
		/// every viewer.
		/// </summary>
		public bool ShowGridLines
		{
			set
			{
				foreach (Viewer viewer in _tabbedViewer.Viewers)
				{
					viewer.ShowGridLines = value;
				}
			}
		}

		public bool ShowPlayerCaption
		{
			set
			{
				checked
				{
					foreach (Viewer viewer in _tabbedViewer.Viewers)
					{
						foreach (VideoPlayer videoPlayer in viewer.VideoPlayers)
						{
							videoPlayer.CaptionBarDisplayMode = ((!value) ? VideoPlayer.CaptionBarMode.Hidden : VideoPlayer.CaptionBarMode.Visible);
						}
						foreach (MapControl map in viewer.Maps)
						{
							map.CaptionBarDisplayMode = ((!value) ? MapControl.CaptionBarMode.Hidden : MapControl.CaptionBarMode.Visible);
						}
						foreach (WebsiteControl website in viewer.Websites)
						{
							website.CaptionBarDisplayMode = ((!value) ? VideoPlayer.CaptionBarMode.Hidden : VideoPlayer.CaptionBarMode.Visible);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maximized tiles are restored first. Every selected recording player must then be
		/// confirmed before any player is closed, and one "No" aborts the whole close with nothing
		/// closed.
		/// </summary>
		public void SelectedViewerTilesClose()
		{
			foreach (Viewer viewer in TabbedViewer.Viewers)
			{
				if (viewer.IsSingleTileMaximized)
				{
					viewer.TileRestore();
				}
			}
			foreach (VideoPlayer selected in VideoPlayersSelected)
			{
				if (selected.Video.IsLocalFileRecording)
				{
					string text = CoordinatorText.GetText(TextId.TextCloseAllViewsLocalRecordingInProgress);
					string caption = CoordinatorText.GetText(TextId.TextCloseAllViewsLocalRecordingInProgressTitle);
					DialogResult dialogResult = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult == DialogResult.No)
					{
						return;
					}
					Builder.CoordinatorController.LocalRecordingStop(selected.Video);
				}
			}
			foreach (VideoPlayer selected in VideoPlayersSelected)
			{
				VideoPlayerClose(selected);
			}
			foreach (MapControl selectedMap in MapsSelected)
			{
				MapClose(selectedMap);
			}
		}

		/// <summary>
		/// The type of the first node's Tag decides which kind of tile is selected, so a mixed
		/// selection is treated as that first kind. An empty selection clears every kind of
		/// selection.
		/// </summary>
		public void Navigator_TreeViewNodesSelectedChanged(List<TreeNode> selectedNodes)
		{
			if (selectedNodes.Count == 0)
			{
				DeselectAllMaps();
				DeselectAllVideoPlayers();
				DeselectAllWebsites();
				FireVideoPlayerSelectionChanged();
				return;
			}
			else if (selectedNodes[0].Tag is Camera)
			{
				SelectVideoPlayers(selectedNodes);
			}
			else if (selectedNodes[0].Tag is Map)
			{
				TreeViewNodeSelectionToMapTiles(selectedNodes);
			}
			else if (selectedNodes[0].Tag is Website)
			{
				TreeViewNodeSelectionToWebsiteTiles(selectedNodes);
			}
			FireVideoPlayerSelectionChanged();
		}

		private CustomView GetCustomView(Viewer viewer)
		{
			return viewer.FormLayoutDropDown.CustomViewSelected;
		}

		private CustomView GetCustomViewByTitle(Viewer viewer, string title)
		{
			return viewer.FormLayoutDropDown.GetCustomViewByTitle(title);
		}

		public void PopulateCustomViews()
		{
			foreach (Viewer viewer in TabbedViewer.Viewers)
			{
				viewer.FormLayoutDropDown.PopulateCustomeViews(Builder.CoordinatorDataStore.CustomViews, viewer.IsEventMonitor);
			}
		}

		/// <summary>
		/// The save form is reused between calls. Cancel clears its title. A successful save resets
		/// the title, the sequence flag and the dwell time to 5 so the next save starts fresh.
		/// </summary>
		public void Viewer_CustomViewSave(Viewer viewer)
		{
			_formCustomViewSave.CustomViewIsTitleDuplicate += FormCustomViewSave_CustomViewIsTitleDuplicate;
			DialogResult dialogResult = _formCustomViewSave.ShowDialog(Builder.FormMain);
			if (dialogResult == DialogResult.Cancel)
			{
				_formCustomViewSave.Title = string.Empty;
			}
			else
			{
				try
				{
					CustomView customView = new CustomView();
					customView.Title = _formCustomViewSave.Title;

					bool hasMapOrWebsite = false;
					bool hasCamera = false;
					customView.Settings = CustomViewGetSettings(viewer);
					customView.Settings.IsCameraSquence = _formCustomViewSave.IsCameraSequence;
					customView.Settings.CameraSqeuenceDwellTime = _formCustomViewSave.DwellTimeInMs;
					// For a camera sequence each non-null tile item is sorted by its type name:
					// Map or Website against anything else, which counts as a camera. A sequence
					// with no camera returns before anything is stored.
					if (_formCustomViewSave.IsCameraSequence)
					{
						foreach (CustomViewItem customViewItem in customView.Settings.TileCameraAssignments.Values)
						{
							if (customViewItem != null)
							{
								string type = customViewItem.Type.ToString();
								if (type.Equals("Map", StringComparison.CurrentCultureIgnoreCase) || type.Equals("Website", StringComparison.CurrentCultureIgnoreCase))
								{
									hasMapOrWebsite = true;
								}
								else
								{
									hasCamera = true;
								}
							}
						}
						if (hasMapOrWebsite && hasCamera)
						{
							MessageBox.Show(CoordinatorText.GetText(TextId.TextCannotSaveCustomViewSequenceCameraOrVideo), CoordinatorText.GetText(TextId.TextCannotSaveCustomViewSequenceCameraOrVideo1));
						}
						else if (!hasCamera)
						{
							MessageBox.Show(CoordinatorText.GetText(TextId.TextCannotSaveCustomViewSequenceCameraOrCamera), CoordinatorText.GetText(TextId.TabControlMain));
							return;
						}
					}
					// After storing, every tab's layout list is rebuilt. This tab, and its
					// detached window if it has one, takes the new title. A sequence view starts
					// playing at once.
					Builder.CoordinatorDataStore.CustomViewAdd(customView);
					PopulateCustomViews();
					viewer.layoutSelector.ShowLayoutTitle(customView.Title);
					if (viewer.IsDetached)
					{
						viewer.Parent.Text = customView.Title;
					}
					viewer.TabButton.Text = customView.Title;
					Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.TextLayoutAdded));
					_formCustomViewSave.Title = string.Empty;
					_formCustomViewSave.IsCameraSequence = false;
					_formCustomViewSave.DwellTimeInMs = 5;
					if (customView.Settings.IsCameraSquence)
					{
						Viewer_CameraSequenceStart(viewer, customView);
					}
				}
				catch (Exception ex)
				{
					Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.TextLayoutNotAdded));
					CoordinatorLogging.LogError("Couldn't save custom view", ex);
				}
			}
		}

		/// <summary>
		/// Title duplicates are found with exact, case-sensitive string equality against every
		/// stored view.
		/// </summary>
		private bool FormCustomViewSave_CustomViewIsTitleDuplicate()
		{
			foreach (CustomView customView in Builder.CoordinatorDataStore.CustomViews)
			{
				if (customView.Title == _formCustomViewSave.Title)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Nothing happens unless a custom view is selected in this viewer's drop-down and the user
		/// confirms. A tab still showing the deleted title falls back to a numbered default title.
		/// </summary>
		private void Viewer_CustomViewDelete(Viewer viewer)
		{
			CustomView selectedCustomView = viewer.FormLayoutDropDown.CustomViewSelected;
			if (selectedCustomView == null)
			{
				return;
			}
			DialogResult dialogResult = MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.TextLayoutDeleteConfirm), selectedCustomView.Title), CoordinatorText.GetText(TextId.TextLayoutDeleteConfirmTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.Yes)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					Builder.CoordinatorDataStore.CustomViewDelete(selectedCustomView);
					PopulateCustomViews();
					if (viewer.TabButton.Text == selectedCustomView.Title)
					{
						SetDefaultTabTitle(viewer);
					}
					viewer.layoutSelector.ShowLayoutTitle("");
					Builder.FormMain.ShowStatusMessage(string.Empty);
					Cursor.Current = Cursors.Default;
				}
				catch (Exception ex)
				{
					Cursor.Current = Cursors.Default;
					var text = CoordinatorText.GetText(TextId.TextLayoutDeletionFailed);
					Builder.FormMain.ShowStatusMessageError(text);
					CoordinatorLogging.LogError(text, ex);
					MessageBox.Show(ex.Message, text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		private void Viewer_CustomViewRename(Viewer viewer)
		{
			if (viewer.FormLayoutDropDown.CustomViewSelected == null)
			{
				return;
			}
			CustomView customView = viewer.FormLayoutDropDown.CustomViewSelected;
			string title = customView.Title;
			// A new rename form is built each time. The stored dwell time in milliseconds is shown
			// in seconds, so 7000 appears as 7 and is multiplied back by 1000 on save.
			_formCustomViewRename = new FormCustomViewRename();
			_formCustomViewRename.OldTitle = viewer.FormLayoutDropDown.CustomViewSelected.Title;
			_formCustomViewRename.CustomViewIsTitleDuplicate += FormCustomViewRename_CustomViewTitleIsDuplicate;
			_formCustomViewRename.IsCameraSequence = customView.Settings.IsCameraSquence;
			if (customView.Settings.IsCameraSquence)
			{
				_formCustomViewRename.DwellTime = customView.Settings.CameraSqeuenceDwellTime / 1000;
			}
			DialogResult dialogResult = _formCustomViewRename.ShowDialog(Builder.FormMain);
			if (dialogResult == DialogResult.Cancel)
			{
				return;
			}
			try
			{
				// An empty new title keeps the old one, so the dialog can be used to change only
				// the dwell time.
				if (_formCustomViewRename.NewTitle.Length > 0)
				{
					customView.Title = _formCustomViewRename.NewTitle;
				}
				if (customView.Settings.IsCameraSquence)
				{
					customView.Settings.CameraSqeuenceDwellTime = _formCustomViewRename.DwellTime * 1000;
				}
				Builder.CoordinatorDataStore.CustomViewUpdate(customView);
				PopulateCustomViews();
				// Every tab whose text matches the old title, ignoring case, is retitled,
				// including detached viewers listed in TabbedViewer.
				foreach (Viewer tabViewer in TabbedViewer.Viewers)
				{
					if (title.Equals(tabViewer.TabButton.Text, StringComparison.InvariantCultureIgnoreCase))
					{
						tabViewer.layoutSelector.ShowLayoutTitle(customView.Title);
						tabViewer.TabButton.Text = customView.Title;
					}
				}
				Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.TextLayoutUpdated));
			}
			catch (Exception ex)
			{
				// On failure the in-memory title is put back to the old title. Any dwell-time
				// change already made to the object is kept.
				customView.Title = _formCustomViewRename.OldTitle;
				Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.TextLayoutNotUpdated));
				CoordinatorLogging.LogError("Couldn't rename custom view", ex);
			}
		}

		/// <summary>
		/// A stored title counts as a duplicate only if it differs from the view's old title,
		/// ignoring case. Keeping the same name, or changing only its case, is therefore allowed.
		/// </summary>
		private bool FormCustomViewRename_CustomViewTitleIsDuplicate()
		{
			foreach (var current in Builder.CoordinatorDataStore.CustomViews)
			{
				if (string.Compare(current.Title, _formCustomViewRename.OldTitle, StringComparison.CurrentCultureIgnoreCase) != 0 && string.Compare(current.Title, _formCustomViewRename.NewTitle, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
