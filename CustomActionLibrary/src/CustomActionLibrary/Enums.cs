/*
 * Declares the enumerations this library shares: settings choices such as authentication
 * complexity, camera ordering, database type, logging level, permissions model, position mode and
 * viewer grid layout, plus TextId, which names each piece of installer and worker text. None of
 * the enums set explicit values, so every member's integer is its zero-based position in the
 * declaration. The first member of each enum is therefore also that enum's default.
 */
using System.Windows.Forms;
using CustomActionLibrary.Localized_Strings;

namespace CustomActionLibrary
{
    /// <summary>
    /// Low is 0, Medium 1 and High 2, so a default value is Low. Comparisons such as &gt;= Medium
    /// follow this declaration order.
    /// </summary>
    public enum AuthenticationComplexityEnum { Low, Medium, High };

    /// <summary>
    /// ByTitle is 0 and so the default, and ByNumber is 1.
    /// </summary>
    public enum CameraOrder { ByTitle, ByNumber }

    /// <summary>
    /// SqLite is 0, SqlServer 1, Remote 2 and RemoteOffline 3. A default or zeroed DatabaseType is
    /// therefore SqLite.
    /// </summary>
    public enum DatabaseType { SqLite, SqlServer, Remote, RemoteOffline }

    /// <summary>
    /// Off is 0 and the default, Error 1, Warning 2 and Info 3. A numeric comparison between two
    /// levels follows this order, with Off lowest and Info highest.
    /// </summary>
    public enum LogLevel { Off, Error, Warning, Info }

    /// <summary>
    /// Simple is 0 and so the default, and Advanced is 1.
    /// </summary>
    public enum PermissionsModelEnum { Simple, Advanced }

    /// <summary>
    /// Disabled is 0, so a default PosMode is Disabled. Continuous, Event and PositionMode are the
    /// device layer's modes, which the programs write into Settings.xml.
    /// </summary>
    public enum PosMode { Disabled, InBand, OutOfBand, Continuous, Event, PositionMode }

    /// <summary>
    /// Each identifier's value is its position in this list. For example, Common_ApplicationName is
    /// 0, Common_ButtonOk is 7 and Form1_WelcomeBanner is 8. Inserting a member anywhere but the
    /// end changes the integer of every member after it.
    /// </summary>
    public enum TextId
    {
        /// <summary>
        /// Common_ members come first, so the default TextId is Common_ApplicationName.
        /// </summary>
        Common_ApplicationName,

        Common_ButtonBack,
        Common_ButtonBrowse,
        Common_ButtonCancel,
        Common_ButtonClose,
        Common_ButtonInstall,
        Common_ButtonNext,
        Common_ButtonOk,

        Form1_WelcomeBanner,
        Form1_WelcomeDescription,
        Form1_UninstallDescription,
        Form1_UninstallBanner,
        Form1_UninstallButtonUninstall,

        Form2_EulaBanner,
        Form2_EulaAccept,
        Form2_TypicalDescription,
        Form2_TypicalInstallDatabaseWarning,
        Form2_AdvancedDescription,

        Form3_InstallationFolderBanner,
        Form3_InstallationFolderDescription,
        Form3_InstallationFolderInstallationFolder,

        Form4_ConfigurationBanner,
        Form4_ConfigurationDescription,
        Form4_ConfigurationStandaloneMode,
        Form4_ConfigurationStandaloneModeInstructions,
        Form4_ConfigurationClientServerMode,
        Form4_ConfigurationClientServerModeInstructions,

        Form5_WinServer2003AndXPMessage,
        Form5_DatabaseWarningCaption,

        Form6_StandaloneNewOrExistingDatabaseBanner,
        Form6_StandaloneNewOrExistingDatabaseDescription,
        Form6_StandaloneNewOrExistingDatabaseUseExistingDatabase,
        Form6_StandaloneNewOrExistingDatabaseUseExistingDatabaseInstructions,
        Form6_StandaloneNewOrExistingDatabaseCreateNewDatabase,
        Form6_StandaloneNewOrExistingDatabaseCreateNewDatabaseInstructions,
        Form6_ErrorSqlServerNotInstalled,
        Form6_SqlConnectionError,

        Form7_StandaloneConfirmSelectionsBanner,
        Form7_StandaloneConfirmSelectionsDescription,
        Form7_StandaloneConfirmSelectionsInstallationTypeLabel,
        Form7_StandaloneConfirmSelectionsInstallationType,
        Form7_StandaloneConfirmSelectionsInstallationTypeNewInstallation,
        Form7_StandaloneConfirmSelectionsInstallationTypeUpgrade,
        Form7_StandaloneConfirmSelectionsConfigurationLabel,
        Form7_StandaloneConfirmSelectionsConfiguration,
        Form7_StandaloneConfirmSelectionsConfigurationStandalone,
        Form7_StandaloneConfirmSelectionsDatabaseCreateNew,
        Form7_StandaloneConfirmSelectionsDatabaseUseExisting,
        Form7_StandaloneConfirmSelectionsInstallationFolderLabel,

        /// <summary>
        /// This Form6_ClientServer group is declared after the Form7_Standalone group. Values
        /// follow the declaration order, not the form number in the name, so these members have
        /// higher integers than the Form7 ones above them.
        /// </summary>
        Form6_ClientServerTypeOfDatabaseBanner,
        Form6_ClientServerTypeOfDatabaseDescription,
        Form6_ClientServerTypeOfDatabaseUseInternalDatabase,
        Form6_ClientServerTypeOfDatabaseUseInternalDatabaseInstructions,
        Form6_ClientServerTypeOfDatabaseUseMicrosoftSqlServer,
        Form6_ClientServerTypeOfDatabaseUseMicrosoftSqlServerInstructions,

        Form6_ClientServerSQL_AuthenticationModeMessage,
        Form6_ClientServerSQL_AuthenticationMessageCaption,

        Form7_ClientServerSelectSqlServerInstanceBanner,
        Form7_ClientServerSelectSqlServerInstanceDescription,
        Form7_ClientServerSelectSqlServerInstanceSqlServerInstance,
        Form7_ClientServerSelectSqlServerInstanceNote,

        Form9_ClientServerConfirmSelectionsClientServer,
        Form9_ClientServerConfirmSelectionsDatabaseLabel,
        Form9_ClientServerConfirmSelectionsSqlServerInstanceLabel,

        FormListOfSqlServerAvailable_Caption,
        FormListOfSqlServerAvailable_Searching,

        FormMessage_CaptionInstallationFailed,
        FormMessage_CantUpgradeFromOldVersion,

        MessageBox_TruNavRunning,
        MessageBox_NotAdministrator,

        Message_BrileRioClientFound,

        FormProgress_CaptionInstallingProduct,
        FormProgress_CaptionUninstallingProduct,
        FormProgress_AnalyzingSystem,
        FormProgress_ProcessingMessage,

        FormCompletion_NoChangesMadeMessage,
        FormCompletion_OperationUninstallation,
        FormCompletion_OperationInstallation,
        FormCompletion_ResultAborted,
        FormCompletion_ResultCanceled,
        FormCompletion_ResultFailed,
        FormCompletion_UnexpectedTermination,
        FormCompletion_ProductUninstalled,
        FormCompletion_BrileRioRemovedMessage,
        FormCompletion_BrileRioProductNotUninstalled,

        FormCompletionCaption_ProductInstalled,
        FormCompletionMessage_ProductInstalled,

        FormCompletionCaption_ProductNotInstalled,

        FormWebServicePort_ErrorPortBeingUsed,
        Form_WebServicePortDescription,
        FormConfirmation_WebServicePort,

        Message_DowngradeNotAllowed,

        Message_TruNavServerFound,

        /// <summary>
        /// These Form3_Completion members mirror the names of the FormCompletion members declared
        /// earlier, but each one is a separate identifier with its own value. Picking one group or
        /// the other selects different entries.
        /// </summary>
        Form3_Completion_OperationInstallation,
        Form3_Completion_OperationUninstallation,
        Form3_Completion_NoChangesMadeMessage,
        Form3_Completion_ResultAborted,
        Form3_Completion_ResultCanceled,
        Form3_Completion_ResultFailed,
        Form3_Completion_UnexpectedTermination,
        Form3_CompletionCaption_ProductUninstalled,
        Form3_Completion_TruNavRemovedMessage,
        Form3_Completion_TruNavProductNotUninstalled,
        Form3_CompletionCaption_ProductInstalled,
        Form3_CompletionCaption_ProductNotInstalled,
        Form3_CompletionMessage_ProductInstalled,

        BrileRio_ServiceDescription,

        SqliteWorkerMessage_Caption,
        SqliteWorkerTruNavOpen_Message,
        SqliteWorkerFileInUse_MessageCaption,
        SqliteWorkerCannotDeleteFile_Message,
        /// <summary>
        /// The member name is used exactly as declared, so any code that looks it up must spell it
        /// the same way.
        /// </summary>
        SqliteWorket_DatabaseBackupError,
        SqliteWorker_UpgradingDbError,
        SqliteWorker_DbRenameError,

        SqlServer_DbRenameFailed,
        SqlServer_DbUpgradeError,
        SqlServer_ErrorDbSetup,
        SqlServer_FailedToGetMostRecentTruNavDatabase,
        SqlServer_SqlPackageError,
        SqlServer_SqlPackageExeFailed,

        SqlServerToSqlite_ErrorInstanceNotFound,
        SqlServerToSqlite_ErrorDbNotFound,
        SqlServerToSqlite_InvalidDbFoundError,

        EmbeddedResources_ErrorNoFileName,
        EmbeddedResources_FileNotExist,
        EmbeddedResources_ServerInfoNotFound,

        FileCopier_ErrorFileNotFound,
        FileCopier_CopyError,
        FileCopier_VersionInfoError,

        Firewall_PortNotFoundError,

        RegistryInfo_ErrorDeletingKey,
        RegistryInfo_ErrorSetServiceDesc,

        SettingsFile_ErrorCreate,
        SettingsFile_ErrorFolderDelete,
        SettingsFile_ErrorDeleteFile,
        SettingsFile_ErrorDeleteSettingFolder,
        SettingsFile_MessageBox_Error,
        SettingsFile_CannotDeleteFileMessageBoxCaption,
        SettingsFile_FileInUseCaption,
        SettingsFile_DeleteError,

        Shell_ErrorRunProcess,

        UserProperties_DeleteError,
        UserProperties_FileNotExist,

        WindowsSecurity_FolderRightsError,

        WindowsService_NotInstalled,
        WindowsService_StartError,
        WindowsService_StopError,

        /// <summary>
        /// This is the last member. New identifiers appended after it leave all existing values
        /// unchanged.
        /// </summary>
        Installer_WebServicePort
    }

    /// <summary>
    /// Grid1 is 0 and the default, and Grid25 is 4. CustomTileLayout and Custom come after the
    /// fixed grids, at 5 and 6.
    /// </summary>
    public enum ViewerPanelGrid { Grid1, Grid4, Grid9, Grid16, Grid25, CustomTileLayout, Custom }
}
