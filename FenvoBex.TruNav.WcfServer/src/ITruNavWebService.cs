/*
 * Declares the TruNav WCF service contract as groups of populate, add, update and delete
 * operations over many record kinds, with data carried as DataSet, byte arrays, XmlElement or
 * plain values. UserAuthenticate takes a user name and password hash and returns a
 * WebServiceToken, the type that most other operations take as their first argument, so a client
 * calls it before those. GetAccessTokenSeed, AuthenticateClientVersion, TestConnection and
 * DiagnosticsAdd take no token, and GetServerState takes a WebServiceAccessToken instead. No
 * operation is marked one-way, so every call, void ones included, waits for a reply and can bring
 * back a fault. Because no Name is set on these operations, each method name is its operation name
 * on the wire, so renaming or re-signing one breaks clients built against this contract.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Xml;

using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.WcfServer
{

    /// <summary>
    /// TruNav WebService Contract Interface
    /// </summary>
    [ServiceContract]
    public interface ITruNavWebService
    {
// Authentication
        [OperationContract]
        string GetAccessTokenSeed();

		/// <summary>
		/// Needs no token, so a client can check its version before logging in; the contract fixes
		/// only the bool answer, not the format of the version string.
		/// </summary>
		[OperationContract]
		bool AuthenticateClientVersion(string clientVersion);

		/// <summary>
		/// Returns nothing, but as a request-reply call it still blocks until the service answers,
		/// so a normal return is the success signal and a fault or timeout shows failure.
		/// </summary>
		[OperationContract]
		void TestConnection();

		/// <summary>
		/// serviceType is a free string that the contract does not restrict, so client and service
		/// must agree on its accepted values.
		/// </summary>
		[OperationContract]
		bool IsServiceRunning(WebServiceToken token, string serviceType);

// AccessControlPanelFolder
        [OperationContract]
        DataSet AccessControlPanelFoldersPopulate(WebServiceToken token);

        /// <summary>
        /// Add operations take a whole DataSet rather than typed fields; its tables and columns are
        /// not fixed here, so both sides must share the same schema, and the int is the only value
        /// returned.
        /// </summary>
        [OperationContract]
        int AccessControlPanelFolderAdd(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// Update operations return void, so a rejected change reaches the caller only as a fault,
        /// never as a return value.
        /// </summary>
        [OperationContract]
        void AccessControlPanelFolderUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void AccessControlPanelFolderDelete(WebServiceToken token, int folderId);

// AccessControlPanel
        [OperationContract]
        byte[] AccessControlPanelsPopulate(WebServiceToken token);

        /// <summary>
        /// AccessControlPanelsPopulate above returns raw bytes rather than a DataSet, and the
        /// contract sets no format for those bytes, so the caller has to decode them by an
        /// agreement made elsewhere.
        /// </summary>
        [OperationContract]
        int AccessControlPanelAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void AccessControlPanelUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void AccessControlPanelDelete(WebServiceToken token, int panelId);

// AuditHistory
		[OperationContract]
		int AuditHistoryAdd(WebServiceToken token, DataSet dataSet);

		/// <summary>
		/// filter is a bool array whose length and per-index meaning the contract leaves open; the
		/// two DateTime values bound the results window.
		/// </summary>
		[OperationContract]
		DataSet GetAuditHistoryResults(WebServiceToken token, bool[] filter, DateTime startDateTime, DateTime endDateTime);

		/// <summary>
		/// Unlike AuditHistoryAdd, which returns an int, this variant answers only with a bool.
		/// </summary>
		[OperationContract]
		bool AuditHistoryAddOffline(WebServiceToken token, DataSet dataSet);

// CameraCheck
        [OperationContract]
        DataSet CameraCheckGetList(WebServiceToken token, int deviceId);

        [OperationContract]
        int CameraCheckAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void CameraCheckUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void CameraCheckDelete(WebServiceToken token, int deviceId);

// Camera
        [OperationContract]
        int CameraAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void CameraUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void CameraDelete(WebServiceToken token, int cameraId);


// CustomView
        [OperationContract]
        DataSet CustomViewsPopulate(WebServiceToken token, int userId);

        [OperationContract]
        int CustomViewAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void CustomViewUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void CustomViewDelete(WebServiceToken token, int customViewId);

// Database

        [OperationContract]
        string DatabaseGetSqlServerInformation(WebServiceToken token);

        /// <summary>
        /// Only the databaseFile string crosses the contract; no file contents are sent or
        /// returned.
        /// </summary>
        [OperationContract]
        void DatabaseBackup(WebServiceToken token, string databaseFile);

        /// <summary>
        /// The username and password travel as plain string parameters next to the token.
        /// </summary>
        [OperationContract]
        void DatabaseRestore(WebServiceToken token, string databaseFile, string username, string password);


// DeviceExtendedProperty
        [OperationContract]
        DataSet DeviceExtendedPropertiesPopulate(WebServiceToken token, int[] deviceIds_a, DateTime day);

// Diagnostic
        [OperationContract]
        int DiagnosticsAdd(DataSet dataSet);


// DevicesCameras
        [OperationContract]
        byte[] DevicesAndCamerasPopulate(WebServiceToken token, int userId);

        /// <summary>
        /// Device operations follow the same pattern as the others: DataSet in for add and update,
        /// an int id for delete.
        /// </summary>
        [OperationContract]
        int DeviceAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void DeviceUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void DeviceDelete(WebServiceToken token, int deviceId);

// DeviceFolder
        [OperationContract]
        int DeviceFolderAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void DeviceFolderUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void DeviceFolderDelete(WebServiceToken token, int deviceFolderId);

// Groups and Users
        [OperationContract]
        byte[] GroupsAndUsersPopulate(WebServiceToken token);

        [OperationContract]
        int GroupAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void GroupUpdate(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// GroupDelete takes a DataSet, not an id like the other delete operations, so the caller
        /// must build the same DataSet shape it uses for add and update.
        /// </summary>
        [OperationContract]
        void GroupDelete(WebServiceToken token, DataSet dataSet);

// LastActivity
        [OperationContract]
        string LastActivityGetInitialState(WebServiceToken token, int userId);

        /// <summary>
        /// Both LastActivity reads return a plain string for the given user, whose format the
        /// contract leaves open.
        /// </summary>
        [OperationContract]
        string LastActivityGetChanges(WebServiceToken token, int userId);

        [OperationContract]
        void LastActivityClientLogout(WebServiceToken token, int userId);



// LeaseCamera
        [OperationContract]
        DatabaseConnectionResponseEnum LeaseCameraAdd(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// WCF does not allow two operations with the same name in one contract, so each lookup key
        /// gets its own distinctly named method instead of an overload.
        /// </summary>
        [OperationContract]
        DataSet LeaseCameraGetByCameraId (WebServiceToken token, int cameraId);

        [OperationContract]
        DataSet LeaseCameraGetByLeaseCameraId(WebServiceToken token, int leaseCameraId);

        [OperationContract]
        DataSet LeaseCameraGetByLeaseDeviceIdAndCameraId (WebServiceToken token, int leaseDeviceId, int cameraId);

        [OperationContract]
        DataSet LeaseCameraGetByLeaseDeviceId (WebServiceToken token, int leaseDeviceId);

        [OperationContract]
        void LeaseCameraDeleteByLeaseCameraId (WebServiceToken token, int leaseCameraId);

        [OperationContract]
        void LeaseCameraDeleteByLeaseDeviceId (WebServiceToken token, int leaseDeviceId);

        [OperationContract]
        void LeaseCameraUpdate (WebServiceToken token, DataSet dataSet);

// LeaseDevice
        [OperationContract]
        DataSet LeaseDeviceGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId);

        /// <summary>
        /// clientId is a Guid, so a lease can be tied to one client instance and not only to a
        /// user.
        /// </summary>
        [OperationContract]
        DataSet LeaseDeviceGetByUserIdAndClientId(WebServiceToken token, int userId, Guid clientId);

        [OperationContract]
        DataSet LeaseDeviceGetByDeviceId(WebServiceToken token, int deviceId);

		[OperationContract]
		void LeaseDeviceDeleteExpired (WebServiceToken token);

        /// <summary>
        /// Returns DatabaseConnectionResponseEnum rather than an int; a value that the client's
        /// copy of the enum lacks fails to deserialize on the client side.
        /// </summary>
        [OperationContract]
        DatabaseConnectionResponseEnum LeaseDeviceAdd(WebServiceToken token, DataSet dataSet, int allowedInactiveMinutes);

        [OperationContract]
        void LeaseDeviceDeleteByLeaseDeviceId (WebServiceToken token, int leaseDeviceId);

        /// <summary>
        /// connectionType is a bare int; the contract gives no named values for it.
        /// </summary>
        [OperationContract]
        void LeaseDeviceDelete(WebServiceToken token, int deviceId, Guid clientId, int connectionType);

        [OperationContract]
        void LeaseDeviceDeleteAllByClientId(WebServiceToken token, Guid clientId);

        [OperationContract]
        void LeaseDeviceUpdate(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// Identifies the caller by clientId alone, with no device or user id.
        /// </summary>
        [OperationContract]
        void LeaseDeviceUpdateHeartBeat(WebServiceToken token, Guid clientId);

// LeaseTransferRequest
        [OperationContract]
        DataSet LeaseTransferRequestGet(WebServiceToken token, int userId, Guid clientId);

        [OperationContract]
        int LeaseTransferRequestAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LeaseTransferRequestDelete(WebServiceToken token, int leaseTransferRequestId);

        [OperationContract]
        void LeaseTransferRequestUpdate(WebServiceToken token, DataSet dataSet);

// License
        [OperationContract]
        void LicenseStartEvaluation(WebServiceToken token);

        /// <summary>
        /// License data comes back as a byte array whose layout the contract does not define.
        /// </summary>
        [OperationContract]
        byte[] LicenseGet(WebServiceToken token);

		/// <summary>
		/// Returns a byte array like LicenseGet rather than a bool, so any validation outcome must
		/// be read from those bytes.
		/// </summary>
		[OperationContract]
		byte[] LicenseValidate(WebServiceToken token);


// LogicalView
        [OperationContract]
        DataSet LogicalViewPopulate(WebServiceToken token);

        [OperationContract]
        int LogicalViewAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LogicalViewUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LogicalViewDelete(WebServiceToken token, int viewId);

// LogicalViewCamera
        [OperationContract]
        DataSet LogicalViewCameraPopulate(WebServiceToken token);

        [OperationContract]
        int LogicalViewCameraAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LogicalViewCameraUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LogicalViewCameraDelete(WebServiceToken token, int logicalViewId, int cameraId);

        [OperationContract]
        void LogicalViewCameraDeleteAll(WebServiceToken token, int logicalViewId);

// LogicalViewFolder
        [OperationContract]
        DataSet LogicalViewFoldersPopulate(WebServiceToken token);

        [OperationContract]
        int LogicalViewFolderAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LogicalViewFolderUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void LogicalViewFolderDelete(WebServiceToken token, int folderId);

// Login
        [OperationContract]
        WebServiceToken UserAuthenticate(string userName, string passwordHash);

        /// <summary>
        /// isLoggedIn lets one operation record both login and logout for userId.
        /// </summary>
        [OperationContract]
        void UserLoggedIn(WebServiceToken token, int userId, bool isLoggedIn);

// MapFolder
        [OperationContract]
        DataSet MapFoldersPopulate(WebServiceToken token);

        [OperationContract]
        int MapFolderAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void MapFolderUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void MapFolderDelete(WebServiceToken token, int deviceFolderId);

// Map
        [OperationContract]
        DataSet MapsPopulate(WebServiceToken token);

        [OperationContract]
        int MapAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void MapUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void MapDelete(WebServiceToken token, int mapId);

// Notification
		[OperationContract]
		void NotificationUpdate(WebServiceToken token, int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId, string rlmUserName);

        /// <summary>
        /// Unlike NotificationUpdate above, whose acknowledgedByUserId is an int? and may be null,
        /// the bulk acknowledge operations require a user id.
        /// </summary>
        [OperationContract]
		void NotificationsAcknowledgeAll(WebServiceToken token, int acknowledgedByUserId, string rlmUserName);

		[OperationContract]
		void NotificationsAcknowledgeAllForDevice(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int deviceId);

		[OperationContract]
		void NotificationsAcknowledgeAllForCamera(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int cameraId);

		/// <summary>
		/// notificationTypeFilter is a free string and the time range is given by startTime and
		/// endTime; showUnacknowledged is a separate bool switch.
		/// </summary>
		[OperationContract]
		DataSet NotifierPopulate(WebServiceToken token, int userId, bool showUnacknowledged, string notificationTypeFilter, DateTime startTime, DateTime endTime);


// PtzSequence
        [OperationContract]
        int PtzSequenceAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        DataSet PtzSequencesPopulate(WebServiceToken token);

        [OperationContract]
        void PtzSequenceUpdate(WebServiceToken token, DataSet dataSet);

// PtzPreset
        [OperationContract]
        int PtzPresetAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void PtzPresetUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void PtzSequenceDelete(WebServiceToken token, int ptzSequenceId);

// PtzSequencePreset
        [OperationContract]
        int PtzSequencsePresetAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void PtzSequencsePresetUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void PtzSequencePresetDelete(WebServiceToken token, int ptzSequenceId);

// Scheduler
        [OperationContract]
        DataSet ScheduledTasksPopulate(WebServiceToken token, int userId);

        /// <summary>
        /// status is passed as a string here, while ScheduledTaskUpdateStatus below takes it as an
        /// int, so callers convert between the two forms themselves.
        /// </summary>
        [OperationContract]
        DataSet ScheduledTasksByStatus(WebServiceToken token, string status, bool bSelectAll);

        [OperationContract]
        int ScheduledTaskAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void ScheduledTaskUpdate(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// Carries the full outcome of a task run in one call: status, message, failure reason and
        /// the start and end times.
        /// </summary>
        [OperationContract]
        void ScheduledTaskUpdateStatus(WebServiceToken token, int id, int status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime);

        [OperationContract]
        void ScheduledTaskDelete(WebServiceToken token, int taskId);

        [OperationContract]
        DataSet ScheduledTaskById(WebServiceToken token, int taskId);


// ServerXmlElement
        [OperationContract]
        XmlElement GetServerState(WebServiceAccessToken token, String key);

        /// <summary>
        /// Settings and view state travel as XmlElement, so any XML shape passes the contract and
        /// checking it is left to the code on either side.
        /// </summary>
        [OperationContract]
        XmlElement SettingsServerGet(WebServiceToken token);

        /// <summary>
        /// The username string is passed alongside the token on each settings update.
        /// </summary>
        [OperationContract]
        void SettingsServerUpdate(WebServiceToken token, XmlElement xmlElement, string username);

// SettingsCustomNotification
        [OperationContract]
        XmlElement SettingsCustomNotificationGet(WebServiceToken token);

        [OperationContract]
        void SettingsCustomNotificationUpdate(WebServiceToken token, XmlElement xmlElement, string username);

// UserXmlElement
        [OperationContract]
        XmlElement SettingsUserGet(WebServiceToken token, int userId);

        /// <summary>
        /// Per-user settings are addressed by userId in both the read and the write.
        /// </summary>
        [OperationContract]
        void SettingsUserUpdate(WebServiceToken token, int userId, XmlElement xmlElement, string username);

// ViewStateXmlElement
        [OperationContract]
        XmlElement ViewStateUserGet(WebServiceToken token, int userId);

        [OperationContract]
        void ViewStateUserUpdate(WebServiceToken token, int userId, XmlElement xmlElement, string username);

// User
        [OperationContract]
        int UserAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void UserUpdate(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// UserUpdateStatus, UserUpdateAuthentication and UserReset all take a DataSet, so which
        /// columns each one reads is not visible in the contract.
        /// </summary>
        [OperationContract]
        void UserUpdateStatus(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void UserUpdateAuthentication(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void UserReset(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void UserDelete(WebServiceToken token, int userId);

        /// <summary>
        /// fieldName picks, by string, which status the bool answer refers to; the contract lists
        /// no valid names.
        /// </summary>
        [OperationContract]
        bool UserGetStatus(WebServiceToken token, int userId, string fieldName);

// WebSiteFolder
        [OperationContract]
        DataSet WebSiteFoldersPopulate(WebServiceToken token);

        [OperationContract]
        int WebSiteFolderAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void WebSiteFolderUpdate(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void WebSiteFolderDelete(WebServiceToken token, int webSiteFolderId);

// WebSite
        [OperationContract]
        DataSet WebSitesPopulate(WebServiceToken token);

        [OperationContract]
        int WebSiteAdd(WebServiceToken token, DataSet dataSet);

        [OperationContract]
        void WebSiteUpdate(WebServiceToken token, DataSet dataSet);

        /// <summary>
        /// WebSite operations close the contract with the same populate, add, update and
        /// delete-by-id pattern as the folder groups.
        /// </summary>
        [OperationContract]
        void WebSiteDelete(WebServiceToken token, int webSiteId);

    }
}
