using System;

namespace FenvoBex.TruNav.Common
{
	/// <summary>
	/// [Serializable] enums without explicit numbers take their order as their value. Inserting or
	/// reordering members changes the numbers of every later member in stored or transmitted data,
	/// so new members are only appended.
	/// </summary>
	[Serializable]
	public enum AccessConntrolDoorCommand {
		Reinstate,
		Unlock,
		Lock,
		Open,
		Lockout
	}

	[Serializable]
	public enum AccessConntrolDoorState {
		Offline,
		Tampered,
		TamperedRequestToExit,
		TamperedAuxiliary,
		ForcedOpen,
		HeldOpen,
		Locked,
		Unlocked,
		LockedOut,
		// Open doors and doors between states.
		LockOut = LockedOut,
		Open,
		Opening,
		Closing,
		Locking,
		Unlocking
	}

	[Serializable]
	public enum AccessConntrolPanelState {
		Offline,
		Online,
		OnlineWithWarnings,
		OnlineWithErrors
	}

	[Serializable]
	public enum AccessConntrolReaderState {
		Offline,
		CardOnly,
		CardAndKeyboard,
		Disabled
  }

  [Serializable]
	public enum AccessControlDeviceType {
		Controller,
		Door,
		CardReader,
		ExpansionDevice,
		Other
	}
	
	/// <summary>
	/// "Unknown" refers to any device in the database whose device type
	/// is labeled "Access" but the actual panel type has not yet been discovered.
	/// </summary>
	[Serializable]
	public enum AccessControlPanelType
	{
		/// <summary>
		/// Unknown is 0, so an unset panel type defaults to it.
		/// </summary>
		Unknown,
		TruPortal,
		// Further panel kinds the client names.
		AccessControlPanel,
		Panel,
		Q7,
		StandAlone
	}

	/// <summary>
	/// Specifies an aspect ratio.
	/// </summary>
	[Serializable]
	public enum AspectRatio	{
		None,
		FourThree,
		SixteenNine
	}

	/// <summary>
	/// Specifies the audit events that describe how users interact with and change the system.
	/// </summary>
	[Serializable]
	public enum AuditEvents {
		All,
		Logon,
		Logoff,
		ConfigurationChange,
		VideoDownload,
		SnapshotExport,
		TriggerOutput,
		FirmwareUpload,
		DatabaseBackup,
		DatabaseRestore,
		PermissionChange,
		Map,
		WebSite,
		AccessControlPanel,
		LogicalView,
		// Further events the client writes to the audit history.
		AccessControlPanelAdd,
		AccessPanelConfigure,
		AlarmOut,
		ApplicationStop,
		AuditNavigatorWebsite,
		BackupDatabase,
		Configuration,
		DeviceConfig,
		DeviceConfigurationChanged,
		Event,
		Export,
		FirmwareUploaded,
		LogicalViewFolderAdd,
		Permission,
		RestoreDatabase,
		UserAdd,
		VideoExport,
		VideoExported
	}

	/// <summary>
	/// Specifies the password complexity tiers used in the app.
	/// </summary>
	[Serializable]
	public enum AuthenticationComplexityEnum	{
		Low,
		Medium,
		High
	}

	/// <summary>
	/// Specifies the codes the Authenticate method returns.
	/// </summary>
	[Serializable]
	public enum AuthenticationResult	{
		/// <summary>
		/// LoginError is 0, so an unset result never reads as a success.
		/// </summary>
		LoginError,
		AccountLocked,
		PasswordExpired,
		LoginSuccess
	}

	/// <summary>
	/// Specifies the authorization values the app uses.
	/// </summary>
	[Serializable]
	public enum AuthorizationCodeEnum	{
		/// <summary>
		/// Undefined is 0, so an unset code reads as Undefined rather than as NotAllowed or Denied.
		/// </summary>
		Undefined,
		NotAllowed,
		Allowed,
		Denied,
		// The client's names for the codes above.
		None = NotAllowed,
		Allow = Allowed,
		Authorized = Allowed,
		Yes = Allowed,
		YesPropagate = Allowed,
		Deny = Denied
	}

	/// <summary>
	/// Specifies how cameras will be ordered.
	/// </summary>
	[Serializable]
	public enum CameraOrder	{
		ByTitle,
		ByNumber,
		// The client's names: CCTV order is by camera number.
		CCTV = ByNumber,
		Title = ByTitle,
		Number = ByNumber
	}

	/// <summary>
	/// Specifies the type of camera.
	/// </summary>
	[Serializable]
	public enum CameraType
	{
		Brick,
		Dome,
		Panoramic
	}

	/// <summary>
	/// Specifies the response codes of the DatabaseConnector.CanConnectToDatabase method.
	/// </summary>
	[Serializable]
	public enum DatabaseConnectionResponseEnum	{
		/// <summary>
		/// Success is 0, the default value.
		/// </summary>
		Success,
		Fail,
		MaxConnected,
		AllowTransferWithoutAsking,
		MaxConnectedTransferNotAllowed
	}

	[Serializable]
	public enum DatabaseType	{
		SqLite,
		SqlServer,
		Remote,
		RemoteOffline,
		RemoteSecure,
		// The client's names: SQL Server through the server, and the offline stores.
		SQLite = SqLite,
		MsSql = Remote,
		None = RemoteOffline,
		OfflineSQLite = RemoteOffline,
		XML = RemoteOffline,
		XmlBackup = RemoteOffline,
		MSAccess100 = RemoteOffline
	}

	/// <summary>
	/// Specifies the response code.
	/// </summary>
	[Serializable]
	public enum DeviceResponseEnum	{
		/// <summary>
		/// Succeeded is 0, so an unset response reads as success.
		/// </summary>
		Succeeded,
		Failed,
		IncorrectDeviceType,
		MaxConnectionsReached,
		DuplicateDevice,
		AuthenticationFailed,
		Timedout,
		ProxyError,
		SocketConnectFailed
	}

	/// <summary>
	/// Specifies the types of diagnostics for a given device.
	/// </summary>
	[Serializable]
	public enum DiagnosticTypeEnum	{
		/// <summary>
		/// The _Separator members are heading entries that group the diagnostics listed after them.
		/// Member order is the numeric value, so keep it unchanged.
		/// </summary>
		_RlmDateTime,
		ConnectedStatus,
		NetworkInfo_Separator,
		IPAddress,
		MACAddress,
		SystemInfo_Separator,
		ModelName,
		SerialNumber,
		SWVersion,
		CurrentTime,
		SystemHealthInfo_Separator,
		SystemHealth,
		SystemTemperatureCelsius,
		SystemTemperatureFahrenheit,
		DiskHealth,
		DiskTemperaturesCelsius,
		DiskTemperaturesFahrenheit,
		DiskCapacity,
		FanStatus,
		CurrentVideoLossMap,
		CurrentAlarmMap,
		NoOfConnections,
		RecordStatus,
		RecordStartTime,
		RecordEndTime,
		RecordTimeLeft,
		NoOfDaysStored,
		RecordDuration,
		PowerOnDuration,
		ArchiveStatus,
		ArchiveTimeLeft,
		LastPolling
	}

	/// <summary>
	/// Specifies the titles for each diagnostic type.
	/// </summary>
	[Serializable]
	public enum DiagnosticTypeTitleEnum
	{
		HostName,
		IPAddress,
		SubnetMask,
		Gateway,
		MACAddress,
		NicName,
		NicType,
		EquipmentName,
		ModelName,
		SerialNumber,
		EquipmentHardwareRevision,
		SWVersion,
		EquipmentBuildTime,
		CurrentTime,
		EquipmentMemorySize,
		CpuCount,
		PowerSupplyCount,
		_RlmDateTime,
		ConnectedStatus,
		PowerOnDuration,
		FanStatus,
		SystemTemperatureCelsius,
		SystemTemperatureFahrenheit,
		DiskHealth,
		DiskTemperaturesCelsius,
		DiskTemperaturesFahrenheit,
		DiskCapacity,
		Voltages,
		SystemHealth,
		NoOfConnections,
		CurrentVideoLossMap,
		CurrentAlarmMap,
		RecordStatus,
		RecordStartTime,
		RecordEndTime,
		RecordTimeLeft,
		NoOfDaysStored,
		RecordDuration,
		ArchiveStatus,
		ArchiveTimeLeft,
		LastPolling,
		LogicalDiskCount,
		LdVolumeNames,
		LdDeviceNames,
		LdDiskNumbers,
		LdSerialNumbers,
		LdTotalSpaces,
		LdFreeSpaces,
		PhysicalDiskCount,
		PdDiskSizes,
		PdModelNames,
		PdPartitionCounts
	}

	/// <summary>
	/// Specifies the types nodes that can exist in the TruPortal Navigator archive.
	/// </summary>
	[Serializable]
	public enum DirectoryNodeType	{
		Server,
		DeviceFolder,
		Device,
		Camera,
		MapFolder,
		Map,
		WebsiteFolder,
		Website,
		AccsessControlPanelFolder,
		AccsessControlPanel,
		AccsessControlPanelDoor,
		LogicalViewFolder,
		LogicalView,
		Undefined,
		// The client's names for the node types above.
		Root = Server,
		System = Server,
		FolderRoot = Server,
		Management = Server,
		ganSystemController = Server,
		All = Undefined,
		None = Undefined,
		Folder = DeviceFolder,
		FolderDevice = DeviceFolder,
		ganRecorder = Device,
		ganCamera = Camera,
		PanoramicCamera = Camera,
		MapDirectory = MapFolder,
		MapItem = Map,
		WebFolder = WebsiteFolder,
		FolderWebsite = WebsiteFolder,
		WebsiteDirectory = WebsiteFolder,
		WebPage = Website,
		WebSite = Website,
		WebsiteItem = Website,
		AccessControlDirectory = AccsessControlPanelFolder,
		AccessControlPanelFolder = AccsessControlPanelFolder,
		FolderAccessControlPanel = AccsessControlPanelFolder,
		AccessControlPanel = AccsessControlPanel,
		AccessControlItem = AccsessControlPanel,
		Panel = AccsessControlPanel,
		AccessControlDoor = AccsessControlPanelDoor
	}

	/// <summary>
	/// Specifies the possible disk health.
	/// </summary>
	[Serializable]
	[Flags()]
	public enum DiskHealthEnum	{
		/// <summary>
		/// Each value is a single bit, so states combine; for example, Unhealthy | Failed is 6. No
		/// member is zero, so default(DiskHealthEnum) matches no named value.
		/// </summary>
		Normal = 1,
		Unhealthy = 2,
		Failed = 4,
		NoHardDisk = 8
	}

	/// <summary>
	/// Specifies the model of joystick.
	/// </summary>
	[Serializable]
	public enum JoystickType
	{
		TVK200,
		TVK400,
		NSI_CST100,
		Other,
		// The client's names for the joysticks above.
		Tvk200 = TVK200,
		Tvk400 = TVK400,
		NSICST100 = NSI_CST100
	}

  /// <summary>
  /// Diffrent options of layout that will appear in the layout drop down in bottom toolbar of viewer
  /// </summary>
  [Serializable]
  public enum LayoutMode
  {
    /// <summary>
    /// The numeric value follows the declaration order. A new layout is added at the end so
    /// existing values keep their meaning.
    /// </summary>
    Grid1,
    Grid4,
    Grid9,
    Grid16,
    Grid25,
    CustomTileLayout,
    Tiles02_Horizontal,
    Tiles02_Vertical,
    Tiles03_Horizontal,
    Tiles03_Vertical,
    Tiles04_Horizontal,
    Tiles12_1,
    Tiles14_1,
    Tiles20_1,
    Tiles21_1,
    Tiles05_1,
    Tiles05_2,
    Tiles09_1,
    Tiles09_2,
    Tiles13_1,
    Tiles13_2,
		// The client's names for the layouts above, by their tiles.
		OneByOne = Grid1,
		One = Grid1,
		Single = Grid1,
		Layout1_1 = Grid1,
		TwoByTwo = Grid4,
		Four = Grid4,
		Layout2x2_4 = Grid4,
		ThreeByThree = Grid9,
		Layout3x3 = Grid9,
		FourByFour = Grid16,
		Layout4x4 = Grid16,
		Layout16 = Grid16,
		Tile16x9 = Grid16,
		FiveByFive = Grid25,
		TwoByOne = Tiles02_Horizontal,
		Layout1_1_2 = Tiles02_Horizontal,
		OneByTwo = Tiles02_Vertical,
		ThreeByOne = Tiles03_Horizontal,
		OneByThree = Tiles03_Vertical,
		OneByFour = Tiles04_Horizontal,
		OneByFive = Tiles05_1,
		PlusFive = Tiles05_2,
		OneByNine = Tiles09_1,
		FiveByOnePlusNine = Tiles09_2,
		FourByThree = Tiles12_1,
		OneByTwelve = Tiles13_1,
		OneByThirteen = Tiles13_2,
		TwoByOnePlusTwelve = Tiles14_1,
		OneByTwenty = Tiles20_1,
		TwoByOnePlusTwenty = Tiles21_1,
		OnePlusSeven = 21
  };

  /// <summary>
  /// Specifies the ability to transfer permissions to a user
  /// </summary>
  [Serializable]
  public enum LeaseTransferAcceptResult
  {
    UserAllowed,
    UserDenied,
    UserTimedOut,
    WaitingForResponse,
		// The client's names for the answers above, and an empty answer.
		Allow = UserAllowed,
		Deny = UserDenied,
		RequestRejected = UserDenied,
		Timeout = UserTimedOut,
		NotResponded = WaitingForResponse,
		NilResult
  }
  
	[Serializable]
	[Flags()]
	public enum LicenseStatus	{
		/// <summary>
		/// Statuses combine as bits; for example, Permanent | Expired is 66. None is 0, so
		/// HasFlag(None) is true for every value.
		/// </summary>
		None = 0,
		PreEvaluation = 1,
		Permanent = 2,
		Evaluating = 4,
		Invalid = 8,
		ProductInvalid = 16,
		VersionInvalid = 32,
		Expired = 64,
		Tampered = 128,
		MachineInvalid = 256,
		NeedsActivation = 512,
		ExceededAllowedInstances = 1024,
		// The client's names for the states above, and states only the client shows.
		NotFound = None,
		IsPreEvaluation = PreEvaluation,
		IsPermanent = Permanent,
		IsEvaluating = Evaluating,
		IsInvalid = Invalid,
		IsExpired = Expired,
		IsLocked = Tampered,
		IsNotActivated = NeedsActivation,
		IsActive = 2048,
		IsExpiringSoon = 4096,
		IsKeyInvalid = 8192,
		IsNotEvaluated = 16384,
		IsRejected = 32768
	}

	[Serializable]
	[Flags()]
	public enum LicensedFeatures	{
		/// <summary>
		/// Pro is the only bit, so any nonzero value other than 1 names no feature.
		/// </summary>
		Pro = 1
	}

	[Serializable]
	[Flags()]
	public enum LicensedRegion	{
		/// <summary>
		/// NonAmericas is 0, so HasFlag(NonAmericas) is true even for Americas. Test NonAmericas by
		/// equality instead.
		/// </summary>
		NonAmericas = 0,
		Americas = 1
	}

	/// <summary>
	/// Specifies the log level.
	/// </summary>
	[Serializable]
	public enum LogLevel	{
		/// <summary>
		/// Off is 0, and the levels rise in verbosity; Info is the highest.
		/// </summary>
		Off,
		Error,
		Warning,
		Info,
		// The client's level for errors it also shows in the status bar.
		Critical
	}

	/// <summary>
	/// Specifies the notifier sounds.
	/// </summary>
	[Serializable]
	public enum NotifierSoundType	{
		None,
		Beep,
		Hand,
		Exclamation,
		Asterisk,
		BusHorn,
		DiveHorn,
		Buzzer,
		// The client's names for the sounds above.
		HandSound = Hand,
		BatteryCritical = Exclamation,
		Info = Asterisk,
		DiversHorn = DiveHorn
	}

	[Serializable]
	public enum PasswordChallengeQuestion
	{
		/// <summary>
		/// Numbering starts at 1, so 0 (the default) is not a question. The remaining members
		/// follow on as 2 to 5.
		/// </summary>
		MothersMaidenName = 1,
		CityBorn,
		ChildhoodStreetName,
		ElementarySchoolName,
		FavoritePlaceAsChild,
	}
	/// <summary>
	/// Specifies all of the effective permissions a user could have in the entire application.
	/// </summary>
	[Serializable]
	[Flags()]
	public enum PermissionCodeEnum
	{
		/// <summary>
		/// Every member has an explicit number. A new permission takes the next unused number, and
		/// existing numbers are never moved or reused. The values are sequential, not powers of
		/// two, so combining members with | produces another member's number rather than a set.
		/// </summary>
		None = 0,
		ConfigureServer = 1,
		ManagerUsersPermissions = 2,
		ManageDeviceFolders = 3,
		ManageDevices = 4,
		ViewDeviceDiagnostics = 5,
		ViewNotifications = 6,
		AcknowledgeNotifications = 7,
		WatchPlaybackVideo = 8,
		WatchVideoHBW = 9,
		ExportVideo = 10,
		ViewDiskAnalysis = 11,
		WatchLiveVideo = 12,
		PanTiltZoom = 13,
		TriggerOutputs = 14,
		ViewMaps = 15,
		ManageMaps = 16,
		WatchPlaybackVideoHBW = 17,
		ViewWebsite = 18,
		ManageWebsite = 19,
		ConfigureClient = 20,
		ManageAccessControlPanel = 21,
		OperateAccessControlPanel = 22,
		ManageAccessNotifications = 23,
		// The client's names for the permissions above; each stands for the permission it is set to.
		Undefined = None,
		ManageServerSettings = ConfigureServer,
		SystemSettings = ConfigureServer,
		SystemSetup = ConfigureServer,
		EditProvisioning = ConfigureServer,
		BackupExport = ConfigureServer,
		RenewChallengeCode = ConfigureServer,
		ResetIpDriver = ConfigureServer,
		Write = ConfigureServer,
		ManageUsers = ManagerUsersPermissions,
		ManageAccounts = ManagerUsersPermissions,
		ManageUsersAndPermission = ManagerUsersPermissions,
		ViewGroups = ManagerUsersPermissions,
		AddSubGroup = ManagerUsersPermissions,
		ModifyGroup = ManagerUsersPermissions,
		DeleteGroup = ManagerUsersPermissions,
		Edit = ManageDeviceFolders,
		Modify = ManageDeviceFolders,
		LogicalView_Create = ManageDeviceFolders,
		LogicalView_Modify = ManageDeviceFolders,
		RunManagementEdit = ManageDeviceFolders,
		AddDevice = ManageDevices,
		CanAddDevice = ManageDevices,
		ConfigureDevice = ManageDevices,
		DeleteDevice = ManageDevices,
		DeviceManage = ManageDevices,
		DeviceManager = ManageDevices,
		ModifyDevice = ManageDevices,
		ModifyDeviceAndCameras = ManageDevices,
		ModifyDevicesAndCameras = ManageDevices,
		ManageEquipment = ManageDevices,
		RecorderAdd = ManageDevices,
		RefreshDevice = ManageDevices,
		RevertToFactoryDefault = ManageDevices,
		UpgradeDevice = ManageDevices,
		FileTransfer = ManageDevices,
		Camera_Modify = ManageDevices,
		Camera_Update = ManageDevices,
		PanoramicCamera_Modify = ManageDevices,
		PanoramicCamera_Update = ManageDevices,
		AssignCamerasToPanoramicCameras = ManageDevices,
		ConfigureEvents = ManageDevices,
		permRecorderConfigSetup = ManageDevices,
		permRecorderConfigSystemUpdates = ManageDevices,
		ViewDeviceRemoval = ManageDevices,
		ViewAsSuperDevice = ManageDevices,
		RunHealthAndDiagnostics = ViewDeviceDiagnostics,
		ViewEquipment = ViewDeviceDiagnostics,
		RunManagementView = ViewDeviceDiagnostics,
		ViewQCReview = ViewDeviceDiagnostics,
		SearchEventLogs = ViewNotifications,
		SearchPlaybackVideo = WatchPlaybackVideo,
		WatchPlayback = WatchPlaybackVideo,
		Playback = WatchPlaybackVideo,
		VideoPlaybackView = WatchPlaybackVideo,
		FindVideo = WatchPlaybackVideo,
		Camera_Search = WatchPlaybackVideo,
		WatchLiveMainStreamVideo = WatchVideoHBW,
		Camera_Export = ExportVideo,
		PanoramicCamera_Export = ExportVideo,
		DiskAnalysis = ViewDiskAnalysis,
		PreviewLiveVideo = WatchLiveVideo,
		WatchLive = WatchLiveVideo,
		WatchLive1Stream = WatchLiveVideo,
		Camera_View = WatchLiveVideo,
		Read = WatchLiveVideo,
		ViewDevices = WatchLiveVideo,
		AccessToTreeview = WatchLiveVideo,
		ControlPanTilt = PanTiltZoom,
		PtzControlPresetTourControl = PanTiltZoom,
		permTriggerAlarms = TriggerOutputs,
		permManageDigitalIO = TriggerOutputs,
		MapView = ViewMaps,
		CoordinatorViewMap = ViewMaps,
		ConfigureMaps = ManageMaps,
		DeleteMap = ManageMaps,
		ModifyMap = ManageMaps,
		Map_Modify = ManageMaps,
		MapFolder_Modify = ManageMaps,
		Root_Modify_Maps = ManageMaps,
		OperateMaps = ManageMaps,
		WatchPlaybackMainStreamVideo = WatchPlaybackVideoHBW,
		ViewWebsites = ViewWebsite,
		Root_View_Websites = ViewWebsite,
		ManageWebsites = ManageWebsite,
		ModifyWebsite = ManageWebsite,
		ModifyWebsiteGroup = ManageWebsite,
		DeleteWebsiteGroup = ManageWebsite,
		WebPageRootAdd = ManageWebsite,
		WebSiteModifyTopLevel = ManageWebsite,
		WebSiteReorder = ManageWebsite,
		WebsiteFolder_Modify = ManageWebsite,
		Website_Modify = ManageWebsite,
		ManageClientSettings = ConfigureClient,
		UserSettings = ConfigureClient,
		AccessControlModifiy = ManageAccessControlPanel,
		AccessControlPanelFolder_Modify = ManageAccessControlPanel,
		AccessControlPanelRootAdd = ManageAccessControlPanel,
		AddPanel = ManageAccessControlPanel,
		DeletePanel = ManageAccessControlPanel,
		ModifyPanel = ManageAccessControlPanel,
		ManageAccessControlPanels = ManageAccessControlPanel,
		PanelInitialization = ManageAccessControlPanel,
		Root_Configure_AccessControlPanel = ManageAccessControlPanel,
		AcViewSettings = ManageAccessControlPanel,
		AccessControlDoorLockoutOrReinstate = OperateAccessControlPanel,
		AccessControlPanel_Modify_LockState = OperateAccessControlPanel,
		AccessControlPanel_Refresh_All = OperateAccessControlPanel,
		Root_Modify_AccessControlPanelLockState = OperateAccessControlPanel,
		DragDoorToVideoPlayer = OperateAccessControlPanel,
		ViewAccessControlPanels = OperateAccessControlPanel,
		CoordinatorViewPanel = OperateAccessControlPanel,
		AccessView = OperateAccessControlPanel,

	}

	/// <summary>
	/// Specifies the permission models.
	/// </summary>
	[Serializable]
	public enum PermissionDisplayView
	{
		Simple,
		Advanced,
		// Legacy and central show the simple model, hybrid and distributed the advanced one.
		Legacy = Simple,
		Central = Simple,
		Hybrid = Advanced,
		Distributed = Advanced
	}

	/// <summary>
	/// Specifies the app permission model.
	/// </summary>
	[Serializable]
	public enum PermissionsModelEnum	{
		Simple,
		Advanced,
		// Legacy is the simple model; hybrid and distributed are the advanced one, with groups.
		LEGACY = Simple,
		HYBRID = Advanced,
		Distributed = Advanced
	}

	/// <summary>
	/// Specifies the status of a scheduled task.
	/// </summary>
	[Serializable]
	public enum ScheduledTaskStatusEnum	{
		/// <summary>
		/// Members are in alphabetical order, so numeric order is not the order a task moves
		/// through.
		/// </summary>
		Cancelled,
		CancelRequested,
		Failed,
		InProgress,
		Pending,
		Successful,
		// The client's names for the states above.
		Canceled = Cancelled,
		Cancelling = CancelRequested,
		New = Pending,
		Scheduled = Pending,
		Processing = InProgress,
		DownloadingVideo = InProgress
	}

	/// <summary>
	/// Specifies the types of tasks that can be scheduled.
	/// </summary>
	[Serializable]
	public enum ScheduledTaskTypeEnum	{
		VideoExport,
		BulkConfig,
		FirmwareUpload,
		DatabaseBackUp,
		DatabaseRestore,
		// The client's names for the tasks above.
		BulkConfiguration = BulkConfig,
		DatabaseBackup = DatabaseBackUp
	}

  [Serializable]
  public enum ServerExceptionType
  {
    Generic,
    Authentication,
    DuplicateItem,
    ServerNotFound
  }

	[Serializable]
	public enum ServiceType	{
		TruNavService,
		Ntp,
		// The device service that reads the licence.
		Hikvision
	}

	/// <summary>
	/// Specifies the stream types which the app uses.
	/// </summary>
	[Serializable]
	public enum StreamType	{
		Primary,
		Alternate
	}

  /// <summary>
  /// Specifies the task statuses the app uses.
  /// </summary>
  [Serializable]
  public enum TaskStatus
  {
    /// <summary>
    /// Timedout and Cancelled come before ConnectingToDevice, so numeric order is not progress
    /// order.
    /// </summary>
    Pending,
    InProgress,
    CompletedSuccessful,
    Failed,
    Timedout,
    Cancelled,
    ConnectingToDevice,
    ConnectedToDevice
  }

	[Serializable]
	public enum TemperatureType
	{
		Metric,
		English
	}
}
