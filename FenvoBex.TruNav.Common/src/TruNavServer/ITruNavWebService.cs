namespace FenvoBex.TruNav.Common.TruNavServer {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TruNavServer.ITruNavWebService")]
    public interface ITruNavWebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapFoldersPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/MapFoldersPopulateResponse")]
        System.Data.DataSet MapFoldersPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapFolderAdd", ReplyAction="http://tempuri.org/ITruNavWebService/MapFolderAddResponse")]
        int MapFolderAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapFolderUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/MapFolderUpdateResponse")]
        void MapFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapFolderDelete", ReplyAction="http://tempuri.org/ITruNavWebService/MapFolderDeleteResponse")]
        void MapFolderDelete(WebServiceToken token, int deviceFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapsPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/MapsPopulateResponse")]
        System.Data.DataSet MapsPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapAdd", ReplyAction="http://tempuri.org/ITruNavWebService/MapAddResponse")]
        int MapAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/MapUpdateResponse")]
        void MapUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/MapDelete", ReplyAction="http://tempuri.org/ITruNavWebService/MapDeleteResponse")]
        void MapDelete(WebServiceToken token, int mapId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/NotificationUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/NotificationUpdateResponse")]
        void NotificationUpdate(WebServiceToken token, int notificationHistoryId, bool isAcknowledged, System.Nullable<int> acknowledgedByUserId, string rlmUserName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/NotificationsAcknowledgeAll", ReplyAction="http://tempuri.org/ITruNavWebService/NotificationsAcknowledgeAllResponse")]
        void NotificationsAcknowledgeAll(WebServiceToken token, int acknowledgedByUserId, string rlmUserName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/NotificationsAcknowledgeAllForDevice", ReplyAction="http://tempuri.org/ITruNavWebService/NotificationsAcknowledgeAllForDeviceResponse")]
        void NotificationsAcknowledgeAllForDevice(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/NotificationsAcknowledgeAllForCamera", ReplyAction="http://tempuri.org/ITruNavWebService/NotificationsAcknowledgeAllForCameraResponse")]
        void NotificationsAcknowledgeAllForCamera(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int cameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/NotifierPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/NotifierPopulateResponse")]
        System.Data.DataSet NotifierPopulate(WebServiceToken token, int userId, bool showUnacknowledged, string notificationTypeFilter, System.DateTime startTime, System.DateTime endTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequenceAdd", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequenceAddResponse")]
        int PtzSequenceAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequencesPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequencesPopulateResponse")]
        System.Data.DataSet PtzSequencesPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequenceUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequenceUpdateResponse")]
        void PtzSequenceUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzPresetAdd", ReplyAction="http://tempuri.org/ITruNavWebService/PtzPresetAddResponse")]
        int PtzPresetAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzPresetUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/PtzPresetUpdateResponse")]
        void PtzPresetUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequenceDelete", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequenceDeleteResponse")]
        void PtzSequenceDelete(WebServiceToken token, int ptzSequenceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequencsePresetAdd", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequencsePresetAddResponse")]
        int PtzSequencsePresetAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequencsePresetUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequencsePresetUpdateResponse")]
        void PtzSequencsePresetUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/PtzSequencePresetDelete", ReplyAction="http://tempuri.org/ITruNavWebService/PtzSequencePresetDeleteResponse")]
        void PtzSequencePresetDelete(WebServiceToken token, int ptzSequenceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTasksPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTasksPopulateResponse")]
        System.Data.DataSet ScheduledTasksPopulate(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTasksByStatus", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTasksByStatusResponse")]
        System.Data.DataSet ScheduledTasksByStatus(WebServiceToken token, string status, bool bSelectAll);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTaskAdd", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTaskAddResponse")]
        int ScheduledTaskAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTaskUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTaskUpdateResponse")]
        void ScheduledTaskUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTaskUpdateStatus", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTaskUpdateStatusResponse")]
        void ScheduledTaskUpdateStatus(WebServiceToken token, int id, int status, string statusMessage, string failureReason, System.DateTime startTime, System.DateTime endTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTaskDelete", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTaskDeleteResponse")]
        void ScheduledTaskDelete(WebServiceToken token, int taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ScheduledTaskById", ReplyAction="http://tempuri.org/ITruNavWebService/ScheduledTaskByIdResponse")]
        System.Data.DataSet ScheduledTaskById(WebServiceToken token, int taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GetServerState", ReplyAction="http://tempuri.org/ITruNavWebService/GetServerStateResponse")]
        System.Xml.XmlElement GetServerState(WebServiceAccessToken token, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/SettingsServerGet", ReplyAction="http://tempuri.org/ITruNavWebService/SettingsServerGetResponse")]
        System.Xml.XmlElement SettingsServerGet(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/SettingsServerUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/SettingsServerUpdateResponse")]
        void SettingsServerUpdate(WebServiceToken token, System.Xml.XmlElement xmlElement, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/SettingsCustomNotificationGet", ReplyAction="http://tempuri.org/ITruNavWebService/SettingsCustomNotificationGetResponse")]
        System.Xml.XmlElement SettingsCustomNotificationGet(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/SettingsCustomNotificationUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/SettingsCustomNotificationUpdateResponse")]
        void SettingsCustomNotificationUpdate(WebServiceToken token, System.Xml.XmlElement xmlElement, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/SettingsUserGet", ReplyAction="http://tempuri.org/ITruNavWebService/SettingsUserGetResponse")]
        System.Xml.XmlElement SettingsUserGet(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/SettingsUserUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/SettingsUserUpdateResponse")]
        void SettingsUserUpdate(WebServiceToken token, int userId, System.Xml.XmlElement xmlElement, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ViewStateUserGet", ReplyAction="http://tempuri.org/ITruNavWebService/ViewStateUserGetResponse")]
        System.Xml.XmlElement ViewStateUserGet(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/ViewStateUserUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/ViewStateUserUpdateResponse")]
        void ViewStateUserUpdate(WebServiceToken token, int userId, System.Xml.XmlElement xmlElement, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserAdd", ReplyAction="http://tempuri.org/ITruNavWebService/UserAddResponse")]
        int UserAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/UserUpdateResponse")]
        void UserUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserUpdateStatus", ReplyAction="http://tempuri.org/ITruNavWebService/UserUpdateStatusResponse")]
        void UserUpdateStatus(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserUpdateAuthentication", ReplyAction="http://tempuri.org/ITruNavWebService/UserUpdateAuthenticationResponse")]
        void UserUpdateAuthentication(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserReset", ReplyAction="http://tempuri.org/ITruNavWebService/UserResetResponse")]
        void UserReset(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserDelete", ReplyAction="http://tempuri.org/ITruNavWebService/UserDeleteResponse")]
        void UserDelete(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserGetStatus", ReplyAction="http://tempuri.org/ITruNavWebService/UserGetStatusResponse")]
        bool UserGetStatus(WebServiceToken token, int userId, string fieldName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteFoldersPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteFoldersPopulateResponse")]
        System.Data.DataSet WebSiteFoldersPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteFolderAdd", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteFolderAddResponse")]
        int WebSiteFolderAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteFolderUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteFolderUpdateResponse")]
        void WebSiteFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteFolderDelete", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteFolderDeleteResponse")]
        void WebSiteFolderDelete(WebServiceToken token, int webSiteFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSitesPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/WebSitesPopulateResponse")]
        System.Data.DataSet WebSitesPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteAdd", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteAddResponse")]
        int WebSiteAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteUpdateResponse")]
        void WebSiteUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/WebSiteDelete", ReplyAction="http://tempuri.org/ITruNavWebService/WebSiteDeleteResponse")]
        void WebSiteDelete(WebServiceToken token, int webSiteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GetAccessTokenSeed", ReplyAction="http://tempuri.org/ITruNavWebService/GetAccessTokenSeedResponse")]
        string GetAccessTokenSeed();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AuthenticateClientVersion", ReplyAction="http://tempuri.org/ITruNavWebService/AuthenticateClientVersionResponse")]
        bool AuthenticateClientVersion(string clientVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/TestConnection", ReplyAction="http://tempuri.org/ITruNavWebService/TestConnectionResponse")]
        void TestConnection();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/IsServiceRunning", ReplyAction="http://tempuri.org/ITruNavWebService/IsServiceRunningResponse")]
        bool IsServiceRunning(WebServiceToken token, string serviceType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelFoldersPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelFoldersPopulateResponse")]
        System.Data.DataSet AccessControlPanelFoldersPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelFolderAdd", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelFolderAddResponse")]
        int AccessControlPanelFolderAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelFolderUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelFolderUpdateResponse")]
        void AccessControlPanelFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelFolderDelete", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelFolderDeleteResponse")]
        void AccessControlPanelFolderDelete(WebServiceToken token, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelsPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelsPopulateResponse")]
        byte[] AccessControlPanelsPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelAdd", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelAddResponse")]
        int AccessControlPanelAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelUpdateResponse")]
        void AccessControlPanelUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AccessControlPanelDelete", ReplyAction="http://tempuri.org/ITruNavWebService/AccessControlPanelDeleteResponse")]
        void AccessControlPanelDelete(WebServiceToken token, int panelId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AuditHistoryAdd", ReplyAction="http://tempuri.org/ITruNavWebService/AuditHistoryAddResponse")]
        int AuditHistoryAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GetAuditHistoryResults", ReplyAction="http://tempuri.org/ITruNavWebService/GetAuditHistoryResultsResponse")]
        System.Data.DataSet GetAuditHistoryResults(WebServiceToken token, bool[] filter, System.DateTime startDateTime, System.DateTime endDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/AuditHistoryAddOffline", ReplyAction="http://tempuri.org/ITruNavWebService/AuditHistoryAddOfflineResponse")]
        bool AuditHistoryAddOffline(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraCheckGetList", ReplyAction="http://tempuri.org/ITruNavWebService/CameraCheckGetListResponse")]
        System.Data.DataSet CameraCheckGetList(WebServiceToken token, int deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraCheckAdd", ReplyAction="http://tempuri.org/ITruNavWebService/CameraCheckAddResponse")]
        int CameraCheckAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraCheckUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/CameraCheckUpdateResponse")]
        void CameraCheckUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraCheckDelete", ReplyAction="http://tempuri.org/ITruNavWebService/CameraCheckDeleteResponse")]
        void CameraCheckDelete(WebServiceToken token, int deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraAdd", ReplyAction="http://tempuri.org/ITruNavWebService/CameraAddResponse")]
        int CameraAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/CameraUpdateResponse")]
        void CameraUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CameraDelete", ReplyAction="http://tempuri.org/ITruNavWebService/CameraDeleteResponse")]
        void CameraDelete(WebServiceToken token, int cameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CustomViewsPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/CustomViewsPopulateResponse")]
        System.Data.DataSet CustomViewsPopulate(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CustomViewAdd", ReplyAction="http://tempuri.org/ITruNavWebService/CustomViewAddResponse")]
        int CustomViewAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CustomViewUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/CustomViewUpdateResponse")]
        void CustomViewUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/CustomViewDelete", ReplyAction="http://tempuri.org/ITruNavWebService/CustomViewDeleteResponse")]
        void CustomViewDelete(WebServiceToken token, int customViewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DatabaseGetSqlServerInformation", ReplyAction="http://tempuri.org/ITruNavWebService/DatabaseGetSqlServerInformationResponse")]
        string DatabaseGetSqlServerInformation(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DatabaseBackup", ReplyAction="http://tempuri.org/ITruNavWebService/DatabaseBackupResponse")]
        void DatabaseBackup(WebServiceToken token, string databaseFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DatabaseRestore", ReplyAction="http://tempuri.org/ITruNavWebService/DatabaseRestoreResponse")]
        void DatabaseRestore(WebServiceToken token, string databaseFile, string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceExtendedPropertiesPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceExtendedPropertiesPopulateResponse")]
        System.Data.DataSet DeviceExtendedPropertiesPopulate(WebServiceToken token, int[] deviceIds_a, System.DateTime day);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DiagnosticsAdd", ReplyAction="http://tempuri.org/ITruNavWebService/DiagnosticsAddResponse")]
        int DiagnosticsAdd(System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DevicesAndCamerasPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/DevicesAndCamerasPopulateResponse")]
        byte[] DevicesAndCamerasPopulate(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceAdd", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceAddResponse")]
        int DeviceAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceUpdateResponse")]
        void DeviceUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceDelete", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceDeleteResponse")]
        void DeviceDelete(WebServiceToken token, int deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceFolderAdd", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceFolderAddResponse")]
        int DeviceFolderAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceFolderUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceFolderUpdateResponse")]
        void DeviceFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/DeviceFolderDelete", ReplyAction="http://tempuri.org/ITruNavWebService/DeviceFolderDeleteResponse")]
        void DeviceFolderDelete(WebServiceToken token, int deviceFolderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GroupsAndUsersPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/GroupsAndUsersPopulateResponse")]
        byte[] GroupsAndUsersPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GroupAdd", ReplyAction="http://tempuri.org/ITruNavWebService/GroupAddResponse")]
        int GroupAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GroupUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/GroupUpdateResponse")]
        void GroupUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/GroupDelete", ReplyAction="http://tempuri.org/ITruNavWebService/GroupDeleteResponse")]
        void GroupDelete(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LastActivityGetInitialState", ReplyAction="http://tempuri.org/ITruNavWebService/LastActivityGetInitialStateResponse")]
        string LastActivityGetInitialState(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LastActivityGetChanges", ReplyAction="http://tempuri.org/ITruNavWebService/LastActivityGetChangesResponse")]
        string LastActivityGetChanges(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LastActivityClientLogout", ReplyAction="http://tempuri.org/ITruNavWebService/LastActivityClientLogoutResponse")]
        void LastActivityClientLogout(WebServiceToken token, int userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraAdd", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraAddResponse")]
        DatabaseConnectionResponseEnum LeaseCameraAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraGetByCameraId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraGetByCameraIdResponse")]
        System.Data.DataSet LeaseCameraGetByCameraId(WebServiceToken token, int cameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraGetByLeaseCameraId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraGetByLeaseCameraIdResponse")]
        System.Data.DataSet LeaseCameraGetByLeaseCameraId(WebServiceToken token, int leaseCameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraGetByLeaseDeviceIdAndCameraId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraGetByLeaseDeviceIdAndCameraIdResponse")]
        System.Data.DataSet LeaseCameraGetByLeaseDeviceIdAndCameraId(WebServiceToken token, int leaseDeviceId, int cameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraGetByLeaseDeviceId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraGetByLeaseDeviceIdResponse")]
        System.Data.DataSet LeaseCameraGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraDeleteByLeaseCameraId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraDeleteByLeaseCameraIdResponse")]
        void LeaseCameraDeleteByLeaseCameraId(WebServiceToken token, int leaseCameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraDeleteByLeaseDeviceId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraDeleteByLeaseDeviceIdResponse")]
        void LeaseCameraDeleteByLeaseDeviceId(WebServiceToken token, int leaseDeviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseCameraUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseCameraUpdateResponse")]
        void LeaseCameraUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceGetByLeaseDeviceId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceGetByLeaseDeviceIdResponse")]
        System.Data.DataSet LeaseDeviceGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceGetByUserIdAndClientId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceGetByUserIdAndClientIdResponse")]
        System.Data.DataSet LeaseDeviceGetByUserIdAndClientId(WebServiceToken token, int userId, System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceGetByDeviceId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceGetByDeviceIdResponse")]
        System.Data.DataSet LeaseDeviceGetByDeviceId(WebServiceToken token, int deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteExpired", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteExpiredResponse")]
        void LeaseDeviceDeleteExpired(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceAdd", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceAddResponse")]
        DatabaseConnectionResponseEnum LeaseDeviceAdd(WebServiceToken token, System.Data.DataSet dataSet, int allowedInactiveMinutes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteByLeaseDeviceId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteByLeaseDeviceIdResponse")]
        void LeaseDeviceDeleteByLeaseDeviceId(WebServiceToken token, int leaseDeviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceDelete", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteResponse")]
        void LeaseDeviceDelete(WebServiceToken token, int deviceId, System.Guid clientId, int connectionType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteAllByClientId", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceDeleteAllByClientIdResponse")]
        void LeaseDeviceDeleteAllByClientId(WebServiceToken token, System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceUpdateResponse")]
        void LeaseDeviceUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseDeviceUpdateHeartBeat", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseDeviceUpdateHeartBeatResponse")]
        void LeaseDeviceUpdateHeartBeat(WebServiceToken token, System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseTransferRequestGet", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseTransferRequestGetResponse")]
        System.Data.DataSet LeaseTransferRequestGet(WebServiceToken token, int userId, System.Guid clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseTransferRequestAdd", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseTransferRequestAddResponse")]
        int LeaseTransferRequestAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseTransferRequestDelete", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseTransferRequestDeleteResponse")]
        void LeaseTransferRequestDelete(WebServiceToken token, int leaseTransferRequestId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LeaseTransferRequestUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/LeaseTransferRequestUpdateResponse")]
        void LeaseTransferRequestUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LicenseStartEvaluation", ReplyAction="http://tempuri.org/ITruNavWebService/LicenseStartEvaluationResponse")]
        void LicenseStartEvaluation(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LicenseGet", ReplyAction="http://tempuri.org/ITruNavWebService/LicenseGetResponse")]
        byte[] LicenseGet(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LicenseValidate", ReplyAction="http://tempuri.org/ITruNavWebService/LicenseValidateResponse")]
        byte[] LicenseValidate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewPopulateResponse")]
        System.Data.DataSet LogicalViewPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewAdd", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewAddResponse")]
        int LogicalViewAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewUpdateResponse")]
        void LogicalViewUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewDelete", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewDeleteResponse")]
        void LogicalViewDelete(WebServiceToken token, int viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewCameraPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewCameraPopulateResponse")]
        System.Data.DataSet LogicalViewCameraPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewCameraAdd", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewCameraAddResponse")]
        int LogicalViewCameraAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewCameraUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewCameraUpdateResponse")]
        void LogicalViewCameraUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewCameraDelete", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewCameraDeleteResponse")]
        void LogicalViewCameraDelete(WebServiceToken token, int logicalViewId, int cameraId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewCameraDeleteAll", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewCameraDeleteAllResponse")]
        void LogicalViewCameraDeleteAll(WebServiceToken token, int logicalViewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewFoldersPopulate", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewFoldersPopulateResponse")]
        System.Data.DataSet LogicalViewFoldersPopulate(WebServiceToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewFolderAdd", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewFolderAddResponse")]
        int LogicalViewFolderAdd(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewFolderUpdate", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewFolderUpdateResponse")]
        void LogicalViewFolderUpdate(WebServiceToken token, System.Data.DataSet dataSet);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/LogicalViewFolderDelete", ReplyAction="http://tempuri.org/ITruNavWebService/LogicalViewFolderDeleteResponse")]
        void LogicalViewFolderDelete(WebServiceToken token, int folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserAuthenticate", ReplyAction="http://tempuri.org/ITruNavWebService/UserAuthenticateResponse")]
        WebServiceToken UserAuthenticate(string userName, string passwordHash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITruNavWebService/UserLoggedIn", ReplyAction="http://tempuri.org/ITruNavWebService/UserLoggedInResponse")]
        void UserLoggedIn(WebServiceToken token, int userId, bool isLoggedIn);
    }
}
