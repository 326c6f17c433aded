/*
 * Connects the events raised by the objects Builder holds to handler methods on the coordinators.
 * These objects are the main form, the navigator panel and tree, and the HAL, viewer, data store,
 * tasks and device report coordinators. Objects reached through DeviceManager.Builder are wired
 * the same way. User actions, device layer results and polled server changes thereby reach the
 * code that acts on them. All the work happens in the constructor, which runs five private Bind
 * methods in a fixed order; nothing is stored and nothing is unsubscribed. Every member it touches
 * must already be assigned, or the first null one throws NullReferenceException and the later
 * bindings are never made.
 */
namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Wires the events of the forms, panels and coordinators that Builder made to the handlers
    /// of the coordinators. Created by Builder.Build after everything else, since it reads the
    /// Builder fields; each subscription is made once, so Binder is created once.
    /// </summary>
    public class Binder
    {
        /// <summary>
        /// Each handler is bound to the coordinator instance Builder holds at this moment; if
        /// Builder later held a different instance, the events would still reach the old one. Since
        /// nothing unsubscribes, each publisher's delegate list keeps the subscribed coordinators
        /// reachable as long as the publisher lives.
        /// </summary>
        public Binder()
        {
            // BindMain runs first, so if it throws on an unassigned Builder member, none of the
            // other four groups is wired.
            BindMain();
            BindNavigator();
            // None of the events BindDataStore subscribes to gets handlers from another Bind
            // method, so its place in the order does not change which handler runs first.
            BindDataStore();
            // BindDevices runs before BindViewer, so on CoordinatorViewer.MapViewSelectionChanged
            // the navigator coordinator's handler is added ahead of the controller's. With the
            // usual multicast invocation, the navigator's handler is called first on each
            // selection change; swapping these two calls reverses that.
            BindDevices();
            BindViewer();
        }

        /// <summary>
        /// Main window, the navigator panel's menu and caption, status bar, help and the event
        /// centre.
        /// </summary>
        private void BindMain()
        {
            // Load is raised on the form's first show, so this subscription has to exist before
            // the main window is shown, or the main coordinator never sees it.
            Builder.FormMain.Load += Builder.CoordinatorMain.FormMain_Load;
            Builder.FormMain.FormClosing += Builder.CoordinatorMain.FormMain_FormClosing;

            // The navigator panel's events are split between two coordinators: Logout, the Show*
            // windows and PlayFile go to the main coordinator, while the add and search actions go
            // to the navigator coordinator.
            Builder.NavigatorPanel.Logout += Builder.CoordinatorMain.NavigatorPanel_Logout;
            Builder.NavigatorPanel.ShowSettings += Builder.CoordinatorMain.NavigatorPanel_ShowSettings;
            Builder.NavigatorPanel.ShowTasks += Builder.CoordinatorMain.NavigatorPanel_ShowTasks;
            Builder.NavigatorPanel.ShowHelp += Builder.CoordinatorMain.NavigatorPanel_ShowHelp;
            // The event and handler names differ here (ShowStorageCalculator against
            // NavigatorPanel_ShowStorageCalc), so searching by the event name alone will not find
            // this handler.
            Builder.NavigatorPanel.ShowStorageCalculator += Builder.CoordinatorMain.NavigatorPanel_ShowStorageCalc;
            Builder.NavigatorPanel.ShowDeviceManager += Builder.CoordinatorMain.NavigatorPanel_ShowDeviceManager;
            Builder.NavigatorPanel.ShowLicenseFeature += Builder.CoordinatorMain.NavigatorPanel_ShowLicenseFeature;
            // The event is spelled ShowBoomarkManager and the handler
            // NavigatorPanel_ShowBookmarkManager; subscribing must use the event's own spelling.
            Builder.NavigatorPanel.ShowBoomarkManager += Builder.CoordinatorMain.NavigatorPanel_ShowBookmarkManager;
            Builder.NavigatorPanel.PlayFile += Builder.CoordinatorMain.NavigatorPanel_PlayFile;
            // These four panel events go to the navigator coordinator rather than the main one,
            // and their handlers carry the NavigatorCaption_ prefix instead of NavigatorPanel_.
            Builder.NavigatorPanel.AddDeviceManually += Builder.CoordinatorNavigator.NavigatorCaption_AddDeviceManually;
            Builder.NavigatorPanel.AddDeviceFromList += Builder.CoordinatorNavigator.NavigatorCaption_AddDeviceFromList;
            Builder.NavigatorPanel.AddFolder += Builder.CoordinatorNavigator.NavigatorCaption_AddFolder;
            Builder.NavigatorPanel.Search += Builder.CoordinatorNavigator.NavigatorCaption_Search;

            // The main coordinator only listens to the viewer's tab activation and deactivation;
            // it is told of each tab change through these two events rather than asking the
            // viewer.
            Builder.CoordinatorViewer.TabActivated += Builder.CoordinatorMain.CoordinatorViewer_TabActivated;
            Builder.CoordinatorViewer.TabDeactivated += Builder.CoordinatorMain.CoordinatorViewer_TabDeactivated;
            // CommandCompleted goes to the main coordinator only; the video command results,
            // CommandVideoCompleted and CommandVideoFailed, are wired to the viewer in BindViewer,
            // so the two kinds of completion reach different handlers.
            Builder.CoordinatorHal.CommandCompleted += Builder.CoordinatorMain.CoordinatorHal_CommandCompleted;

            // The notifier asks for the event centre through ShowEventCenter, and the event centre
            // form's visibility changes come back to the main coordinator, whose handler for them
            // is named FormNotifier_VisibleChanged.
            Builder.Notifier.ShowEventCenter += Builder.CoordinatorMain.Notifier_ShowEventCenter;
            Builder.FormEventCenter.VisibleChanged += Builder.CoordinatorMain.FormNotifier_VisibleChanged;
        }

        /// <summary>
        /// The navigator tree's menus and edits, handled by the navigator coordinator under the
        /// event's own name.
        /// </summary>
        private void BindNavigator()
        {
            // The lines below are sorted alphabetically by event name, which keeps a missing or
            // repeated subscription easy to spot; adding one twice would run its handler twice for
            // each event.
            Builder.Navigator.AccessControlDoorDraggingAllowed += Builder.CoordinatorNavigator.Navigator_AccessControlDoorDraggingAllowed;
            Builder.Navigator.AccessControlDoorLockOut += Builder.CoordinatorNavigator.Navigator_AccessControlDoorLockOut;
            Builder.Navigator.AccessControlDoorOpen += Builder.CoordinatorNavigator.Navigator_AccessControlDoorOpen;
            Builder.Navigator.AccessControlDoorReinstate += Builder.CoordinatorNavigator.Navigator_AccessControlDoorReinstate;
            Builder.Navigator.AccessControlDoorSecure += Builder.CoordinatorNavigator.Navigator_AccessControlDoorSecure;
            Builder.Navigator.AccessControlDoorShowRecentActivities += Builder.CoordinatorNavigator.Navigator_AccessControlDoorShowRecentActivities;
            Builder.Navigator.AccessControlDoorUnlock += Builder.CoordinatorNavigator.Navigator_AccessControlDoorUnlock;
            Builder.Navigator.AccessControlPanelConfigure += Builder.CoordinatorNavigator.Navigator_AccessControlPanelConfigure;
            Builder.Navigator.AccessControlPanelConnect += Builder.CoordinatorNavigator.Navigator_AccessControlPanelConnect;
            Builder.Navigator.AccessControlPanelDeletePanel += Builder.CoordinatorNavigator.Navigator_AccessControlPanelDeletePanel;
            Builder.Navigator.AccessControlPanelFolderAddFolder += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderAddFolder;
            Builder.Navigator.AccessControlPanelFolderAddPanelManually += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderAddPanelManually;
            Builder.Navigator.AccessControlPanelFolderAddPanelViaDiscovery += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderAddPanelViaDiscovery;
            Builder.Navigator.AccessControlPanelFolderDeleteFolder += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderDeleteFolder;
            Builder.Navigator.AccessControlPanelFolderDeleteFolders += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderDeleteFolders;
            Builder.Navigator.AccessControlPanelFolderMoved += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderMoved;
            Builder.Navigator.AccessControlPanelFolderTitleEdited += Builder.CoordinatorNavigator.Navigator_AccessControlPanelFolderTitleEdited;
            Builder.Navigator.AccessControlPanelMoved += Builder.CoordinatorNavigator.Navigator_AccessControlPanelMoved;
            Builder.Navigator.AccessControlPanelProperties += Builder.CoordinatorNavigator.Navigator_AccessControlPanelProperties;
            Builder.Navigator.AccessControlPanelRecentActivity += Builder.CoordinatorNavigator.Navigator_AccessControlPanelRecentActivity;
            Builder.Navigator.AccessControlPanelTitleEdited += Builder.CoordinatorNavigator.Navigator_AccessControlPanelTitleEdited;
            Builder.Navigator.AccessControlPanelsAddFolder += Builder.CoordinatorNavigator.Navigator_AccessControlPanelsAddFolder;
            Builder.Navigator.AccessControlPanelsAddPanelManually += Builder.CoordinatorNavigator.Navigator_AccessControlPanelsAddPanelManually;
            Builder.Navigator.AccessControlPanelsAddPanelViaDiscovery += Builder.CoordinatorNavigator.Navigator_AccessControlPanelsAddPanelViaDiscovery;
            Builder.Navigator.BeforeShowContextMenu += Builder.CoordinatorNavigator.Navigator_BeforeShowContextMenu;
            Builder.Navigator.CameraAssignedToEventMonitor += Builder.CoordinatorNavigator.Navigator_CameraAssignedToEventMonitor;
            Builder.Navigator.CameraConfigure += Builder.CoordinatorNavigator.Navigator_CameraConfigure;
            Builder.Navigator.CameraDoubleClicked += Builder.CoordinatorNavigator.Navigator_CameraDoubleClicked;
            Builder.Navigator.CameraExportVideo += Builder.CoordinatorNavigator.Navigator_CameraExportVideo;
            Builder.Navigator.CameraProperties += Builder.CoordinatorNavigator.Navigator_CameraProperties;
            Builder.Navigator.CameraPtzSequencesGet += Builder.CoordinatorNavigator.Navigator_CameraPtzSequencesGet;
            Builder.Navigator.CameraPtzSequencesManage += Builder.CoordinatorNavigator.Navigator_CameraPtzSequencesManage;
            Builder.Navigator.CameraRemove += Builder.CoordinatorNavigator.Navigator_CameraRemove;
            Builder.Navigator.CameraSearch += Builder.CoordinatorNavigator.Navigator_CameraSearch;
            Builder.Navigator.CameraTitleEdited += Builder.CoordinatorNavigator.Navigator_CameraTitleEdited;
            Builder.Navigator.DeviceAddCamerasFromList += Builder.CoordinatorNavigator.Navigator_DeviceAddCamerasFromList;
            Builder.Navigator.DeviceAddCamerasManually += Builder.CoordinatorNavigator.Navigator_DeviceAddCamerasManually;
            Builder.Navigator.DeviceConfigure += Builder.CoordinatorNavigator.Navigator_DeviceConfigure;
            Builder.Navigator.DeviceConnect += Builder.CoordinatorNavigator.Navigator_DeviceConnect;
            Builder.Navigator.DeviceExportVideo += Builder.CoordinatorNavigator.Navigator_DeviceExportVideo;
            Builder.Navigator.DeviceManageIpCameras += Builder.CoordinatorNavigator.Navigator_DeviceManageIpCameras;
            Builder.Navigator.DeviceReboot += Builder.CoordinatorNavigator.Navigator_DeviceReboot;
            Builder.Navigator.DeviceRemove += Builder.CoordinatorNavigator.Navigator_DeviceRemove;
            Builder.Navigator.DeviceRestoreFactoryDefaults += Builder.CoordinatorNavigator.Navigator_DeviceRestoreFactoryDefaults;
            Builder.Navigator.DeviceSearch += Builder.CoordinatorNavigator.Navigator_DeviceSearch;
            Builder.Navigator.DeviceTitleEdited += Builder.CoordinatorNavigator.Navigator_DeviceTitleEdited;
            Builder.Navigator.DevicesAddDeviceFromList += Builder.CoordinatorNavigator.Navigator_DevicesAddDeviceFromList;
            Builder.Navigator.DevicesAddDeviceManually += Builder.CoordinatorNavigator.Navigator_DevicesAddDeviceManually;
            Builder.Navigator.DevicesAddFolder += Builder.CoordinatorNavigator.Navigator_DevicesAddFolder;
            Builder.Navigator.DevicesDeviceManagement += Builder.CoordinatorNavigator.Navigator_DevicesDeviceManagement;
            Builder.Navigator.DevicesOpenExportedVideoFile += Builder.CoordinatorNavigator.Navigator_DevicesOpenExportedVideoFile;
            Builder.Navigator.ForceLogoutAllUsers += Builder.CoordinatorNavigator.Navigator_ForceLogoutAllUsers;
            Builder.Navigator.GroupAdd += Builder.CoordinatorNavigator.Navigator_GroupAdd;
            Builder.Navigator.GroupDelete += Builder.CoordinatorNavigator.Navigator_GroupDelete;
            Builder.Navigator.GroupNameEdited += Builder.CoordinatorNavigator.Navigator_GroupNameEdited;
            // Only the group and user name checks are bound here, because their events carry the
            // Is prefix; the other Navigator_Is* handlers, whose events lack it, are wired in
            // BindDevices.
            Builder.Navigator.IsGroupNameEditingAllowed += Builder.CoordinatorNavigator.Navigator_IsGroupNameEditingAllowed;
            Builder.Navigator.IsUserNameEditingAllowed += Builder.CoordinatorNavigator.Navigator_IsUserNameEditingAllowed;
            // LogicalViewCloseAllVideoTiles is handled by the navigator coordinator; the viewer
            // coordinator is not subscribed to it here.
            Builder.Navigator.LogicalViewCloseAllVideoTiles += Builder.CoordinatorNavigator.Navigator_LogicalViewCloseAllVideoTiles;
            // Only moves and title edits of logical views and their folders are here; adding,
            // deleting and configuring views are wired in BindDevices under handler names that
            // differ from the events.
            Builder.Navigator.LogicalViewFolderMoved += Builder.CoordinatorNavigator.Navigator_LogicalViewFolderMoved;
            Builder.Navigator.LogicalViewFolderTitleEdited += Builder.CoordinatorNavigator.Navigator_LogicalViewFolderTitleEdited;
            Builder.Navigator.LogicalViewMoved += Builder.CoordinatorNavigator.Navigator_LogicalViewMoved;
            // Removal of map folders and the map rearranging and title checks are not here but in
            // BindDevices.
            Builder.Navigator.MapConfigureMap += Builder.CoordinatorNavigator.Navigator_MapConfigureMap;
            Builder.Navigator.MapDoubleClicked += Builder.CoordinatorNavigator.Navigator_MapDoubleClicked;
            Builder.Navigator.MapFolderAddFolder += Builder.CoordinatorNavigator.Navigator_MapFolderAddFolder;
            Builder.Navigator.MapFolderAddMap += Builder.CoordinatorNavigator.Navigator_MapFolderAddMap;
            Builder.Navigator.MapFolderMoved += Builder.CoordinatorNavigator.Navigator_MapFolderMoved;
            Builder.Navigator.MapFolderTitleEdited += Builder.CoordinatorNavigator.Navigator_MapFolderTitleEdited;
            Builder.Navigator.MapMoved += Builder.CoordinatorNavigator.Navigator_MapMoved;
            Builder.Navigator.MapTitleEdited += Builder.CoordinatorNavigator.Navigator_MapTitleEdited;
            Builder.Navigator.MapsAddFolder += Builder.CoordinatorNavigator.Navigator_MapsAddFolder;
            Builder.Navigator.MapsAddMap += Builder.CoordinatorNavigator.Navigator_MapsAddMap;
            // UserNameEdited is not among these user events; it is subscribed in BindDevices.
            Builder.Navigator.UserAdd += Builder.CoordinatorNavigator.Navigator_UserAdd;
            Builder.Navigator.UserDeactivate += Builder.CoordinatorNavigator.Navigator_UserDeactivate;
            Builder.Navigator.UserDelete += Builder.CoordinatorNavigator.Navigator_UserDelete;
            Builder.Navigator.UserDoubleClicked += Builder.CoordinatorNavigator.Navigator_UserDoubleClicked;
            Builder.Navigator.UsersIncludeDeactivatedUsers += Builder.CoordinatorNavigator.Navigator_UsersIncludeDeactivatedUsers;
            // Website removal, configuration and the rearranging checks are wired in BindDevices,
            // not here.
            Builder.Navigator.WebsiteDoubleClicked += Builder.CoordinatorNavigator.Navigator_WebsiteDoubleClicked;
            Builder.Navigator.WebsiteFolderAddFolder += Builder.CoordinatorNavigator.Navigator_WebsiteFolderAddFolder;
            Builder.Navigator.WebsiteFolderMoved += Builder.CoordinatorNavigator.Navigator_WebsiteFolderMoved;
            Builder.Navigator.WebsiteFolderTitleEdited += Builder.CoordinatorNavigator.Navigator_WebsiteFolderTitleEdited;
            Builder.Navigator.WebsiteMoved += Builder.CoordinatorNavigator.Navigator_WebsiteMoved;
            Builder.Navigator.WebsiteTitleEdited += Builder.CoordinatorNavigator.Navigator_WebsiteTitleEdited;
            Builder.Navigator.WebsitesAddWebsite += Builder.CoordinatorNavigator.Navigator_WebsitesAddWebsite;
        }

        /// <summary>
        /// Changes that the data store's last-activity polling reports.
        /// </summary>
        /// <summary>
        /// Video state, time, indicators, overlays and command results from the HAL to the viewer,
        /// the timeline and the collector; device and video connections to the leases; viewer and
        /// navigator selection to the timeline and the viewer.
        /// </summary>
        private void BindViewer()
        {
            // Three coordinators subscribe to VideoStateChanged. With the default multicast
            // delegate they run one after another in this order (viewer, controller, collector) on
            // the raising thread, so a slow viewer handler delays the other two and a throwing one
            // keeps them from running.
            Builder.CoordinatorHal.VideoStateChanged += Builder.CoordinatorViewer.CoordinatorHal_VideoStateChanged;
            Builder.CoordinatorHal.VideoStateChanged += Builder.CoordinatorController.CoordinatorHal_VideoStateChanged;
            Builder.CoordinatorHal.VideoStateChanged += Builder.CoordinatorCollector.CoordinatorHal_VideoStateChanged;
            // Indicator and POS text changes reach the viewer coordinator only.
            Builder.CoordinatorHal.VideoIndicatorChanged += Builder.CoordinatorViewer.CoordinatorHal_VideoIndicatorChanged;
            Builder.CoordinatorHal.PosTextChanged += Builder.CoordinatorViewer.CoordinatorHal_PosTextChanged;
            // Success and failure of a video command arrive as two separate events, and both are
            // handled by the viewer.
            Builder.CoordinatorHal.CommandVideoCompleted += Builder.CoordinatorViewer.CoordinatorHal_CommandVideoCompleted;
            Builder.CoordinatorHal.CommandVideoFailed += Builder.CoordinatorViewer.CoordinatorHal_CommandVideoFailed;
            // The HAL's Exception event and the camera analysis results go to the controller; the
            // analysis handler is named Hal_CameraAnalysisResultsRetrieved although the event is
            // CameraAnalysisRetrieved.
            Builder.CoordinatorHal.Exception += Builder.CoordinatorController.CoordinatorHal_Exception;
            Builder.CoordinatorHal.CameraAnalysisRetrieved += Builder.CoordinatorController.Hal_CameraAnalysisResultsRetrieved;
            // Each device connection and video open or close event goes to the lease coordinator's
            // handler with the same name as the event and no prefix.
            Builder.CoordinatorHal.DeviceConnecting += Builder.CoordinatorLeases.DeviceConnecting;
            Builder.CoordinatorHal.DeviceConnected += Builder.CoordinatorLeases.DeviceConnected;
            Builder.CoordinatorHal.DeviceDisconnected += Builder.CoordinatorLeases.DeviceDisconnected;
            Builder.CoordinatorHal.VideoOpening += Builder.CoordinatorLeases.VideoOpening;
            Builder.CoordinatorHal.VideoOpened += Builder.CoordinatorLeases.VideoOpened;
            Builder.CoordinatorHal.VideoClosed += Builder.CoordinatorLeases.VideoClosed;

            // The controller also hears of map view selection changes. BindDevices has already
            // added the navigator coordinator's handler to MapViewSelectionChanged, so this second
            // handler runs after it.
            Builder.CoordinatorViewer.VideoPlayerSelectionChanged += Builder.CoordinatorController.CoordinatorViewer_VideoPlayerSelectionChanged;
            Builder.CoordinatorViewer.MapViewSelectionChanged += Builder.CoordinatorController.CoordinatorViewer_MapViewSelectionChanged;
            // The viewer coordinator subscribes to its own LogExceptionHandle event, so raising
            // that event ends in its own LogException method.
            Builder.CoordinatorViewer.LogExceptionHandle += Builder.CoordinatorViewer.LogException;
            // Node selection in the navigator tree drives the viewer; the handler is named
            // Navigator_TreeViewNodesSelectedChanged while the event is NodesSelectionChanged.
            Builder.Navigator.NodesSelectionChanged += Builder.CoordinatorViewer.Navigator_TreeViewNodesSelectedChanged;
        }

        /// <summary>
        /// Subscribes to the data store coordinator's last-activity change events and to the tasks
        /// coordinator's firmware upload start.
        /// </summary>
        private void BindDataStore()
        {
            // The store is read from Builder once, so every subscription below goes to the same
            // instance.
            var dataStore = Builder.CoordinatorDataStore;
            // User activity changes and server connect and disconnect changes go to the main
            // coordinator.
            dataStore.LastActivityChangedUser += Builder.CoordinatorMain.CoordinatorDataStore_LastActivityChangedUser;
            dataStore.LastActivityChangedServerConnected += Builder.CoordinatorMain.LastActivityChanged_ServerConnected;
            dataStore.LastActivityChangedServerDisconnected += Builder.CoordinatorMain.LastActivityChanged_ServerDisconnected;
            // LastActivityChangedNotification has three subscribers, called in this order: viewer,
            // map control, notifier. An exception thrown by an earlier handler keeps the later
            // ones from running.
            dataStore.LastActivityChangedNotification += Builder.CoordinatorViewer.CoordinatorDataStore_LastActivityChangedNotification;
            dataStore.LastActivityChangedNotification += Builder.CoordinatorMapControl.CoordinatorDataStore_LastActivityChangedNotification;
            dataStore.LastActivityChangedNotification += Builder.Notifier.CoordinatorDataStore_LastActivityChangedNotification;
            // Each kind of tree content (device folders and cameras, groups, logical views, maps,
            // websites, access control panels) has its own change event, and all of them go to the
            // navigator coordinator.
            dataStore.LastActivityChangedFolderDeviceCamera += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityChangedFolderDeviceCamera;
            dataStore.LastActivityChangedGroup += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityChangedGroup;
            dataStore.LastActivityChangedLogicalViewAndFolder += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityChangedLogicalViewAndFolder;
            dataStore.LastActivityChangedMapFolderAndMap += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityChangedMapFolderAndMap;
            dataStore.LastActivityChangedWebSiteFolderAndWebSite += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityChangedWebSiteFolderAndWebSite;
            dataStore.LastActivityChangedAccessControlPanelAndFolder += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityChangedAccessControlPanelAndFolder;
            // The notification purge is handled by the navigator coordinator; the notifier is
            // subscribed here only to LastActivityChangedNotification.
            dataStore.LastActivityNotificationPurge += Builder.CoordinatorNavigator.CoordinatorDataStore_LastActivityNotificationPurge;
            // FirmwareUploadStarted is raised by the tasks coordinator, not the data store, yet it
            // is wired here along with the other navigator updates.
            Builder.CoordinatorTasks.FirmwareUploadStarted += Builder.CoordinatorNavigator.CoordinatorTasks_FirmwareUploadStarted;
        }
        /// <summary>
        /// The navigator events whose coordinator handlers have other names (Is*Allowed, *Delete*,
        /// the door-group operations), the device layer's diagnostics and disk analysis results,
        /// the viewer's selection changes and the device manager's found and added devices.
        /// </summary>
        private void BindDevices()
        {
            // Both locals are read from Builder once, so every subscription below goes to the same
            // navigator and coordinator instances.
            var navigator = Builder.Navigator;
            var coordinator = Builder.CoordinatorNavigator;
            navigator.DeviceProperties += coordinator.Navigator_DeviceProperties;
            // Event and handler names differ throughout this method (DeviceDiskAnalysis to
            // Navigator_DeviceRunDiskAnalysis, DeviceDeleteCameras to
            // Navigator_DeviceDeleteCamerasIp), so the wiring is best found by searching for the
            // handler's name.
            navigator.DeviceDiskAnalysis += coordinator.Navigator_DeviceRunDiskAnalysis;
            navigator.DeviceUploadFirmware += coordinator.Navigator_DeviceUploadFirmware;
            navigator.DeviceConfigurationUpload += coordinator.Navigator_DeviceConfigurationUpload;
            navigator.DeviceConfigurationDownload += coordinator.Navigator_DeviceConfigurationDownload;
            navigator.DeviceMoved += coordinator.Navigator_DeviceMoved;
            // Each *Allowed event here is paired with a Navigator_Is* handler with the same
            // subject.
            navigator.DeviceDraggingToVideoPlayerAllowed += coordinator.Navigator_IsDeviceDraggingToVideoPlayerAllowed;
            navigator.DeviceCameraCheck += coordinator.Navigator_DeviceCameraCheck;
            navigator.DeviceRunReport += coordinator.Navigator_DeviceRunReport;
            navigator.DeviceDeleteCameras += coordinator.Navigator_DeviceDeleteCamerasIp;
            navigator.DeviceHealthDiagnostics += coordinator.Navigator_DeviceRunHealthDiagnostics;
            navigator.DeviceNameEditingAllowed += coordinator.Navigator_IsDeviceNameEditingAllowed;
            navigator.DeviceRearrangingAllowed += coordinator.Navigator_IsDeviceRearrangingAllowed;
            navigator.DevicesShowDiagnostics += coordinator.Navigator_DevicesRunHealthDiagnostics;
            // ShowTriggerOutputs comes from the tree, but its handler carries the
            // NavigatorCaption_ prefix used for the panel's events.
            navigator.ShowTriggerOutputs += coordinator.NavigatorCaption_ShowTriggerOutputs;
            navigator.ShowDeviceNetworkStatistics += coordinator.Navigator_DeviceRunNetworkStatistics;
            navigator.EncoderAdd += coordinator.Navigator_EncoderAdd;
            // EncoderDelete is handled by the plural Navigator_EncodersDelete.
            navigator.EncoderDelete += coordinator.Navigator_EncodersDelete;
            navigator.EncoderConfiguration += coordinator.Navigator_EncoderConfiguration;
            navigator.EncoderProperties += coordinator.Navigator_EncoderProperties;
            navigator.CameraPanoramicConfigure += coordinator.Navigator_CameraPanoramicConfigure;
            navigator.CameraPanoramicDelete += coordinator.Navigator_CameraPanoramicDelete;
            navigator.CameraPanoramicProperties += coordinator.Navigator_CameraPanoramicProperties;
            navigator.CameraNameEditingAllowed += coordinator.Navigator_IsCameraNameEditingAllowed;
            // This handler is bound to the main tree here and to the map editor's tree on the next
            // line, so any change to it affects both trees.
            navigator.CameraDraggingToVideoPlayerAllowed += coordinator.Navigator_IsCameraDraggingToVideoPlayerAllowed;
            // The map editor's tree is a navigator of its own, whose cameras are dragged onto the map.
            Builder.CoordinatorFormMapConfigure.MapNavigator.Navigator.CameraDraggingToVideoPlayerAllowed += coordinator.Navigator_IsCameraDraggingToVideoPlayerAllowed;
            navigator.DeviceFolderRearrangingAllowed += coordinator.Navigator_IsDeviceFolderRearrangingAllowed;
            navigator.DeviceFolderMoved += coordinator.Navigator_DeviceFolderMoved;
            navigator.DeviceFolderAddFolder += coordinator.Navigator_DeviceFolderAddFolder;
            // The single and multiple device folder Remove events map to the DeleteFolder and
            // DeleteFolders handlers.
            navigator.DeviceFolderRemove += coordinator.Navigator_DeviceFolderDeleteFolder;
            navigator.DeviceFoldersRemove += coordinator.Navigator_DeviceFolderDeleteFolders;
            navigator.DeviceFolderAddDeviceManually += coordinator.Navigator_DeviceFolderAddDeviceManually;
            navigator.DeviceFolderAddDeviceFromList += coordinator.Navigator_DeviceFolderAddDeviceFromList;
            navigator.DeviceFolderNameEditingAllowed += coordinator.Navigator_IsDeviceFolderNameEditingAllowed;
            navigator.DeviceFolderTitleEdited += coordinator.Navigator_DeviceFolderTitleEdited;
            // The bulk server tasks from the tree go to handlers named Navigator_DevicesBulk*.
            navigator.ServerTasksBulkConfiguration += coordinator.Navigator_DevicesBulkDeviceConfiguration;
            navigator.ServerTasksBulkFirmwareUpload += coordinator.Navigator_DevicesBulkFirmwareUpload;
            // MapMarkerAlarmStatusUpdate is the only event in this method whose handler has the
            // Map_ prefix.
            navigator.MapMarkerAlarmStatusUpdate += coordinator.Map_MarkerStatusUpdate;
            navigator.MapFolderRemove += coordinator.Navigator_MapFolderDeleteFolder;
            navigator.MapFoldersRemove += coordinator.Navigator_MapFolderDeleteFolders;
            navigator.MapFolderTitleEditingAllowed += coordinator.Navigator_IsMapFolderTitleEditingAllowed;
            navigator.MapFolderRearrangingAllowed += coordinator.Navigator_IsMapFolderRearrangingAllowed;
            navigator.WebsiteRemove += coordinator.Navigator_WebsiteDeleteWebsite;
            navigator.WebsiteConfigure += coordinator.Navigator_WebsiteConfigureWebsite;
            navigator.WebsiteRearrangingAllowed += coordinator.Navigator_IsWebsiteRearrangingAllowed;
            navigator.WebsiteFolderRemove += coordinator.Navigator_WebsiteFolderDeleteFolder;
            navigator.WebsiteFoldersRemove += coordinator.Navigator_WebsiteFolderDeleteFolders;
            navigator.WebsiteFolderRearrangingAllowed += coordinator.Navigator_IsWebsiteFolderRearrangingAllowed;
            // The logical view events are renamed on the handler side: FolderAddFolder becomes
            // LogicalViewsAddFolder, AddView becomes LogicalViewAdd and Configure becomes
            // LogicalViewUpdate.
            navigator.LogicalViewFolderAddFolder += coordinator.Navigator_LogicalViewsAddFolder;
            navigator.LogicalViewFolderRemove += coordinator.Navigator_LogicalViewFolderDelete;
            navigator.LogicalViewFoldersRemove += coordinator.Navigator_LogicalViewFoldersDelete;
            navigator.LogicalViewAddView += coordinator.Navigator_LogicalViewAdd;
            navigator.LogicalViewDeleteView += coordinator.Navigator_LogicalViewDelete;
            navigator.LogicalViewConfigure += coordinator.Navigator_LogicalViewUpdate;
            navigator.LogicalViewRearrangingAllowed += coordinator.Navigator_IsLogicalViewRearrangingAllowed;
            navigator.LogicalViewFolderRearrangingAllowed += coordinator.Navigator_IsLogicalViewFolderRearrangingAllowed;
            navigator.AccessControlPanelTitleEditingAllowed += coordinator.Navigator_IsAccessControlPanelTitleEditingAllowed;
            navigator.AccessControlPanelRearrangingAllowed += coordinator.Navigator_IsAccessControlPanelRearrangingAllowed;
            navigator.AccessControlPanelFolderTitleEditingAllowed += coordinator.Navigator_IsAccessControlPanelFolderTitleEditingAllowed;
            navigator.AccessControlPanelFolderRearrangingAllowed += coordinator.Navigator_IsAccessControlPanelFolderRearrangingAllowed;
            // The door group commands go to handlers without the Navigator_ prefix. The Panels
            // node's events go to AllDoors*, a single panel's to Doors*, and a folder's to
            // AllFolderDoors*. AccessControlPanelsLockOutAllDoors and
            // AccessControlPanelLockOutAllDoors differ by one letter yet reach different handlers.
            navigator.AccessControlPanelsLockOutAllDoors += coordinator.AllDoorsLockout;
            navigator.AccessControlPanelsReinstateAllDoors += coordinator.AllDoorsReinstate;
            navigator.AccessControlPanelUnlockAllDoors += coordinator.DoorsUnlock;
            navigator.AccessControlPanelLockOutAllDoors += coordinator.DoorsLockOut;
            navigator.AccessControlPanelReinstateAllDoors += coordinator.DoorsReinstate;
            navigator.AccessControlPanelFolderLockOutAllDoors += coordinator.AllFolderDoorsLockout;
            navigator.AccessControlPanelFolderReinstateAllDoors += coordinator.AllFolderDoorsReinstate;
            // UserNameEdited is wired here, apart from the other user events in BindNavigator.
            navigator.UserNameEdited += coordinator.Navigator_UserNameEdited;

            // Diagnostics and disk analysis results from the HAL coordinator go to the navigator
            // coordinator, as do the device and camera configuration events below.
            Builder.CoordinatorHal.DiagnosticsRetrieved += coordinator.CoordinatorHal_DiagnosticsRetrieved;
            Builder.CoordinatorHal.DiskAnalysisRetrieved += coordinator.CoordinatorHal_DiskAnalysisResultsRetrieved;
            // The device configuration handlers are spelled inconsistently:
            // ConfigurationDeviceChanged maps to a handler of the same name, while its neighbours
            // map to DeviceConfiguration*. Match the handler name exactly when changing these
            // lines.
            Builder.CoordinatorHal.ConfigurationDeviceRetrieved += coordinator.DeviceConfigurationRetrieved;
            Builder.CoordinatorHal.ConfigurationDeviceChanging += coordinator.DeviceConfigurationChanging;
            Builder.CoordinatorHal.ConfigurationDeviceChanged += coordinator.ConfigurationDeviceChanged;
            Builder.CoordinatorHal.ConfigurationDeviceFileDownloaded += coordinator.DeviceConfigurationFileDownloaded;
            Builder.CoordinatorHal.ConfigurationDeviceFileUploaded += coordinator.DeviceConfigurationFileUploaded;
            // The camera configuration events follow the Retrieved, Changing, Changed pattern and
            // go to CameraConfiguration* handlers.
            Builder.CoordinatorHal.ConfigurationCameraRetrieved += coordinator.CameraConfigurationRetrieved;
            Builder.CoordinatorHal.ConfigurationCameraChanging += coordinator.CameraConfigurationChanging;
            Builder.CoordinatorHal.ConfigurationCameraChanged += coordinator.CameraConfigurationChanged;
            // Completion of a device report window is reported by the device report coordinator.
            Builder.CoordinatorDeviceReport.FormDeviceReportCompleted += coordinator.CoordinatorNavigator_DeviceReportCompleted;
            // Website selection in the viewer reaches only the navigator coordinator.
            Builder.CoordinatorViewer.WebsiteSelectionChanged += coordinator.CoordinatorViewer_WebsiteSelectionChanged;
            Builder.CoordinatorViewer.MapViewSelectionChanged += coordinator.Navigator_MapViewSelectionChanged;
            // These two publishers are reached through DeviceManager.Builder, not Builder. Its
            // coordinator and recording wizard must exist before Binder is built; otherwise this
            // line throws, the wizard subscription is skipped and BindViewer never runs.
            DeviceManager.Builder.CoordinatorDeviceManager.DeviceFound += coordinator.DeviceManager_DeviceUpdate;
            // A recorder added through the wizard ends in the navigator coordinator's
            // DeviceManager_DeviceAdded. A device the device manager finds ends in
            // DeviceManager_DeviceUpdate.
            DeviceManager.Builder.FormRecordingWizard.RecorderAdded += coordinator.DeviceManager_DeviceAdded;
        }
    }
}
