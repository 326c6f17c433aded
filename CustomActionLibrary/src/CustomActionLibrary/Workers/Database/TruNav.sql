-- The blank TruNav.db (built at build time with the sqlite3 shell and embedded as
-- CustomActionLibrary.Workers.Database.TruNav.db, which Sqlite.CreateBlankDatabase copies).
-- Schema at the latest version: the tables the upgrade steps in Sqlite.cs create are as they write them, the
-- others as DataAdapter's SQL and the DataStore use them. Seed: the hidden system account (user 1), the
-- administrator (user 2), the permission and notification type codes, their rights and the server settings.
PRAGMA page_size = 4096;
PRAGMA encoding = 'UTF-16le';

CREATE TABLE [DeviceFolder] ([DeviceFolderId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE[Device](DeviceId integer PRIMARY KEY AUTOINCREMENT NOT NULL, DeviceFolderId  integer, Title nvarchar(100) NOT NULL COLLATE NOCASE, DeviceAddress  nvarchar(255) NOT NULL COLLATE NOCASE, Port integer NOT NULL, DeviceTypeCode varchar(25) NOT NULL COLLATE NOCASE, DeviceFirmwareCode  varchar(20) NOT NULL COLLATE NOCASE, DeviceFirmwareDateTime  datetime NOT NULL DEFAULT '1970-01-01', SerialNumber  varchar(50) NOT NULL COLLATE NOCASE DEFAULT '', ConnectionStreamingTypeCode varchar(25) NOT NULL COLLATE NOCASE, ChannelCount  integer NOT NULL, EtherNetUsername  nvarchar(64) COLLATE NOCASE, EtherNetPassword  nvarchar(64) COLLATE NOCASE, ModelName nvarchar(100) NOT NULL COLLATE NOCASE, ContactName nvarchar(64) COLLATE NOCASE, ContactPhone  varchar(20) COLLATE NOCASE, ContactStreet nvarchar(128) COLLATE NOCASE, ContactCity  nvarchar(128) COLLATE NOCASE, ContactState_Province  nvarchar(25) COLLATE NOCASE, ContactPostalCode  varchar(12) COLLATE NOCASE, ContactRegion_Country  varchar(25) COLLATE NOCASE, Notes nvarchar(1000) COLLATE NOCASE, Settings nvarchar COLLATE NOCASE, IsVerified  bit, ParentDeviceId  integer, _Active  smallint NOT NULL, _RlmUserName nvarchar(64) NOT NULL COLLATE NOCASE, _RlmDateTime  datetime NOT NULL, DeviceInfo nvarchar(1000) COLLATE NOCASE, MacAddress varchar(20) COLLATE NOCASE, FOREIGN KEY([DeviceFolderId]) REFERENCES[DeviceFolder]([DeviceFolderId]) );
CREATE TABLE [Camera] ([CameraId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [DeviceId] integer NOT NULL, [CameraNumber] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Type] nvarchar(50) COLLATE NOCASE, [Address] nvarchar(255) COLLATE NOCASE, [Port] integer, [Manufacturer] nvarchar(50) COLLATE NOCASE, [Model] nvarchar(100) COLLATE NOCASE, [UserName] nvarchar(64) COLLATE NOCASE, [Password] nvarchar(64) COLLATE NOCASE, [Settings] nvarchar COLLATE NOCASE, [IsIp] smallint, [PTZEnabled] smallint, [Visible] smallint, [IsLicensed] smallint, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL, [CameraInfo] nvarchar(200) COLLATE NOCASE);
CREATE TABLE [CameraCheck] (CameraCheckId integer PRIMARY KEY AUTOINCREMENT NOT NULL, DeviceId integer NOT NULL, CameraId integer NOT NULL, UserId integer NOT NULL, ReferenceImage BLOB NULL, LastModifyDate datetime, FOREIGN KEY ([DeviceId]) REFERENCES [Device]([DeviceId]), FOREIGN KEY ([CameraId]) REFERENCES [Camera]([CameraId]), FOREIGN KEY ([UserId]) REFERENCES [User]([UserId]));
CREATE TABLE [Diagnostic] ([DiagnosticId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [DeviceId] integer NOT NULL, [ConnectedStatus] smallint, [ArchiveStatus] bit, [AttemptNo] integer, [CpuCount] integer, [PowerSupplyCount] integer, [PhysicalDiskCount] integer, [LogicalDiskCount] integer, [NoOfDaysStored] integer, [ResponseVersion] nvarchar, [RecordStatus] nvarchar, [RecordDuration] nvarchar, [RecordTimeLeft] nvarchar, [ArchiveDuration] nvarchar, [ArchiveTimeLeft] nvarchar, [CurrentTime] nvarchar, [PowerOnDuration] nvarchar, [SWVersion] nvarchar, [DiskCapacity] nvarchar, [CurrentAlarmMap] nvarchar, [CurrentVideoLossMap] nvarchar, [HistoryAlarmMap] nvarchar, [HistoryVideoLossMap] nvarchar, [DiskHealth] nvarchar, [DiskTemperaturesCelsius] nvarchar, [DiskTemperaturesFahrenheit] nvarchar, [FanStatus] nvarchar, [Voltages] nvarchar, [SystemHealth] nvarchar, [SystemTemperatureCelsius] nvarchar, [SystemTemperatureFahrenheit] nvarchar, [NoOfConnections] nvarchar, [PlayStatus] nvarchar, [DHCPExpirationDate] nvarchar, [DDNSUpdateStatus] nvarchar, [DDNSUpdateDate] nvarchar, [HostName] nvarchar, [IPAddress] nvarchar, [SubnetMask] nvarchar, [Gateway] nvarchar, [MACAddress] nvarchar, [NicName] nvarchar, [NicType] nvarchar, [EquipmentName] nvarchar, [ModelName] nvarchar, [SerialNumber] nvarchar, [EquipmentHardwareRevision] nvarchar, [EquipmentBuildTime] nvarchar, [EquipmentMemorySize] nvarchar, [RecordStartTime] nvarchar, [RecordEndTime] nvarchar, [PdModelNames] nvarchar, [PdDiskSizes] nvarchar, [PdPartitionCounts] nvarchar, [LdDeviceNames] nvarchar, [LdDiskNumbers] nvarchar, [LdFreeSpaces] nvarchar, [LdTotalSpaces] nvarchar, [LdVolumeNames] nvarchar, [LdSerialNumbers] nvarchar, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [PtzPresets] ([PtzPresetId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [CameraId] integer NOT NULL, [PresetNumber] integer NOT NULL, [PresetName] nvarchar(100) COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [PtzSequences] ([PtzSequenceId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [CameraId] integer NOT NULL, [SequenceName] nvarchar(100) COLLATE NOCASE, [Enabled] bit, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [PtzSequencePresets] ([PtzSequencePresetId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [SequenceId] integer NOT NULL, [PresetId] integer NOT NULL, [PresetOrder] integer, [DwellSeconds] integer, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);

CREATE TABLE[User](UserId integer PRIMARY KEY AUTOINCREMENT NOT NULL, UserName  varchar(128) NOT NULL COLLATE NOCASE, PasswordHash  nvarchar(128) NOT NULL COLLATE NOCASE, ChallengeQuestionID  integer, ChallengeAnswer nvarchar(128) COLLATE NOCASE, FailedLoginCount integer NOT NULL DEFAULT 0, AccountStatusCode varchar(25) NOT NULL COLLATE NOCASE DEFAULT 1, IsTempUserName  smallint NOT NULL, IsTempPassword  smallint NOT NULL, FirstName nvarchar(50) NOT NULL COLLATE NOCASE, LastName  nvarchar(50) NOT NULL COLLATE NOCASE, Email  varchar(128) NOT NULL COLLATE NOCASE, Phone  varchar(30) COLLATE NOCASE, PhoneExt varchar(6) COLLATE NOCASE, ConnectionPriority  integer, PreviousPasswordHash nvarchar(192) NOT NULL COLLATE NOCASE, ExpiryDate   datetime, Comments  nvarchar(1000) COLLATE NOCASE, SystemAccount  smallint NOT NULL DEFAULT 0, _Active  smallint NOT NULL, _RlmUserName  nvarchar(64) NOT NULL COLLATE NOCASE, _RlmDateTime  datetime NOT NULL, IsLoggedIn smallint, LastSeen datetime, IsForceLoggedOut smallint Default 0);
CREATE TABLE [UserState] ([UserStateId] integer PRIMARY KEY NOT NULL, [UserId] integer NOT NULL, [Key] nvarchar(64) NOT NULL COLLATE NOCASE, [Data] nvarchar COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_Active] smallint NOT NULL, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [ServerState] ([ServerStateId] integer PRIMARY KEY NOT NULL, [Key] nvarchar(64) NOT NULL COLLATE NOCASE, [Data] nvarchar COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_Active] smallint NOT NULL, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [CustomView] ([CustomViewId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [ViewSettingsXml] nvarchar COLLATE NOCASE, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [ScheduledTask] ([ScheduledTaskId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserId] integer NOT NULL, [ScheduledTaskStatusCode] varchar(25) COLLATE NOCASE, [StatusMessage] nvarchar COLLATE NOCASE, [ScheduledTaskTypeCode] varchar(50) COLLATE NOCASE, [ScheduledTime] datetime, [StartTime] datetime, [EndTime] datetime, [ParametersXml] nvarchar COLLATE NOCASE, [MachineId] guid, [MachineName] nvarchar(64) COLLATE NOCASE, [RemoveTaskOnCompleted] smallint, [FailureReason] nvarchar COLLATE NOCASE, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [UserGroup] ([UserGroupId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [Name] nvarchar(100) NOT NULL COLLATE NOCASE, [ConnectionPriority] integer, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [UserGroupMember] ([UserGroupMemberId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserGroupId] integer NOT NULL, [UserId] integer NOT NULL, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [Permission] ([PermissionCode] varchar(50) PRIMARY KEY NOT NULL COLLATE NOCASE);
CREATE TABLE [UserRightDirectory] ([UserRightDirectoryId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserId] integer NOT NULL, [DirectoryNodeTypeCode] varchar(50) NOT NULL COLLATE NOCASE, [DirectoryNodeId] integer NOT NULL, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [UserRightPermission] ([UserRightPermissionId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserRightDirectoryId] integer NOT NULL, [PermissionCode] varchar(50) NOT NULL COLLATE NOCASE, [Allowed] smallint NOT NULL, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [UserGroupRightDirectory] ([UserGroupRightDirectoryId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserGroupId] integer NOT NULL, [DirectoryNodeTypeCode] varchar(50) NOT NULL COLLATE NOCASE, [DirectoryNodeId] integer NOT NULL, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [UserGroupRightPermission] ([UserGroupRightPermissionId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserGroupRightDirectoryId] integer NOT NULL, [PermissionCode] varchar(50) NOT NULL COLLATE NOCASE, [Allowed] smallint NOT NULL, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [LeaseDevice] ([LeaseDeviceId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [DeviceId] integer NOT NULL, [UserId] integer NOT NULL, [ClientId] guid NOT NULL, [ConnectionType] integer NOT NULL, [ConnectionPriority] integer, [HeartBeat] datetime, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [LeaseCamera] ([LeaseCameraId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [LeaseDeviceId] integer NOT NULL, [CameraId] integer NOT NULL, [ConnectionType] integer NOT NULL, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [LeaseTransferRequest] ([LeaseTransferRequestId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [LeaseDeviceId] integer NOT NULL, [RequestUserId] integer NOT NULL, [RequestMessage] nvarchar COLLATE NOCASE, [ResponseMessage] nvarchar COLLATE NOCASE, [ForceTransfer] smallint, [TransferAccepted] smallint, [_Active] smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [NotificationType] ([NotificationTypeCode] varchar(50) PRIMARY KEY NOT NULL COLLATE NOCASE);
CREATE TABLE[NotificationHistory]([NotificationHistoryId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [DeviceId] integer NOT NULL, [CameraId] integer, [IsDeviceNotification] bit NOT NULL DEFAULT 1, [NotificationTypeCode]  varchar(50) NOT NULL COLLATE NOCASE, [StartDateTime] datetime NOT NULL, [EndDateTime] datetime, [Indexes] nvarchar(100) COLLATE NOCASE, [ClipIndex] integer, [IsAcknowledged] bit NOT NULL DEFAULT 0, [AcknowledgedBy]  integer, [_Active]  smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL, [Message]  varchar(50) COLLATE NOCASE, [PortInputs]  nvarchar(100) COLLATE NOCASE, [PortOutputs] nvarchar(100) COLLATE NOCASE , FOREIGN KEY([CameraId])  REFERENCES[Camera]([CameraId]), FOREIGN KEY ([NotificationTypeCode]) REFERENCES[NotificationType]([NotificationTypeCode]), FOREIGN KEY ([AcknowledgedBy]) REFERENCES[User]([UserId]) );
CREATE INDEX IF NOT EXISTS Timestamp on NotificationHistory(_RlmDateTime);
CREATE TABLE [AuditHistory] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserName] nvarchar(64) NOT NULL COLLATE NOCASE, [EventName] nvarchar(50) NOT NULL COLLATE NOCASE, [Device] nvarchar(50) NOT NULL COLLATE NOCASE, [EventDateTime] datetime NOT NULL, [Details] nvarchar(150) COLLATE NOCASE);
CREATE TABLE [Map] ([MapId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [MapFolderId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Image] IMAGE NOT NULL, [MarkersXml] TEXT NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE[MapFolder] ([MapFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE[WebSite] ([WebSiteId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [WebSiteFolderId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Url] nvarchar(256) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [WebSiteFolder] ( [WebSiteFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE[AccessControlPanel] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [AccessControlFolderId]  integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Type] nvarchar(50) NOT NULL COLLATE NOCASE, [Address] nvarchar(255) NOT NULL COLLATE NOCASE, [Port] integer NOT NULL, [MacAddress] varchar(50) NOT NULL COLLATE NOCASE, [Manufacturer] varchar(20) NOT NULL COLLATE NOCASE, [FirmwareVersion] varchar(20) COLLATE NOCASE, [SerialNumber]  varchar(50) COLLATE NOCASE, [Model]  varchar(25) NOT NULL COLLATE NOCASE, [Username] nvarchar(20) COLLATE NOCASE, [Password] nvarchar(20) COLLATE NOCASE, [IsSslEnable]   bit, [Settings] nvarchar COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime]  datetime NOT NULL);
CREATE TABLE [AccessControlPanelFolder] ( [AccessControlFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL );
CREATE TABLE[LogicalView] ( [LogicalViewId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [LogicalViewFolderId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE[LogicalViewFolder] ( [LogicalViewFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
CREATE TABLE [LogicalViewCamera] ( [Id] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [CameraId] integer NOT NULL, [LogicalViewId] integer, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);
INSERT INTO sqlite_sequence(name, seq) VALUES ('AccessControlPanel', 999999);

INSERT INTO [Permission] (PermissionCode) VALUES
    ('ConfigureServer'), ('ManagerUsersPermissions'), ('ManageDeviceFolders'), ('ManageDevices'), ('ViewDeviceDiagnostics'),
    ('ViewNotifications'), ('AcknowledgeNotifications'), ('WatchPlaybackVideo'), ('WatchVideoHBW'), ('ExportVideo'),
    ('ViewDiskAnalysis'), ('WatchLiveVideo'), ('PanTiltZoom'), ('TriggerOutputs'), ('ViewMaps'), ('ManageMaps'),
    ('WatchPlaybackVideoHBW'), ('ViewWebsite'), ('ManageWebsite'), ('ConfigureClient'), ('ManageAccessControlPanel'),
    ('OperateAccessControlPanel'), ('ManageAccessNotifications');

-- The device layer's notification types, which NotificationHistory.NotificationTypeCode holds.
INSERT INTO [NotificationType] (NotificationTypeCode) VALUES
    ('AbnormalShutdown'), ('AccessControl'), ('AccessControlCallFailed'), ('AccessControlCameraTamper'),
    ('AccessControlCommunicationsError'), ('AccessControlConnect'), ('AccessControlDisconnect'),
    ('AccessControlDoorDenied'), ('AccessControlDoorForced'), ('AccessControlDoorForcedOpen'),
    ('AccessControlDoorHeldOpen'), ('AccessControlDoorLocked'), ('AccessControlDoorLockedOut'),
    ('AccessControlDoorOffline'), ('AccessControlDoorOpenTooLong'), ('AccessControlDoorTampered'),
    ('AccessControlDoorTamperedAuxiliary'), ('AccessControlDoorTamperedReader'),
    ('AccessControlDoorTamperedRequestToExit'), ('AccessControlDoorUnlocked'), ('AccessControlDuress'),
    ('AccessControlDuressCardPresented'), ('AccessControlGranted'), ('AccessControlHandled'),
    ('AccessControlInvalidCard'), ('AccessControlInvalidSchedule'), ('AccessControlProgrammingMode'),
    ('AccessControlProgress'), ('AccessControlTimedOut'), ('AccessControlTransitSecurityBreach'),
    ('AccessControlUnknownCardPresented'), ('AccessControlValidButton'), ('AccessControlValidCard'), ('Alarm'),
    ('AlarmOsborneHoffman'), ('AlarmRecordingStart'), ('AlarmRecordingStop'), ('BandwidthBelowThreshold'),
    ('CaAlarmReceived'), ('CaDoorLeftClosed'), ('CaDoorLeftOpen'), ('CaDoorOpenTooLongAlarm'), ('CaDoorPropped'),
    ('CaDuressAlarm'), ('CaDuressIdentification'), ('CaForcedOpenAlarm'), ('CaHeldOpenAlarm'),
    ('CaPowerFailureAlarm'), ('CaPowerRestored'), ('CaRexHeldOpen'), ('CaTamperingAlarm'), ('CameraAlarmInput1'),
    ('CameraAlarmInput10'), ('CameraAlarmInput2'), ('CameraAlarmInput3'), ('CameraAlarmInput4'),
    ('CameraAlarmInput5'), ('CameraAlarmInput6'), ('CameraAlarmInput7'), ('CameraAlarmInput8'),
    ('CameraAlarmInput9'), ('CameraDisabled'), ('CameraEnabled'), ('CellAdded'), ('CellSignalLow'),
    ('CellularLicenseViolationCameraGroup'), ('ConnectionLost'), ('ContinuousRecordingStart'),
    ('ContinuousRecordingStop'), ('CriticalBandwidthThreshold'), ('CriticalStorageCapacityThreshold'), ('Custom'),
    ('DeviceError'), ('DeviceOffline'), ('DeviceOnline'), ('DeviceUnreachable'), ('DeviceWarning'), ('Digital'),
    ('DiskFailed'), ('DiskFailureRecovery'), ('DiskFull'), ('DiskInconsistency'), ('DiskInconsistencyRecovery'),
    ('DiskRecordingStopped'), ('DiskUnformatted'), ('DiskUnformattedRecovery'), ('Dm365DetectedFace'),
    ('Dm365DetectedPerson'), ('Dm365DetectedVehicle'), ('Dm365LoiteringEnded'), ('Dm365LoiteringStarted'),
    ('Dm365ObjectLeft'), ('Dm365ObjectRemoved'), ('Dm365PerimeterBreached'), ('Dm365PerimeterExited'),
    ('Dm365TripwireTriggered'), ('DoorClosed'), ('DoorClosing'), ('DoorForcedClosed'), ('DoorForcedOpen'),
    ('DoorHeld'), ('DoorHeldOpen'), ('DoorLockSwitchOff'), ('DoorLockSwitchOn'), ('DoorLocked'), ('DoorLocking'),
    ('DoorLockout'), ('DoorOpen'), ('DoorOpened'), ('DoorOpening'), ('DoorPassageZoneOffline'),
    ('DoorPassageZoneOpened'), ('DoorUnknown'), ('DoorUnlocked'), ('DoorUnlocking'), ('FanFailed'),
    ('FanFailureRecovery'), ('GSensorPeakStart'), ('GSensorPeakStop'), ('General'), ('GeneralNotification'),
    ('GtAlert'), ('GtCova'), ('GtDiskFailed'), ('GtDiskFull'), ('GtImageChanged'), ('GtSensorAlarm'),
    ('GtVideoLoss'), ('Heartbeat'), ('IntrusionAlarm'), ('IntrusionArea'), ('IntrusionArmingAlarm'),
    ('IntrusionBurglaryAlarm'), ('IntrusionBypassOff'), ('IntrusionBypassOn'), ('IntrusionDisarmingAlarm'),
    ('IntrusionDisengaging'), ('IntrusionDoorSensorBlocked'), ('IntrusionEmergencyAlarm'), ('IntrusionEngaging'),
    ('IntrusionExitAlarm'), ('IntrusionFailed'), ('IntrusionFireAlarm'), ('IntrusionForced'), ('IntrusionGasAlarm'),
    ('IntrusionGeneralAlarm'), ('IntrusionHighTemperatureAlarm'), ('IntrusionHoldupAlarm'), ('IntrusionLockOut'),
    ('IntrusionLowTemperatureAlarm'), ('IntrusionMedicalAlarm'), ('IntrusionMotionSensorBlocked'),
    ('IntrusionNoResponse'), ('IntrusionNotReady'), ('IntrusionPanicAlarm'), ('IntrusionReady'), ('IntrusionReset'),
    ('IntrusionTamperAlarm'), ('IntrusionTimeout'), ('IntrusionUserCodeTamperAlarm'), ('IntrusionWaterAlarm'),
    ('IpConflicted'), ('LensCovered'), ('MarkerStart'), ('MarkerStop'), ('Message'), ('MismatchPalNtsc'),
    ('MonitorRecordingStart'), ('MonitorRecordingStop'), ('Motion'), ('MotionDetected'), ('MotionStart'),
    ('MotionStop'), ('MoviePlayerLicenseViolationCameraGroup'), ('NetworkDeviceConnectivityLoss'),
    ('NetworkDeviceConnectivityRestore'), ('ObjectCounting'), ('OperatorConsoleLicenseViolationCameraGroup'),
    ('Other'), ('PortInputStateChange'), ('PreEventSegmentStart'), ('PreEventSegmentStop'), ('RecordAbnormal'),
    ('RecordingDiskSpaceFull'), ('RecordingStart'), ('RecordingStarted'), ('RecordingStop'), ('Silent'),
    ('StorageCapacityBelowThreshold'), ('StreamingConnectionLicenseViolationCameraGroup'), ('TamperingAlarmStart'),
    ('TamperingAlarmStop'), ('TrulogixNotification'), ('UndeclaredEvent'), ('Unknown'), ('Vca'), ('VcaAppear'),
    ('VcaAudioException'), ('VcaCrossLine'), ('VcaCrowding'), ('VcaDefocusDetection'), ('VcaDisappear'),
    ('VcaDropped'), ('VcaEnterArea'), ('VcaExitArea'), ('VcaFaceDetection'), ('VcaIntrusion'), ('VcaLoitering'),
    ('VcaObjectCounting'), ('VcaObjectRemoval'), ('VcaPickedUp'), ('VcaRegionEnter'), ('VcaRegionExit'),
    ('VcaSceneChange'), ('VcaTripWire'), ('VcaUnattendedBaggage'), ('VideoLoss'), ('VideoLossRecovery'),
    ('VideoLossStart'), ('VideoLossStarted'), ('VideoLossStop'), ('WarmupStart'), ('WarmupStop'),
    ('WatchdogReboot'), ('WebViewLicenseViolationCameraGroup'), ('ZoomStart'), ('ZoomStop');

-- User names are stored as CoordinatorDataStore.Encrypt(UsersKey 19, name), passwords as the Base64 SHA-1 of
-- the UTF-16 password (CoordinatorDataStore.UserAuthenticate). User 1, "sys", is the hidden system account, which
-- cannot log in; user 2, "admin" with the password "admin", is the administrator.
INSERT INTO [User] (UserId, UserName, PasswordHash, FailedLoginCount, AccountStatusCode, IsTempUserName, IsTempPassword, FirstName, LastName, Email, PreviousPasswordHash, SystemAccount, _Active, _RlmUserName, _RlmDateTime, IsLoggedIn, IsForceLoggedOut) VALUES
    (1, '1e0900', '', 0, 'Active', 0, 0, 'System', '', '', '', 1, 1, 'Admin', DATETIME('now', 'localtime'), 0, 0),
    (2, '0c141e1f17', 'fIdUH9Pz71AW4S1BGQDIemBGqOg=', 0, 'Active', 0, 0, 'Administrator', '', '', '', 0, 1, 'Admin', DATETIME('now', 'localtime'), 0, 0);

-- Both accounts hold every permission on the whole server (node type Server, id 0).
INSERT INTO UserRightDirectory (UserId, DirectoryNodeTypeCode, DirectoryNodeId, _Active, _RlmUserName, _RlmDateTime) VALUES
    (1, 'Server', 0, 1, 'Admin', DATETIME('now', 'localtime')), (2, 'Server', 0, 1, 'Admin', DATETIME('now', 'localtime'));
INSERT INTO UserRightPermission (UserRightDirectoryId, PermissionCode, Allowed, _Active, _RlmUserName, _RlmDateTime)
    SELECT UR.UserRightDirectoryId, P.PermissionCode, 1, 1, 'Admin', DATETIME('now', 'localtime') FROM UserRightDirectory UR, Permission P;

-- The server settings with their defaults (SettingsServer).
INSERT INTO ServerState (ServerStateId, Key, Data, _RlmUserName, _Active, _RlmDateTime) VALUES
    (1, 'GlobalConfigSettings', '<ServerSettings />', 'Admin', 1, DATETIME('now', 'localtime'));

INSERT INTO [WebSite] (WebSiteFolderId, Title, Url, _RlmUserName, _RlmDateTime) VALUES
    (-1, 'Lorreria', 'http://www.Lorreria.com', 'Admin', DATETIME('now', 'localtime'));
