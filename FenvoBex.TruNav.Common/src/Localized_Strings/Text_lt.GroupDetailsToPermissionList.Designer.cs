namespace FenvoBex.TruNav.Common.Localized_Strings {
    internal partial class Text_lt {
        
        internal static string GroupDetails_ButtonAddSelectedText {
            get {
                return ResourceManager.GetString("GroupDetails_ButtonAddSelectedText", resourceCulture);
            }
        }
        
        internal static string GroupDetails_ButtonRemoveAll {
            get {
                return ResourceManager.GetString("GroupDetails_ButtonRemoveAll", resourceCulture);
            }
        }
        
        internal static string GroupDetails_ButtonRemoveSelected {
            get {
                return ResourceManager.GetString("GroupDetails_ButtonRemoveSelected", resourceCulture);
            }
        }
        
        internal static string GroupDetails_ErrorProviderGroupNameIsNotUnique {
            get {
                return ResourceManager.GetString("GroupDetails_ErrorProviderGroupNameIsNotUnique", resourceCulture);
            }
        }
        
        internal static string GroupDetails_LabelConnectionPriority {
            get {
                return ResourceManager.GetString("GroupDetails_LabelConnectionPriority", resourceCulture);
            }
        }
        
        internal static string GroupDetails_LabelGroupMembersText {
            get {
                return ResourceManager.GetString("GroupDetails_LabelGroupMembersText", resourceCulture);
            }
        }
        
        internal static string GroupDetails_LabelGroupNameText {
            get {
                return ResourceManager.GetString("GroupDetails_LabelGroupNameText", resourceCulture);
            }
        }
        
        internal static string GroupDetails_LabeUsersText {
            get {
                return ResourceManager.GetString("GroupDetails_LabeUsersText", resourceCulture);
            }
        }
        
        internal static string Licensing_CouldNotProcessLicenseKey {
            get {
                return ResourceManager.GetString("Licensing_CouldNotProcessLicenseKey", resourceCulture);
            }
        }
        
        internal static string Licensing_CouldNotUpdateLicense {
            get {
                return ResourceManager.GetString("Licensing_CouldNotUpdateLicense", resourceCulture);
            }
        }
        
        internal static string Licensing_Exception_CannoteDeleteLicense {
            get {
                return ResourceManager.GetString("Licensing_Exception_CannoteDeleteLicense", resourceCulture);
            }
        }
        
        internal static string Licensing_Exception_CannotRestorePreEvaluationLicense {
            get {
                return ResourceManager.GetString("Licensing_Exception_CannotRestorePreEvaluationLicense", resourceCulture);
            }
        }
        
        internal static string Licensing_InvalidLicense {
            get {
                return ResourceManager.GetString("Licensing_InvalidLicense", resourceCulture);
            }
        }
        
        internal static string Licensing_NoLicenseAvailable {
            get {
                return ResourceManager.GetString("Licensing_NoLicenseAvailable", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusEvaluating {
            get {
                return ResourceManager.GetString("Licensing_StatusEvaluating", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusExceedAllowedInstances {
            get {
                return ResourceManager.GetString("Licensing_StatusExceedAllowedInstances", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusExpired {
            get {
                return ResourceManager.GetString("Licensing_StatusExpired", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusInvalidComputer {
            get {
                return ResourceManager.GetString("Licensing_StatusInvalidComputer", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusInvalidProduct {
            get {
                return ResourceManager.GetString("Licensing_StatusInvalidProduct", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusInvalidState {
            get {
                return ResourceManager.GetString("Licensing_StatusInvalidState", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusInvalidVersion {
            get {
                return ResourceManager.GetString("Licensing_StatusInvalidVersion", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusLocked {
            get {
                return ResourceManager.GetString("Licensing_StatusLocked", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusNeedsActiviation {
            get {
                return ResourceManager.GetString("Licensing_StatusNeedsActiviation", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusNone {
            get {
                return ResourceManager.GetString("Licensing_StatusNone", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusPreEvaluation {
            get {
                return ResourceManager.GetString("Licensing_StatusPreEvaluation", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusPurchased {
            get {
                return ResourceManager.GetString("Licensing_StatusPurchased", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusTerminated {
            get {
                return ResourceManager.GetString("Licensing_StatusTerminated", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusTrialExpired {
            get {
                return ResourceManager.GetString("Licensing_StatusTrialExpired", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusWillExpireTomorrow {
            get {
                return ResourceManager.GetString("Licensing_StatusWillExpireTomorrow", resourceCulture);
            }
        }
        
        internal static string Licensing_StatusWillExpireXdays {
            get {
                return ResourceManager.GetString("Licensing_StatusWillExpireXdays", resourceCulture);
            }
        }
        
        internal static string Licensing_ValidLicense {
            get {
                return ResourceManager.GetString("Licensing_ValidLicense", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_ScheduledTaskCanceled {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_ScheduledTaskCanceled", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_ScheduledTaskFailed {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_ScheduledTaskFailed", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_ScheduledTaskFailedMessage {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_ScheduledTaskFailedMessage", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_ScheduledTaskFailedReason {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_ScheduledTaskFailedReason", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_ScheduledTaskPending {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_ScheduledTaskPending", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_ScheduledTaskSuccessful {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_ScheduledTaskSuccessful", resourceCulture);
            }
        }
        
        internal static string LocalSchedulingProcessor_StatusBarMessageScheduledTaskInProgress {
            get {
                return ResourceManager.GetString("LocalSchedulingProcessor_StatusBarMessageScheduledTaskInProgress", resourceCulture);
            }
        }
        
        internal static string MapCaption_LabelCloseTooltip {
            get {
                return ResourceManager.GetString("MapCaption_LabelCloseTooltip", resourceCulture);
            }
        }
        
        internal static string MapCaption_LabelTitleTooltip {
            get {
                return ResourceManager.GetString("MapCaption_LabelTitleTooltip", resourceCulture);
            }
        }
        
        internal static string Navigator_AddDevice {
            get {
                return ResourceManager.GetString("Navigator_AddDevice", resourceCulture);
            }
        }
        
        internal static string Navigator_AddDeviceFromList {
            get {
                return ResourceManager.GetString("Navigator_AddDeviceFromList", resourceCulture);
            }
        }
        
        internal static string Navigator_AddDeviceManually {
            get {
                return ResourceManager.GetString("Navigator_AddDeviceManually", resourceCulture);
            }
        }
        
        internal static string Navigator_AddDeviceToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_AddDeviceToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_AddEncoder {
            get {
                return ResourceManager.GetString("Navigator_AddEncoder", resourceCulture);
            }
        }
        
        internal static string Navigator_AddEncoder_EncoderHasAlreadyBeenAdded {
            get {
                return ResourceManager.GetString("Navigator_AddEncoder_EncoderHasAlreadyBeenAdded", resourceCulture);
            }
        }
        
        internal static string Navigator_AddFolder {
            get {
                return ResourceManager.GetString("Navigator_AddFolder", resourceCulture);
            }
        }
        
        internal static string Navigator_AddGroupToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_AddGroupToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_AddIpCameraFromList {
            get {
                return ResourceManager.GetString("Navigator_AddIpCameraFromList", resourceCulture);
            }
        }
        
        internal static string Navigator_AddIpCameraManually {
            get {
                return ResourceManager.GetString("Navigator_AddIpCameraManually", resourceCulture);
            }
        }
        
        internal static string Navigator_AddIpCameras {
            get {
                return ResourceManager.GetString("Navigator_AddIpCameras", resourceCulture);
            }
        }
        
        internal static string Navigator_AddIpCameras_CameraHasAlreadyBeenAdded {
            get {
                return ResourceManager.GetString("Navigator_AddIpCameras_CameraHasAlreadyBeenAdded", resourceCulture);
            }
        }
        
        internal static string Navigator_AddMap {
            get {
                return ResourceManager.GetString("Navigator_AddMap", resourceCulture);
            }
        }
        
        internal static string Navigator_AddUserToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_AddUserToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_AddWebsite {
            get {
                return ResourceManager.GetString("Navigator_AddWebsite", resourceCulture);
            }
        }
        
        internal static string Navigator_CameraCheck {
            get {
                return ResourceManager.GetString("Navigator_CameraCheck", resourceCulture);
            }
        }
        
        internal static string Navigator_CameraToolStripMenuItemSearch {
            get {
                return ResourceManager.GetString("Navigator_CameraToolStripMenuItemSearch", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigurationDownload {
            get {
                return ResourceManager.GetString("Navigator_ConfigurationDownload", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigurationUpload {
            get {
                return ResourceManager.GetString("Navigator_ConfigurationUpload", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigureCameraToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_ConfigureCameraToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigureDevice {
            get {
                return ResourceManager.GetString("Navigator_ConfigureDevice", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigureEncoder {
            get {
                return ResourceManager.GetString("Navigator_ConfigureEncoder", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigureMap {
            get {
                return ResourceManager.GetString("Navigator_ConfigureMap", resourceCulture);
            }
        }
        
        internal static string Navigator_ConfigureWebsite {
            get {
                return ResourceManager.GetString("Navigator_ConfigureWebsite", resourceCulture);
            }
        }
        
        internal static string Navigator_ConnectDeviceOfflineToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_ConnectDeviceOfflineToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_DeactivateUserToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_DeactivateUserToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteCameraToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_DeleteCameraToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteDevice {
            get {
                return ResourceManager.GetString("Navigator_DeleteDevice", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteDeviceCaption {
            get {
                return ResourceManager.GetString("Navigator_DeleteDeviceCaption", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteEncoder {
            get {
                return ResourceManager.GetString("Navigator_DeleteEncoder", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteFolder {
            get {
                return ResourceManager.GetString("Navigator_DeleteFolder", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteGroupToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_DeleteGroupToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteIpCameras {
            get {
                return ResourceManager.GetString("Navigator_DeleteIpCameras", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteMap {
            get {
                return ResourceManager.GetString("Navigator_DeleteMap", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteMaps {
            get {
                return ResourceManager.GetString("Navigator_DeleteMaps", resourceCulture);
            }
        }
        
        internal static string Navigator_DeletePanoramicCameraCaption {
            get {
                return ResourceManager.GetString("Navigator_DeletePanoramicCameraCaption", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteRecorders {
            get {
                return ResourceManager.GetString("Navigator_DeleteRecorders", resourceCulture);
            }
        }
        
        internal static string Navigator_DeleteWebsite {
            get {
                return ResourceManager.GetString("Navigator_DeleteWebsite", resourceCulture);
            }
        }
        
        internal static string Navigator_DeviceManagement {
            get {
                return ResourceManager.GetString("Navigator_DeviceManagement", resourceCulture);
            }
        }
        
        internal static string Navigator_DeviceManagementTooltip {
            get {
                return ResourceManager.GetString("Navigator_DeviceManagementTooltip", resourceCulture);
            }
        }
        
        internal static string Navigator_Devices {
            get {
                return ResourceManager.GetString("Navigator_Devices", resourceCulture);
            }
        }
        
        internal static string Navigator_ExportAddressBookToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_ExportAddressBookToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_GroupProperties {
            get {
                return ResourceManager.GetString("Navigator_GroupProperties", resourceCulture);
            }
        }
        
        internal static string Navigator_Groups {
            get {
                return ResourceManager.GetString("Navigator_Groups", resourceCulture);
            }
        }
        
        internal static string Navigator_ImportAddressBookToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_ImportAddressBookToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_IncludeDeactivatedUsersToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_IncludeDeactivatedUsersToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_LabelCaption {
            get {
                return ResourceManager.GetString("Navigator_LabelCaption", resourceCulture);
            }
        }
        
        internal static string Navigator_ManageIpCameras {
            get {
                return ResourceManager.GetString("Navigator_ManageIpCameras", resourceCulture);
            }
        }
        
        internal static string Navigator_ManageSequences {
            get {
                return ResourceManager.GetString("Navigator_ManageSequences", resourceCulture);
            }
        }
        
        internal static string Navigator_Maps {
            get {
                return ResourceManager.GetString("Navigator_Maps", resourceCulture);
            }
        }
        
        internal static string Navigator_MessageBoxInvalidGroupNameBody {
            get {
                return ResourceManager.GetString("Navigator_MessageBoxInvalidGroupNameBody", resourceCulture);
            }
        }
        
        internal static string Navigator_Navigator_RenameGroupToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_Navigator_RenameGroupToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_PresetSequences {
            get {
                return ResourceManager.GetString("Navigator_PresetSequences", resourceCulture);
            }
        }
        
        internal static string Navigator_Properties {
            get {
                return ResourceManager.GetString("Navigator_Properties", resourceCulture);
            }
        }
        
        internal static string Navigator_RebootDevice {
            get {
                return ResourceManager.GetString("Navigator_RebootDevice", resourceCulture);
            }
        }
        
        internal static string Navigator_RebootEncoder {
            get {
                return ResourceManager.GetString("Navigator_RebootEncoder", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameCameraToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_RenameCameraToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameDevice {
            get {
                return ResourceManager.GetString("Navigator_RenameDevice", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameEncoder {
            get {
                return ResourceManager.GetString("Navigator_RenameEncoder", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameFolder {
            get {
                return ResourceManager.GetString("Navigator_RenameFolder", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameMap {
            get {
                return ResourceManager.GetString("Navigator_RenameMap", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameUserToolStripMenuItem {
            get {
                return ResourceManager.GetString("Navigator_RenameUserToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Navigator_RenameWebsite {
            get {
                return ResourceManager.GetString("Navigator_RenameWebsite", resourceCulture);
            }
        }
        
        internal static string Navigator_RestoreFactoryDefaults {
            get {
                return ResourceManager.GetString("Navigator_RestoreFactoryDefaults", resourceCulture);
            }
        }
        
        internal static string Navigator_ResynchingToDevice {
            get {
                return ResourceManager.GetString("Navigator_ResynchingToDevice", resourceCulture);
            }
        }
        
        internal static string Navigator_RunDeviceReport {
            get {
                return ResourceManager.GetString("Navigator_RunDeviceReport", resourceCulture);
            }
        }
        
        internal static string Navigator_RunDiagnosticError {
            get {
                return ResourceManager.GetString("Navigator_RunDiagnosticError", resourceCulture);
            }
        }
        
        internal static string Navigator_RunDiagnostics {
            get {
                return ResourceManager.GetString("Navigator_RunDiagnostics", resourceCulture);
            }
        }
        
        internal static string Navigator_RunDiskAnalysis {
            get {
                return ResourceManager.GetString("Navigator_RunDiskAnalysis", resourceCulture);
            }
        }
        
        internal static string Navigator_RunEncoderReport {
            get {
                return ResourceManager.GetString("Navigator_RunEncoderReport", resourceCulture);
            }
        }
        
        internal static string Navigator_RunHealthDiagnostics {
            get {
                return ResourceManager.GetString("Navigator_RunHealthDiagnostics", resourceCulture);
            }
        }
        
        internal static string Navigator_Settings {
            get {
                return ResourceManager.GetString("Navigator_Settings", resourceCulture);
            }
        }
        
        internal static string Navigator_SyncWithServer {
            get {
                return ResourceManager.GetString("Navigator_SyncWithServer", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemAddFolder {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemAddFolder", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemAssignToEventMonitor {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemAssignToEventMonitor", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemDeactivateUser {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemDeactivateUser", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemDeleteFolder {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemDeleteFolder", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemRenameFolder {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemRenameFolder", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemServerTasksBulkConfiguration {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemServerTasksBulkConfiguration", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemServerTasksBulkFirmwareUpload {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemServerTasksBulkFirmwareUpload", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemServerTasksDatabaseBackup {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemServerTasksDatabaseBackup", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemServerTasksDatabaseRestore {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemServerTasksDatabaseRestore", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemShowUserList {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemShowUserList", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemTasks {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemTasks", resourceCulture);
            }
        }
        
        internal static string Navigator_ToolStripMenuItemUserListExport {
            get {
                return ResourceManager.GetString("Navigator_ToolStripMenuItemUserListExport", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipCameraDisabledBecauseExceededLorreriaLicenses {
            get {
                return ResourceManager.GetString("Navigator_TooltipCameraDisabledBecauseExceededLorreriaLicenses", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipCameraDisabledBecauseExceededThirdPartyLicenses {
            get {
                return ResourceManager.GetString("Navigator_TooltipCameraDisabledBecauseExceededThirdPartyLicenses", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipCameraDisabledBecauseLicenseExpired {
            get {
                return ResourceManager.GetString("Navigator_TooltipCameraDisabledBecauseLicenseExpired", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipCameraDisabledBecauseLicenseHasInvalidStatus {
            get {
                return ResourceManager.GetString("Navigator_TooltipCameraDisabledBecauseLicenseHasInvalidStatus", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipCameraDisabledBecauseLicenseLocked {
            get {
                return ResourceManager.GetString("Navigator_TooltipCameraDisabledBecauseLicenseLocked", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipCameraDisabledBecauseLicenseMissing {
            get {
                return ResourceManager.GetString("Navigator_TooltipCameraDisabledBecauseLicenseMissing", resourceCulture);
            }
        }
        
        internal static string Navigator_TooltipTriggerOutputs {
            get {
                return ResourceManager.GetString("Navigator_TooltipTriggerOutputs", resourceCulture);
            }
        }
        
        internal static string Navigator_UploadFirmware {
            get {
                return ResourceManager.GetString("Navigator_UploadFirmware", resourceCulture);
            }
        }
        
        internal static string Navigator_UserProperties {
            get {
                return ResourceManager.GetString("Navigator_UserProperties", resourceCulture);
            }
        }
        
        internal static string Navigator_Websites {
            get {
                return ResourceManager.GetString("Navigator_Websites", resourceCulture);
            }
        }
        
        internal static string Navigator_WebsiteUrl {
            get {
                return ResourceManager.GetString("Navigator_WebsiteUrl", resourceCulture);
            }
        }
        
        internal static string NavigatorDeleteIpCamera_MessageBoxWarningBody {
            get {
                return ResourceManager.GetString("NavigatorDeleteIpCamera_MessageBoxWarningBody", resourceCulture);
            }
        }
        
        internal static string NavigatorDeleteIpCameras_MessageBoxWarningBody {
            get {
                return ResourceManager.GetString("NavigatorDeleteIpCameras_MessageBoxWarningBody", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseExceeded {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseExceeded", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseExceededLorreriaCameras {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseExceededLorreriaCameras", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseExceededThirdPartyCameras {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseExceededThirdPartyCameras", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseExpired {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseExpired", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseInvalid {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseInvalid", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseLocked {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseLocked", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_LicenseMissing {
            get {
                return ResourceManager.GetString("NavigatorDevice_LicenseMissing", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_SyncWithServerCaption {
            get {
                return ResourceManager.GetString("NavigatorDevice_SyncWithServerCaption", resourceCulture);
            }
        }
        
        internal static string NavigatorDevice_SyncWithServerMessage {
            get {
                return ResourceManager.GetString("NavigatorDevice_SyncWithServerMessage", resourceCulture);
            }
        }
        
        internal static string Network_NetworkSettingsChangedMsg {
            get {
                return ResourceManager.GetString("Network_NetworkSettingsChangedMsg", resourceCulture);
            }
        }
        
        internal static string NotificationProcessor_EmailBody {
            get {
                return ResourceManager.GetString("NotificationProcessor_EmailBody", resourceCulture);
            }
        }
        
        internal static string NotificationProcessor_EmailBodyCameras {
            get {
                return ResourceManager.GetString("NotificationProcessor_EmailBodyCameras", resourceCulture);
            }
        }
        
        internal static string NotificationProcessor_EmailBodyDoNotReplyMessage {
            get {
                return ResourceManager.GetString("NotificationProcessor_EmailBodyDoNotReplyMessage", resourceCulture);
            }
        }
        
        internal static string NotificationProcessor_EmailSubject {
            get {
                return ResourceManager.GetString("NotificationProcessor_EmailSubject", resourceCulture);
            }
        }
        
        internal static string NotifierPanel_UnhandledColumn {
            get {
                return ResourceManager.GetString("NotifierPanel_UnhandledColumn", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_AcknowledgeNotifications {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_AcknowledgeNotifications", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ConfigureServer {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ConfigureServer", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ExportVideo {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ExportVideo", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ManageDeviceFolders {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ManageDeviceFolders", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ManageDevices {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ManageDevices", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ManageMaps {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ManageMaps", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ManagerUsersPermissions {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ManagerUsersPermissions", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ManageWebsite {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ManageWebsite", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_None {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_None", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_PanTiltZoom {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_PanTiltZoom", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_TriggerOutputs {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_TriggerOutputs", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ViewDeviceDiagnostics {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ViewDeviceDiagnostics", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ViewDiskAnalysis {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ViewDiskAnalysis", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ViewMaps {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ViewMaps", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ViewNotifications {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ViewNotifications", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_ViewWebsite {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_ViewWebsite", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_WatchLiveVideo {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_WatchLiveVideo", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_WatchPlaybackVideo {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_WatchPlaybackVideo", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_WatchPlaybackVideoHBW {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_WatchPlaybackVideoHBW", resourceCulture);
            }
        }
        
        internal static string PermissionCodeEnum_WatchVideoHBW {
            get {
                return ResourceManager.GetString("PermissionCodeEnum_WatchVideoHBW", resourceCulture);
            }
        }
        
        internal static string PermissionList_CheckboxGroupPermissionOverride {
            get {
                return ResourceManager.GetString("PermissionList_CheckboxGroupPermissionOverride", resourceCulture);
            }
        }
        
        internal static string PermissionList_ExceptionInvalidArguments {
            get {
                return ResourceManager.GetString("PermissionList_ExceptionInvalidArguments", resourceCulture);
            }
        }
        
        internal static string PermissionList_ExceptionInvalidPermission {
            get {
                return ResourceManager.GetString("PermissionList_ExceptionInvalidPermission", resourceCulture);
            }
        }
        
        internal static string PermissionList_ExceptionReadOnlyPermission {
            get {
                return ResourceManager.GetString("PermissionList_ExceptionReadOnlyPermission", resourceCulture);
            }
        }
    }
}
