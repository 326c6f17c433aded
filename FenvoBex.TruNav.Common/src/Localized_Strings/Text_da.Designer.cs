namespace FenvoBex.TruNav.Common.Localized_Strings {
    /// <summary>
    ///   En stærkt type ressourceklasse til at opdage lokaliserede strenge mv.
    /// </summary>
    // Klassen blev automatisk genereret af StronglyTypedResourceBuilder
    // klasse via et værktøj som ResGen eller Visual Studio.
    // Geninstaller muligheden ved tilføjelse eller fjernelse af medlemmer: ResGen
    // med filen /str eller geninstaller Microsoft.VSSDK-pakken.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class Text_da {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Text_da() {
        }
        
        /// <summary>
        ///   Returnerer det i cachen gemte ResourceManager-objekt, der anvendes af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenvoBex.TruNav.Common.Localized_Strings.Text_da", typeof(Text_da).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Tilsidesætter CurrentUICulture-egenskaben for den aktuelle tråd for alle
        ///   ressourceopslag ved hjælp af denne stærkt typede ressourceklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AppLog_AppLogUnhandledLevel {
            get {
                return ResourceManager.GetString("AppLog_AppLogUnhandledLevel", resourceCulture);
            }
        }
        
        internal static string AuditHistoryDeviceUnnamed {
            get {
                return ResourceManager.GetString("AuditHistoryDeviceUnnamed", resourceCulture);
            }
        }
        
        internal static string AuditHistoryOutput {
            get {
                return ResourceManager.GetString("AuditHistoryOutput", resourceCulture);
            }
        }
        
        internal static string AuditHistoryOutputActivated {
            get {
                return ResourceManager.GetString("AuditHistoryOutputActivated", resourceCulture);
            }
        }
        
        internal static string AuditHistoryOutputDeactivated {
            get {
                return ResourceManager.GetString("AuditHistoryOutputDeactivated", resourceCulture);
            }
        }
        
        internal static string AuditHistoryTriggerType {
            get {
                return ResourceManager.GetString("AuditHistoryTriggerType", resourceCulture);
            }
        }
        
        internal static string AuthenticationComplexity_High {
            get {
                return ResourceManager.GetString("AuthenticationComplexity_High", resourceCulture);
            }
        }
        
        internal static string AuthenticationComplexity_Low {
            get {
                return ResourceManager.GetString("AuthenticationComplexity_Low", resourceCulture);
            }
        }
        
        internal static string AuthenticationComplexity_Medium {
            get {
                return ResourceManager.GetString("AuthenticationComplexity_Medium", resourceCulture);
            }
        }
        
        internal static string CameraBrick_Delete {
            get {
                return ResourceManager.GetString("CameraBrick_Delete", resourceCulture);
            }
        }
        
        internal static string CameraBrick_Orientation {
            get {
                return ResourceManager.GetString("CameraBrick_Orientation", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewGroupCompositeVideo {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewGroupCompositeVideo", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewGroupMiscellaneous {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewGroupMiscellaneous", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewGroupVideoStream {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewGroupVideoStream", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemAnonymousAccess {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemAnonymousAccess", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemDualStream {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemDualStream", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemImageRotation {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemImageRotation", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemJpeg {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemJpeg", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemLowBandwidth {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemLowBandwidth", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemMegapixel {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemMegapixel", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemMotionDetection {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemMotionDetection", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemQuality {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemQuality", resourceCulture);
            }
        }
        
        internal static string CameraCapabilities_ListViewItemUserConfig {
            get {
                return ResourceManager.GetString("CameraCapabilities_ListViewItemUserConfig", resourceCulture);
            }
        }
        
        internal static string CameraCapabilitiesIp_ListViewItemNo {
            get {
                return ResourceManager.GetString("CameraCapabilitiesIp_ListViewItemNo", resourceCulture);
            }
        }
        
        internal static string CameraCapabilitiesIp_ListViewItemYes {
            get {
                return ResourceManager.GetString("CameraCapabilitiesIp_ListViewItemYes", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_Autofocus {
            get {
                return ResourceManager.GetString("CameraPtzControls_Autofocus", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_ButtonRename {
            get {
                return ResourceManager.GetString("CameraPtzControls_ButtonRename", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_CameraPtzControlsPanTiltZoom {
            get {
                return ResourceManager.GetString("CameraPtzControls_CameraPtzControlsPanTiltZoom", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_LabelGoto {
            get {
                return ResourceManager.GetString("CameraPtzControls_LabelGoto", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_LabelPtzFocus {
            get {
                return ResourceManager.GetString("CameraPtzControls_LabelPtzFocus", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_LabelPtzIris {
            get {
                return ResourceManager.GetString("CameraPtzControls_LabelPtzIris", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_LabelPtzZoom {
            get {
                return ResourceManager.GetString("CameraPtzControls_LabelPtzZoom", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_LabelSet {
            get {
                return ResourceManager.GetString("CameraPtzControls_LabelSet", resourceCulture);
            }
        }
        
        internal static string CameraPtzControls_LabelSpeed {
            get {
                return ResourceManager.GetString("CameraPtzControls_LabelSpeed", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_Caption {
            get {
                return ResourceManager.GetString("CameraPtzSequences_Caption", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_DataGridViewTextBoxColumnDwellTimeSeconds {
            get {
                return ResourceManager.GetString("CameraPtzSequences_DataGridViewTextBoxColumnDwellTimeSeconds", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_DataGridViewTextBoxColumnPresetName {
            get {
                return ResourceManager.GetString("CameraPtzSequences_DataGridViewTextBoxColumnPresetName", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_DataGridViewTextBoxColumnSequenceName {
            get {
                return ResourceManager.GetString("CameraPtzSequences_DataGridViewTextBoxColumnSequenceName", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_DefaultNameOfSequence {
            get {
                return ResourceManager.GetString("CameraPtzSequences_DefaultNameOfSequence", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_ErrorProviderDwellTimeSecondsMustBeValueNumber {
            get {
                return ResourceManager.GetString("CameraPtzSequences_ErrorProviderDwellTimeSecondsMustBeValueNumber", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_LabelPresetOrder {
            get {
                return ResourceManager.GetString("CameraPtzSequences_LabelPresetOrder", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_LabelPresets {
            get {
                return ResourceManager.GetString("CameraPtzSequences_LabelPresets", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxConfirmDeleteSequenceBody {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxConfirmDeleteSequenceBody", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxDeleteSequenceText {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxDeleteSequenceText", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxInvalidEntryCaption {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxInvalidEntryCaption", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxNameNotUniqueBody {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxNameNotUniqueBody", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxSequenceNameCannotBeBlankBody {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxSequenceNameCannotBeBlankBody", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxSequenceNameMustBeAlphanumericBody {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxSequenceNameMustBeAlphanumericBody", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_MessageBoxSequenceNameNotUniqueBody {
            get {
                return ResourceManager.GetString("CameraPtzSequences_MessageBoxSequenceNameNotUniqueBody", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_StatusBarMessageRunningTestSequence {
            get {
                return ResourceManager.GetString("CameraPtzSequences_StatusBarMessageRunningTestSequence", resourceCulture);
            }
        }
        
        internal static string CameraPtzSequences_StatusBarMessageStoppingTestSequence {
            get {
                return ResourceManager.GetString("CameraPtzSequences_StatusBarMessageStoppingTestSequence", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_MsgLabel1 {
            get {
                return ResourceManager.GetString("ClientNewInstall_MsgLabel1", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_MsgLabel4WebServiceWebPage {
            get {
                return ResourceManager.GetString("ClientNewInstall_MsgLabel4WebServiceWebPage", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_Step1Label {
            get {
                return ResourceManager.GetString("ClientNewInstall_Step1Label", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_Step2Label {
            get {
                return ResourceManager.GetString("ClientNewInstall_Step2Label", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_Step3Label {
            get {
                return ResourceManager.GetString("ClientNewInstall_Step3Label", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_WebServiceWebpageClientDownloadMsgHeaderTitle {
            get {
                return ResourceManager.GetString("ClientNewInstall_WebServiceWebpageClientDownloadMsgHeaderTitle", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_WebServiceWebpageClientDownloadMsgLabel1 {
            get {
                return ResourceManager.GetString("ClientNewInstall_WebServiceWebpageClientDownloadMsgLabel1", resourceCulture);
            }
        }
        
        internal static string ClientNewInstall_WebServiceWebpageClientDownloadMsgLabel2 {
            get {
                return ResourceManager.GetString("ClientNewInstall_WebServiceWebpageClientDownloadMsgLabel2", resourceCulture);
            }
        }
        
        internal static string ClientSettings_AspectRatioFourThree {
            get {
                return ResourceManager.GetString("ClientSettings_AspectRatioFourThree", resourceCulture);
            }
        }
        
        internal static string ClientSettings_AspectRatioNone {
            get {
                return ResourceManager.GetString("ClientSettings_AspectRatioNone", resourceCulture);
            }
        }
        
        internal static string ClientSettings_AspectRatioSixteenNine {
            get {
                return ResourceManager.GetString("ClientSettings_AspectRatioSixteenNine", resourceCulture);
            }
        }
        
        internal static string ClientSettings_CameraOrder {
            get {
                return ResourceManager.GetString("ClientSettings_CameraOrder", resourceCulture);
            }
        }
        
        internal static string ClientSettings_CameraOrderByNumber {
            get {
                return ResourceManager.GetString("ClientSettings_CameraOrderByNumber", resourceCulture);
            }
        }
        
        internal static string ClientSettings_CameraOrderByTitle {
            get {
                return ResourceManager.GetString("ClientSettings_CameraOrderByTitle", resourceCulture);
            }
        }
        
        internal static string ClientSettings_MeasurementTypeEnglish {
            get {
                return ResourceManager.GetString("ClientSettings_MeasurementTypeEnglish", resourceCulture);
            }
        }
        
        internal static string ClientSettings_MeasurementTypeMetric {
            get {
                return ResourceManager.GetString("ClientSettings_MeasurementTypeMetric", resourceCulture);
            }
        }
        
        internal static string ClientSettings_MessageBoxActionNotAllowedWhileLocalRecordingBody {
            get {
                return ResourceManager.GetString("ClientSettings_MessageBoxActionNotAllowedWhileLocalRecordingBody", resourceCulture);
            }
        }
        
        internal static string ClientSettings_MessageBoxActionNotAllowedWhileLocalRecordingCaption {
            get {
                return ResourceManager.GetString("ClientSettings_MessageBoxActionNotAllowedWhileLocalRecordingCaption", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundAsterisk {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundAsterisk", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundBeep {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundBeep", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundBusHorn {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundBusHorn", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundBuzzer {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundBuzzer", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundExclamation {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundExclamation", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundHand {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundHand", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundNone {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundNone", resourceCulture);
            }
        }
        
        internal static string ClientSettings_NotifierSoundSubmarineHorn {
            get {
                return ResourceManager.GetString("ClientSettings_NotifierSoundSubmarineHorn", resourceCulture);
            }
        }
        
        internal static string ClientSettings_PosModeInBand {
            get {
                return ResourceManager.GetString("ClientSettings_PosModeInBand", resourceCulture);
            }
        }
        
        internal static string ClientSettings_PosModeNone {
            get {
                return ResourceManager.GetString("ClientSettings_PosModeNone", resourceCulture);
            }
        }
        
        internal static string ClientSettings_PosModeOutOfBand {
            get {
                return ResourceManager.GetString("ClientSettings_PosModeOutOfBand", resourceCulture);
            }
        }
        
        internal static string ClientSettings_TemperatureMeasurement {
            get {
                return ResourceManager.GetString("ClientSettings_TemperatureMeasurement", resourceCulture);
            }
        }
        
        internal static string ClientTemplate_HotFixInfo {
            get {
                return ResourceManager.GetString("ClientTemplate_HotFixInfo", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_MasterTemplateTitle {
            get {
                return ResourceManager.GetString("ClientUpdate_MasterTemplateTitle", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_Msg2LabelWebServiceWebPageClientUpdate {
            get {
                return ResourceManager.GetString("ClientUpdate_Msg2LabelWebServiceWebPageClientUpdate", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_Step1 {
            get {
                return ResourceManager.GetString("ClientUpdate_Step1", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_Step2 {
            get {
                return ResourceManager.GetString("ClientUpdate_Step2", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_Step3 {
            get {
                return ResourceManager.GetString("ClientUpdate_Step3", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_Step4 {
            get {
                return ResourceManager.GetString("ClientUpdate_Step4", resourceCulture);
            }
        }
        
        internal static string ClientUpdate_WebServiceWebPageLatestGENav2ClientUpdateLabel {
            get {
                return ResourceManager.GetString("ClientUpdate_WebServiceWebPageLatestGENav2ClientUpdateLabel", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_AccessDenied {
            get {
                return ResourceManager.GetString("CollectorPanel_AccessDenied", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_Bytes {
            get {
                return ResourceManager.GetString("CollectorPanel_Bytes", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_CollectedItemPlaybackFailedSourceHasBeenDeleted {
            get {
                return ResourceManager.GetString("CollectorPanel_CollectedItemPlaybackFailedSourceHasBeenDeleted", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_CollectedItemRenameFailedCaption {
            get {
                return ResourceManager.GetString("CollectorPanel_CollectedItemRenameFailedCaption", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_CollectedItemRenameFailedEmptyTitle {
            get {
                return ResourceManager.GetString("CollectorPanel_CollectedItemRenameFailedEmptyTitle", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_CollectedItemRenameFailedInvalidName {
            get {
                return ResourceManager.GetString("CollectorPanel_CollectedItemRenameFailedInvalidName", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_Collector {
            get {
                return ResourceManager.GetString("CollectorPanel_Collector", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_ConfirmCloseAll {
            get {
                return ResourceManager.GetString("CollectorPanel_ConfirmCloseAll", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_Estimated {
            get {
                return ResourceManager.GetString("CollectorPanel_Estimated", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_ExportNow {
            get {
                return ResourceManager.GetString("CollectorPanel_ExportNow", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_IncludeStandalonePlayer {
            get {
                return ResourceManager.GetString("CollectorPanel_IncludeStandalonePlayer", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_LocalRecordingCompletedTooltip {
            get {
                return ResourceManager.GetString("CollectorPanel_LocalRecordingCompletedTooltip", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_MessageBoxFreeSpaceWarningBody {
            get {
                return ResourceManager.GetString("CollectorPanel_MessageBoxFreeSpaceWarningBody", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_MessageBoxLegacyVideoWarningBody {
            get {
                return ResourceManager.GetString("CollectorPanel_MessageBoxLegacyVideoWarningBody", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_MissingTargetFolder {
            get {
                return ResourceManager.GetString("CollectorPanel_MissingTargetFolder", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_RecordingInProgressToolTip {
            get {
                return ResourceManager.GetString("CollectorPanel_RecordingInProgressToolTip", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_SnapshotTooltip {
            get {
                return ResourceManager.GetString("CollectorPanel_SnapshotTooltip", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_ToolTipLabelSelectDeselectAll {
            get {
                return ResourceManager.GetString("CollectorPanel_ToolTipLabelSelectDeselectAll", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_TotalSize {
            get {
                return ResourceManager.GetString("CollectorPanel_TotalSize", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_UserNotAllowedToWatchPlaybackVideo {
            get {
                return ResourceManager.GetString("CollectorPanel_UserNotAllowedToWatchPlaybackVideo", resourceCulture);
            }
        }
        
        internal static string CollectorPanel_VideoClipTooltip {
            get {
                return ResourceManager.GetString("CollectorPanel_VideoClipTooltip", resourceCulture);
            }
        }
        
        internal static string Common_Add {
            get {
                return ResourceManager.GetString("Common_Add", resourceCulture);
            }
        }
        
        internal static string Common_Alarm {
            get {
                return ResourceManager.GetString("Common_Alarm", resourceCulture);
            }
        }
        
        internal static string Common_Application {
            get {
                return ResourceManager.GetString("Common_Application", resourceCulture);
            }
        }
        
        internal static string Common_Browse {
            get {
                return ResourceManager.GetString("Common_Browse", resourceCulture);
            }
        }
        
        internal static string Common_Camera {
            get {
                return ResourceManager.GetString("Common_Camera", resourceCulture);
            }
        }
        
        internal static string Common_CameraFixed {
            get {
                return ResourceManager.GetString("Common_CameraFixed", resourceCulture);
            }
        }
        
        internal static string Common_CameraPanoramic {
            get {
                return ResourceManager.GetString("Common_CameraPanoramic", resourceCulture);
            }
        }
        
        internal static string Common_CameraPtz {
            get {
                return ResourceManager.GetString("Common_CameraPtz", resourceCulture);
            }
        }
        
        internal static string Common_Cameras {
            get {
                return ResourceManager.GetString("Common_Cameras", resourceCulture);
            }
        }
        
        internal static string Common_CameraView {
            get {
                return ResourceManager.GetString("Common_CameraView", resourceCulture);
            }
        }
        
        internal static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        internal static string Common_Clear {
            get {
                return ResourceManager.GetString("Common_Clear", resourceCulture);
            }
        }
        
        internal static string Common_Client {
            get {
                return ResourceManager.GetString("Common_Client", resourceCulture);
            }
        }
        
        internal static string Common_Close {
            get {
                return ResourceManager.GetString("Common_Close", resourceCulture);
            }
        }
        
        internal static string Common_CloseAll {
            get {
                return ResourceManager.GetString("Common_CloseAll", resourceCulture);
            }
        }
        
        internal static string Common_Days {
            get {
                return ResourceManager.GetString("Common_Days", resourceCulture);
            }
        }
        
        internal static string Common_Delete {
            get {
                return ResourceManager.GetString("Common_Delete", resourceCulture);
            }
        }
        
        internal static string Common_Description {
            get {
                return ResourceManager.GetString("Common_Description", resourceCulture);
            }
        }
        
        internal static string Common_Destination {
            get {
                return ResourceManager.GetString("Common_Destination", resourceCulture);
            }
        }
        
        internal static string Common_Details {
            get {
                return ResourceManager.GetString("Common_Details", resourceCulture);
            }
        }
        
        internal static string Common_DeviceTitle {
            get {
                return ResourceManager.GetString("Common_DeviceTitle", resourceCulture);
            }
        }
        
        internal static string Common_DeviceType {
            get {
                return ResourceManager.GetString("Common_DeviceType", resourceCulture);
            }
        }
        
        internal static string Common_DiskAnalysis {
            get {
                return ResourceManager.GetString("Common_DiskAnalysis", resourceCulture);
            }
        }
        
        internal static string Common_Email {
            get {
                return ResourceManager.GetString("Common_Email", resourceCulture);
            }
        }
        
        internal static string Common_Encoder {
            get {
                return ResourceManager.GetString("Common_Encoder", resourceCulture);
            }
        }
        
        internal static string Common_Error {
            get {
                return ResourceManager.GetString("Common_Error", resourceCulture);
            }
        }
        
        internal static string Common_Export {
            get {
                return ResourceManager.GetString("Common_Export", resourceCulture);
            }
        }
        
        internal static string Common_From {
            get {
                return ResourceManager.GetString("Common_From", resourceCulture);
            }
        }
        
        internal static string Common_Map {
            get {
                return ResourceManager.GetString("Common_Map", resourceCulture);
            }
        }
        
        internal static string Common_MessageBoxConfigureFileAccessErrorBody {
            get {
                return ResourceManager.GetString("Common_MessageBoxConfigureFileAccessErrorBody", resourceCulture);
            }
        }
        
        internal static string Common_Motion {
            get {
                return ResourceManager.GetString("Common_Motion", resourceCulture);
            }
        }
        
        internal static string Common_NotAvailable {
            get {
                return ResourceManager.GetString("Common_NotAvailable", resourceCulture);
            }
        }
        
        internal static string Common_OK {
            get {
                return ResourceManager.GetString("Common_OK", resourceCulture);
            }
        }
        
        internal static string Common_Other {
            get {
                return ResourceManager.GetString("Common_Other", resourceCulture);
            }
        }
        
        internal static string Common_Password {
            get {
                return ResourceManager.GetString("Common_Password", resourceCulture);
            }
        }
        
        internal static string Common_PleaseConfirm {
            get {
                return ResourceManager.GetString("Common_PleaseConfirm", resourceCulture);
            }
        }
        
        internal static string Common_Print {
            get {
                return ResourceManager.GetString("Common_Print", resourceCulture);
            }
        }
        
        internal static string Common_PrintPreview {
            get {
                return ResourceManager.GetString("Common_PrintPreview", resourceCulture);
            }
        }
        
        internal static string Common_Recorder {
            get {
                return ResourceManager.GetString("Common_Recorder", resourceCulture);
            }
        }
        
        internal static string Common_Refresh {
            get {
                return ResourceManager.GetString("Common_Refresh", resourceCulture);
            }
        }
        
        internal static string Common_RegionOfInterest {
            get {
                return ResourceManager.GetString("Common_RegionOfInterest", resourceCulture);
            }
        }
        
        internal static string Common_Rename {
            get {
                return ResourceManager.GetString("Common_Rename", resourceCulture);
            }
        }
        
        internal static string Common_Schedule {
            get {
                return ResourceManager.GetString("Common_Schedule", resourceCulture);
            }
        }
        
        internal static string Common_Select {
            get {
                return ResourceManager.GetString("Common_Select", resourceCulture);
            }
        }
        
        internal static string Common_Server {
            get {
                return ResourceManager.GetString("Common_Server", resourceCulture);
            }
        }
        
        internal static string Common_ServerNotFound {
            get {
                return ResourceManager.GetString("Common_ServerNotFound", resourceCulture);
            }
        }
        
        internal static string Common_Text {
            get {
                return ResourceManager.GetString("Common_Text", resourceCulture);
            }
        }
        
        internal static string Common_Time {
            get {
                return ResourceManager.GetString("Common_Time", resourceCulture);
            }
        }
        
        internal static string Common_Timestamp {
            get {
                return ResourceManager.GetString("Common_Timestamp", resourceCulture);
            }
        }
        
        internal static string Common_Title {
            get {
                return ResourceManager.GetString("Common_Title", resourceCulture);
            }
        }
        
        internal static string Common_To {
            get {
                return ResourceManager.GetString("Common_To", resourceCulture);
            }
        }
        
        internal static string Common_TruNavEmailAddress {
            get {
                return ResourceManager.GetString("Common_TruNavEmailAddress", resourceCulture);
            }
        }
        
        internal static string Common_TruVisionNavigatorServer {
            get {
                return ResourceManager.GetString("Common_TruVisionNavigatorServer", resourceCulture);
            }
        }
        
        internal static string Common_UnexpectedError {
            get {
                return ResourceManager.GetString("Common_UnexpectedError", resourceCulture);
            }
        }
        
        internal static string Common_UserName {
            get {
                return ResourceManager.GetString("Common_UserName", resourceCulture);
            }
        }
        
        internal static string Common_Vca {
            get {
                return ResourceManager.GetString("Common_Vca", resourceCulture);
            }
        }
        
        internal static string Common_VcaAlarms {
            get {
                return ResourceManager.GetString("Common_VcaAlarms", resourceCulture);
            }
        }
        
        internal static string Common_Video {
            get {
                return ResourceManager.GetString("Common_Video", resourceCulture);
            }
        }
        
        internal static string Common_VirtualStream {
            get {
                return ResourceManager.GetString("Common_VirtualStream", resourceCulture);
            }
        }
        
        internal static string Common_Warning {
            get {
                return ResourceManager.GetString("Common_Warning", resourceCulture);
            }
        }
        
        internal static string Common_ZoomToFit {
            get {
                return ResourceManager.GetString("Common_ZoomToFit", resourceCulture);
            }
        }
        
        internal static string CoordinatorCameraCheck_MessageBoxReplaceImage {
            get {
                return ResourceManager.GetString("CoordinatorCameraCheck_MessageBoxReplaceImage", resourceCulture);
            }
        }
        
        internal static string CoordinatorCameraCheck_MessageBoxReplaceImageTitle {
            get {
                return ResourceManager.GetString("CoordinatorCameraCheck_MessageBoxReplaceImageTitle", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_ClipDuration {
            get {
                return ResourceManager.GetString("CoordinatorCollector_ClipDuration", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_LocalRecordingExported {
            get {
                return ResourceManager.GetString("CoordinatorCollector_LocalRecordingExported", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_MessageBoxActionNotAllowedWhileLocalRecordingBody {
            get {
                return ResourceManager.GetString("CoordinatorCollector_MessageBoxActionNotAllowedWhileLocalRecordingBody", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_MessageBoxCantExportPlayerCaption {
            get {
                return ResourceManager.GetString("CoordinatorCollector_MessageBoxCantExportPlayerCaption", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_MessageBoxCantFindDependentLibrariesFilesBody {
            get {
                return ResourceManager.GetString("CoordinatorCollector_MessageBoxCantFindDependentLibrariesFilesBody", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_MessageBoxCantFindPlayerExecutableBody {
            get {
                return ResourceManager.GetString("CoordinatorCollector_MessageBoxCantFindPlayerExecutableBody", resourceCulture);
            }
        }
        
        internal static string CoordinatorCollector_MessageBoxDeleteAllCollectorItemsCaption {
            get {
                return ResourceManager.GetString("CoordinatorCollector_MessageBoxDeleteAllCollectorItemsCaption", resourceCulture);
            }
        }
    }
}
