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
		LockedOut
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
		TruPortal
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
		LogicalView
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
		Denied
	}

	/// <summary>
	/// Specifies how cameras will be ordered.
	/// </summary>
	[Serializable]
	public enum CameraOrder	{
		ByTitle,
		ByNumber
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
		RemoteSecure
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
		Undefined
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
		Other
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
    Tiles13_2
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
    WaitingForResponse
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
		ExceededAllowedInstances = 1024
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
		Info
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
		Buzzer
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

	}

	/// <summary>
	/// Specifies the permission models.
	/// </summary>
	[Serializable]
	public enum PermissionDisplayView
	{
		Simple,
		Advanced
	}

	/// <summary>
	/// Specifies the app permission model.
	/// </summary>
	[Serializable]
	public enum PermissionsModelEnum	{
		Simple,
		Advanced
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
		Successful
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
		DatabaseRestore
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
		Ntp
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
