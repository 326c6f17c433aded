#pragma warning disable 1591

namespace FenvoBex.TruNav.Common.TruNavServer {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TruNavWebServiceClient : System.ServiceModel.ClientBase<ITruNavWebService>, ITruNavWebService {
        public TruNavWebServiceClient() {
        }
        
        public TruNavWebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TruNavWebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TruNavWebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TruNavWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Data.DataSet MapFoldersPopulate(WebServiceToken token) {
            return base.Channel.MapFoldersPopulate(token);
        }
        
        public int MapFolderAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.MapFolderAdd(token, dataSet);
        }
        
        public void MapFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.MapFolderUpdate(token, dataSet);
        }
        
        public void MapFolderDelete(WebServiceToken token, int deviceFolderId) {
            base.Channel.MapFolderDelete(token, deviceFolderId);
        }
        
        public System.Data.DataSet MapsPopulate(WebServiceToken token) {
            return base.Channel.MapsPopulate(token);
        }
        
        public int MapAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.MapAdd(token, dataSet);
        }
        
        public void MapUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.MapUpdate(token, dataSet);
        }
        
        public void MapDelete(WebServiceToken token, int mapId) {
            base.Channel.MapDelete(token, mapId);
        }
        
        public void NotificationUpdate(WebServiceToken token, int notificationHistoryId, bool isAcknowledged, System.Nullable<int> acknowledgedByUserId, string rlmUserName) {
            base.Channel.NotificationUpdate(token, notificationHistoryId, isAcknowledged, acknowledgedByUserId, rlmUserName);
        }
        
        public void NotificationsAcknowledgeAll(WebServiceToken token, int acknowledgedByUserId, string rlmUserName) {
            base.Channel.NotificationsAcknowledgeAll(token, acknowledgedByUserId, rlmUserName);
        }
        
        public void NotificationsAcknowledgeAllForDevice(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int deviceId) {
            base.Channel.NotificationsAcknowledgeAllForDevice(token, acknowledgedByUserId, rlmUserName, deviceId);
        }
        
        public void NotificationsAcknowledgeAllForCamera(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int cameraId) {
            base.Channel.NotificationsAcknowledgeAllForCamera(token, acknowledgedByUserId, rlmUserName, cameraId);
        }
        
        public System.Data.DataSet NotifierPopulate(WebServiceToken token, int userId, bool showUnacknowledged, string notificationTypeFilter, System.DateTime startTime, System.DateTime endTime) {
            return base.Channel.NotifierPopulate(token, userId, showUnacknowledged, notificationTypeFilter, startTime, endTime);
        }
        
        public int PtzSequenceAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.PtzSequenceAdd(token, dataSet);
        }
        
        public System.Data.DataSet PtzSequencesPopulate(WebServiceToken token) {
            return base.Channel.PtzSequencesPopulate(token);
        }
        
        public void PtzSequenceUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.PtzSequenceUpdate(token, dataSet);
        }
        
        public int PtzPresetAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.PtzPresetAdd(token, dataSet);
        }
        
        public void PtzPresetUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.PtzPresetUpdate(token, dataSet);
        }
        
        public void PtzSequenceDelete(WebServiceToken token, int ptzSequenceId) {
            base.Channel.PtzSequenceDelete(token, ptzSequenceId);
        }
        
        public int PtzSequencsePresetAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.PtzSequencsePresetAdd(token, dataSet);
        }
        
        public void PtzSequencsePresetUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.PtzSequencsePresetUpdate(token, dataSet);
        }
        
        public void PtzSequencePresetDelete(WebServiceToken token, int ptzSequenceId) {
            base.Channel.PtzSequencePresetDelete(token, ptzSequenceId);
        }
        
        public System.Data.DataSet ScheduledTasksPopulate(WebServiceToken token, int userId) {
            return base.Channel.ScheduledTasksPopulate(token, userId);
        }
        
        public System.Data.DataSet ScheduledTasksByStatus(WebServiceToken token, string status, bool bSelectAll) {
            return base.Channel.ScheduledTasksByStatus(token, status, bSelectAll);
        }
        
        public int ScheduledTaskAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.ScheduledTaskAdd(token, dataSet);
        }
        
        public void ScheduledTaskUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.ScheduledTaskUpdate(token, dataSet);
        }
        
        public void ScheduledTaskUpdateStatus(WebServiceToken token, int id, int status, string statusMessage, string failureReason, System.DateTime startTime, System.DateTime endTime) {
            base.Channel.ScheduledTaskUpdateStatus(token, id, status, statusMessage, failureReason, startTime, endTime);
        }
        
        public void ScheduledTaskDelete(WebServiceToken token, int taskId) {
            base.Channel.ScheduledTaskDelete(token, taskId);
        }
        
        public System.Data.DataSet ScheduledTaskById(WebServiceToken token, int taskId) {
            return base.Channel.ScheduledTaskById(token, taskId);
        }
        
        public System.Xml.XmlElement GetServerState(WebServiceAccessToken token, string key) {
            return base.Channel.GetServerState(token, key);
        }
        
        public System.Xml.XmlElement SettingsServerGet(WebServiceToken token) {
            return base.Channel.SettingsServerGet(token);
        }
        
        public void SettingsServerUpdate(WebServiceToken token, System.Xml.XmlElement xmlElement, string username) {
            base.Channel.SettingsServerUpdate(token, xmlElement, username);
        }
        
        public System.Xml.XmlElement SettingsCustomNotificationGet(WebServiceToken token) {
            return base.Channel.SettingsCustomNotificationGet(token);
        }
        
        public void SettingsCustomNotificationUpdate(WebServiceToken token, System.Xml.XmlElement xmlElement, string username) {
            base.Channel.SettingsCustomNotificationUpdate(token, xmlElement, username);
        }
        
        public System.Xml.XmlElement SettingsUserGet(WebServiceToken token, int userId) {
            return base.Channel.SettingsUserGet(token, userId);
        }
        
        public void SettingsUserUpdate(WebServiceToken token, int userId, System.Xml.XmlElement xmlElement, string username) {
            base.Channel.SettingsUserUpdate(token, userId, xmlElement, username);
        }
        
        public System.Xml.XmlElement ViewStateUserGet(WebServiceToken token, int userId) {
            return base.Channel.ViewStateUserGet(token, userId);
        }
        
        public void ViewStateUserUpdate(WebServiceToken token, int userId, System.Xml.XmlElement xmlElement, string username) {
            base.Channel.ViewStateUserUpdate(token, userId, xmlElement, username);
        }
        
        public int UserAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.UserAdd(token, dataSet);
        }
        
        public void UserUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.UserUpdate(token, dataSet);
        }
        
        public void UserUpdateStatus(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.UserUpdateStatus(token, dataSet);
        }
        
        public void UserUpdateAuthentication(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.UserUpdateAuthentication(token, dataSet);
        }
        
        public void UserReset(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.UserReset(token, dataSet);
        }
        
        public void UserDelete(WebServiceToken token, int userId) {
            base.Channel.UserDelete(token, userId);
        }
        
        public bool UserGetStatus(WebServiceToken token, int userId, string fieldName) {
            return base.Channel.UserGetStatus(token, userId, fieldName);
        }
        
        public System.Data.DataSet WebSiteFoldersPopulate(WebServiceToken token) {
            return base.Channel.WebSiteFoldersPopulate(token);
        }
        
        public int WebSiteFolderAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.WebSiteFolderAdd(token, dataSet);
        }
        
        public void WebSiteFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.WebSiteFolderUpdate(token, dataSet);
        }
        
        public void WebSiteFolderDelete(WebServiceToken token, int webSiteFolderId) {
            base.Channel.WebSiteFolderDelete(token, webSiteFolderId);
        }
        
        public System.Data.DataSet WebSitesPopulate(WebServiceToken token) {
            return base.Channel.WebSitesPopulate(token);
        }
        
        public int WebSiteAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.WebSiteAdd(token, dataSet);
        }
        
        public void WebSiteUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.WebSiteUpdate(token, dataSet);
        }
        
        public void WebSiteDelete(WebServiceToken token, int webSiteId) {
            base.Channel.WebSiteDelete(token, webSiteId);
        }
        
        public string GetAccessTokenSeed() {
            return base.Channel.GetAccessTokenSeed();
        }
        
        public bool AuthenticateClientVersion(string clientVersion) {
            return base.Channel.AuthenticateClientVersion(clientVersion);
        }
        
        public void TestConnection() {
            base.Channel.TestConnection();
        }
        
        public bool IsServiceRunning(WebServiceToken token, string serviceType) {
            return base.Channel.IsServiceRunning(token, serviceType);
        }
        
        public System.Data.DataSet AccessControlPanelFoldersPopulate(WebServiceToken token) {
            return base.Channel.AccessControlPanelFoldersPopulate(token);
        }
        
        public int AccessControlPanelFolderAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.AccessControlPanelFolderAdd(token, dataSet);
        }
        
        public void AccessControlPanelFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.AccessControlPanelFolderUpdate(token, dataSet);
        }
        
        public void AccessControlPanelFolderDelete(WebServiceToken token, int folderId) {
            base.Channel.AccessControlPanelFolderDelete(token, folderId);
        }
        
        public byte[] AccessControlPanelsPopulate(WebServiceToken token) {
            return base.Channel.AccessControlPanelsPopulate(token);
        }
        
        public int AccessControlPanelAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.AccessControlPanelAdd(token, dataSet);
        }
        
        public void AccessControlPanelUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.AccessControlPanelUpdate(token, dataSet);
        }
        
        public void AccessControlPanelDelete(WebServiceToken token, int panelId) {
            base.Channel.AccessControlPanelDelete(token, panelId);
        }
        
        public int AuditHistoryAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.AuditHistoryAdd(token, dataSet);
        }
        
        public System.Data.DataSet GetAuditHistoryResults(WebServiceToken token, bool[] filter, System.DateTime startDateTime, System.DateTime endDateTime) {
            return base.Channel.GetAuditHistoryResults(token, filter, startDateTime, endDateTime);
        }
        
        public bool AuditHistoryAddOffline(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.AuditHistoryAddOffline(token, dataSet);
        }
        
        public System.Data.DataSet CameraCheckGetList(WebServiceToken token, int deviceId) {
            return base.Channel.CameraCheckGetList(token, deviceId);
        }
        
        public int CameraCheckAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.CameraCheckAdd(token, dataSet);
        }
        
        public void CameraCheckUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.CameraCheckUpdate(token, dataSet);
        }
        
        public void CameraCheckDelete(WebServiceToken token, int deviceId) {
            base.Channel.CameraCheckDelete(token, deviceId);
        }
        
        public int CameraAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.CameraAdd(token, dataSet);
        }
        
        public void CameraUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.CameraUpdate(token, dataSet);
        }
        
        public void CameraDelete(WebServiceToken token, int cameraId) {
            base.Channel.CameraDelete(token, cameraId);
        }
        
        public System.Data.DataSet CustomViewsPopulate(WebServiceToken token, int userId) {
            return base.Channel.CustomViewsPopulate(token, userId);
        }
        
        public int CustomViewAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.CustomViewAdd(token, dataSet);
        }
        
        public void CustomViewUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.CustomViewUpdate(token, dataSet);
        }
        
        public void CustomViewDelete(WebServiceToken token, int customViewId) {
            base.Channel.CustomViewDelete(token, customViewId);
        }
        
        public string DatabaseGetSqlServerInformation(WebServiceToken token) {
            return base.Channel.DatabaseGetSqlServerInformation(token);
        }
        
        public void DatabaseBackup(WebServiceToken token, string databaseFile) {
            base.Channel.DatabaseBackup(token, databaseFile);
        }
        
        public void DatabaseRestore(WebServiceToken token, string databaseFile, string username, string password) {
            base.Channel.DatabaseRestore(token, databaseFile, username, password);
        }
        
        public System.Data.DataSet DeviceExtendedPropertiesPopulate(WebServiceToken token, int[] deviceIds_a, System.DateTime day) {
            return base.Channel.DeviceExtendedPropertiesPopulate(token, deviceIds_a, day);
        }
        
        public int DiagnosticsAdd(System.Data.DataSet dataSet) {
            return base.Channel.DiagnosticsAdd(dataSet);
        }
        
        public byte[] DevicesAndCamerasPopulate(WebServiceToken token, int userId) {
            return base.Channel.DevicesAndCamerasPopulate(token, userId);
        }
        
        public int DeviceAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.DeviceAdd(token, dataSet);
        }
        
        public void DeviceUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.DeviceUpdate(token, dataSet);
        }
        
        public void DeviceDelete(WebServiceToken token, int deviceId) {
            base.Channel.DeviceDelete(token, deviceId);
        }
        
        public int DeviceFolderAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.DeviceFolderAdd(token, dataSet);
        }
        
        public void DeviceFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.DeviceFolderUpdate(token, dataSet);
        }
        
        public void DeviceFolderDelete(WebServiceToken token, int deviceFolderId) {
            base.Channel.DeviceFolderDelete(token, deviceFolderId);
        }
        
        public byte[] GroupsAndUsersPopulate(WebServiceToken token) {
            return base.Channel.GroupsAndUsersPopulate(token);
        }
        
        public int GroupAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.GroupAdd(token, dataSet);
        }
        
        public void GroupUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.GroupUpdate(token, dataSet);
        }
        
        public void GroupDelete(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.GroupDelete(token, dataSet);
        }
        
        public string LastActivityGetInitialState(WebServiceToken token, int userId) {
            return base.Channel.LastActivityGetInitialState(token, userId);
        }
        
        public string LastActivityGetChanges(WebServiceToken token, int userId) {
            return base.Channel.LastActivityGetChanges(token, userId);
        }
        
        public void LastActivityClientLogout(WebServiceToken token, int userId) {
            base.Channel.LastActivityClientLogout(token, userId);
        }
        
        public DatabaseConnectionResponseEnum LeaseCameraAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.LeaseCameraAdd(token, dataSet);
        }
        
        public System.Data.DataSet LeaseCameraGetByCameraId(WebServiceToken token, int cameraId) {
            return base.Channel.LeaseCameraGetByCameraId(token, cameraId);
        }
        
        public System.Data.DataSet LeaseCameraGetByLeaseCameraId(WebServiceToken token, int leaseCameraId) {
            return base.Channel.LeaseCameraGetByLeaseCameraId(token, leaseCameraId);
        }
        
        public System.Data.DataSet LeaseCameraGetByLeaseDeviceIdAndCameraId(WebServiceToken token, int leaseDeviceId, int cameraId) {
            return base.Channel.LeaseCameraGetByLeaseDeviceIdAndCameraId(token, leaseDeviceId, cameraId);
        }
        
        public System.Data.DataSet LeaseCameraGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId) {
            return base.Channel.LeaseCameraGetByLeaseDeviceId(token, leaseDeviceId);
        }
        
        public void LeaseCameraDeleteByLeaseCameraId(WebServiceToken token, int leaseCameraId) {
            base.Channel.LeaseCameraDeleteByLeaseCameraId(token, leaseCameraId);
        }
        
        public void LeaseCameraDeleteByLeaseDeviceId(WebServiceToken token, int leaseDeviceId) {
            base.Channel.LeaseCameraDeleteByLeaseDeviceId(token, leaseDeviceId);
        }
        
        public void LeaseCameraUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.LeaseCameraUpdate(token, dataSet);
        }
        
        public System.Data.DataSet LeaseDeviceGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId) {
            return base.Channel.LeaseDeviceGetByLeaseDeviceId(token, leaseDeviceId);
        }
        
        public System.Data.DataSet LeaseDeviceGetByUserIdAndClientId(WebServiceToken token, int userId, System.Guid clientId) {
            return base.Channel.LeaseDeviceGetByUserIdAndClientId(token, userId, clientId);
        }
        
        public System.Data.DataSet LeaseDeviceGetByDeviceId(WebServiceToken token, int deviceId) {
            return base.Channel.LeaseDeviceGetByDeviceId(token, deviceId);
        }
        
        public void LeaseDeviceDeleteExpired(WebServiceToken token) {
            base.Channel.LeaseDeviceDeleteExpired(token);
        }
        
        public DatabaseConnectionResponseEnum LeaseDeviceAdd(WebServiceToken token, System.Data.DataSet dataSet, int allowedInactiveMinutes) {
            return base.Channel.LeaseDeviceAdd(token, dataSet, allowedInactiveMinutes);
        }
        
        public void LeaseDeviceDeleteByLeaseDeviceId(WebServiceToken token, int leaseDeviceId) {
            base.Channel.LeaseDeviceDeleteByLeaseDeviceId(token, leaseDeviceId);
        }
        
        public void LeaseDeviceDelete(WebServiceToken token, int deviceId, System.Guid clientId, int connectionType) {
            base.Channel.LeaseDeviceDelete(token, deviceId, clientId, connectionType);
        }
        
        public void LeaseDeviceDeleteAllByClientId(WebServiceToken token, System.Guid clientId) {
            base.Channel.LeaseDeviceDeleteAllByClientId(token, clientId);
        }
        
        public void LeaseDeviceUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.LeaseDeviceUpdate(token, dataSet);
        }
        
        public void LeaseDeviceUpdateHeartBeat(WebServiceToken token, System.Guid clientId) {
            base.Channel.LeaseDeviceUpdateHeartBeat(token, clientId);
        }
        
        public System.Data.DataSet LeaseTransferRequestGet(WebServiceToken token, int userId, System.Guid clientId) {
            return base.Channel.LeaseTransferRequestGet(token, userId, clientId);
        }
        
        public int LeaseTransferRequestAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.LeaseTransferRequestAdd(token, dataSet);
        }
        
        public void LeaseTransferRequestDelete(WebServiceToken token, int leaseTransferRequestId) {
            base.Channel.LeaseTransferRequestDelete(token, leaseTransferRequestId);
        }
        
        public void LeaseTransferRequestUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.LeaseTransferRequestUpdate(token, dataSet);
        }
        
        public void LicenseStartEvaluation(WebServiceToken token) {
            base.Channel.LicenseStartEvaluation(token);
        }
        
        public byte[] LicenseGet(WebServiceToken token) {
            return base.Channel.LicenseGet(token);
        }
        
        public byte[] LicenseValidate(WebServiceToken token) {
            return base.Channel.LicenseValidate(token);
        }
        
        public System.Data.DataSet LogicalViewPopulate(WebServiceToken token) {
            return base.Channel.LogicalViewPopulate(token);
        }
        
        public int LogicalViewAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.LogicalViewAdd(token, dataSet);
        }
        
        public void LogicalViewUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.LogicalViewUpdate(token, dataSet);
        }
        
        public void LogicalViewDelete(WebServiceToken token, int viewId) {
            base.Channel.LogicalViewDelete(token, viewId);
        }
        
        public System.Data.DataSet LogicalViewCameraPopulate(WebServiceToken token) {
            return base.Channel.LogicalViewCameraPopulate(token);
        }
        
        public int LogicalViewCameraAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.LogicalViewCameraAdd(token, dataSet);
        }
        
        public void LogicalViewCameraUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.LogicalViewCameraUpdate(token, dataSet);
        }
        
        public void LogicalViewCameraDelete(WebServiceToken token, int logicalViewId, int cameraId) {
            base.Channel.LogicalViewCameraDelete(token, logicalViewId, cameraId);
        }
        
        public void LogicalViewCameraDeleteAll(WebServiceToken token, int logicalViewId) {
            base.Channel.LogicalViewCameraDeleteAll(token, logicalViewId);
        }
        
        public System.Data.DataSet LogicalViewFoldersPopulate(WebServiceToken token) {
            return base.Channel.LogicalViewFoldersPopulate(token);
        }
        
        public int LogicalViewFolderAdd(WebServiceToken token, System.Data.DataSet dataSet) {
            return base.Channel.LogicalViewFolderAdd(token, dataSet);
        }
        
        public void LogicalViewFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet) {
            base.Channel.LogicalViewFolderUpdate(token, dataSet);
        }
        
        public void LogicalViewFolderDelete(WebServiceToken token, int folderId) {
            base.Channel.LogicalViewFolderDelete(token, folderId);
        }
        
        public WebServiceToken UserAuthenticate(string userName, string passwordHash) {
            return base.Channel.UserAuthenticate(userName, passwordHash);
        }
        
        public void UserLoggedIn(WebServiceToken token, int userId, bool isLoggedIn) {
            base.Channel.UserLoggedIn(token, userId, isLoggedIn);
        }
    }
}
#pragma warning restore 1591
