using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Settings that are per user (which can change). 
    /// Used by the coordinator. 
    /// Warning: If you change one of these settings without SettingsUserLoad(), you will overwrite the 
    /// changes in settings made on a different TruNav instance.
    /// </summary>
    [Serializable]
    [XmlRoot("UserSettings")]
    public class SettingsUser
    {
        public string FolderUserFiles = string.Empty;
        public int LeftPaneWidth;
        public bool LeftPaneIsCollapsed;
        public LayoutMode ViewerPaneLayout;
        public bool ViewerPaneIsMaximized;
        public bool ViewerPaneKeepAspectRatio;
        public bool ShowViewerGridLines = true;
        public bool ShowVideoPlayerCaption = true;
        public int RightPaneWidth;
        public bool RightPaneIsCollapsed;
        public int ControllerPaneHeight;
        public bool ControllerPaneIsCollapsed;
        public NotifierSoundType NotificationSoundType;
        public AspectRatio KeepAspectRatio;
        public string FolderCollector;
        public string FolderLocalRecordings;
        public string FolderExportedItems;
        public bool InactiveTabVideoPause;
        public bool WarnAboutEvaluationLicense = true;
        public bool RestoreLastViewState;
        public List<int> CameraIdsAssignedToEventMonitor = new List<int>();
        public List<int> CamerasIdsAssginedToCameraSequence = new List<int>();

        /// <summary>
        /// Private, so XmlSerializer does not save it.
        /// </summary>
        private User _user;

        public string TemperatureType;

        /// <summary>
        /// Builds &lt;machine folder&gt;\User_&lt;id&gt;\Collector Items\Local Recordings and
        /// creates each missing level. The id is padded to at least two digits: 7 gives "User_07"
        /// and 123 gives "User_123". These three paths are reset on every call, while the export
        /// folder is kept unless empty.
        /// </summary>
        public void CreateUserFolders(User user)
        {
            _user = user;

            FolderUserFiles = string.Format(@"{0}\User_{1:00}", SettingsMachine.Folder, user.Id);
            if (!Directory.Exists(FolderUserFiles))
            {
                //Create the directory
                Directory.CreateDirectory(FolderUserFiles);
            }

            FolderCollector = Path.Combine(FolderUserFiles, "Collector Items");
            if (!Directory.Exists(FolderCollector))
            {
                //Create the directory
                Directory.CreateDirectory(FolderCollector);
            }
            FolderLocalRecordings = Path.Combine(FolderCollector, "Local Recordings");
            if (!Directory.Exists(FolderLocalRecordings))
            {
                //Create the directory
                Directory.CreateDirectory(FolderLocalRecordings);
            }
            
            // For the first time TruNav user starts, assign exported items to My Documents folder.
            if (string.IsNullOrEmpty(FolderExportedItems))
            {
                // Environment.SpecialFolder.Personal is the user's documents folder.
                FolderExportedItems = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // GetFolderPath can return an empty string, and an empty path is skipped rather than
            // passed to CreateDirectory.
            if (!Directory.Exists(FolderExportedItems) && !string.IsNullOrEmpty(FolderExportedItems))
            {
                //Create the directory
                Directory.CreateDirectory(FolderExportedItems);
            }

        }
    }

    /// <summary>
    /// Settings that are per user (which can change). 
    /// Used by the coordinator. 
    /// </summary>
    [Serializable]
    [XmlRoot("UserViewState")]
    public class ViewStateUser
    {
        public List<UserViewSetting> UserViewSettings = new List<UserViewSetting>();
    }

    [Serializable]
    public class UserViewSetting
    {
        public bool IsDetached;
        public bool IsLayoutLocked;
        public bool IsSlideShow;
        
        public string Title = string.Empty;
        public CustomViewSettings Settings = new CustomViewSettings();
    }
}
