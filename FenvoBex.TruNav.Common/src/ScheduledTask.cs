/*
 * Describes scheduled background jobs: a base record with owner, timing, status and parameter XML,
 * and subclasses carrying the data for video export, firmware upload, bulk configuration, database
 * backup and restore. Title is virtual. The base maps each task type to localized text through
 * CoordinatorText, and the subclasses that know a camera or device format a string that names it.
 * When that object is missing they fall back to the enum name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class ScheduledTask
    {
        public int Id;
        public int UserId;
        public Guid MachineId;
        public string MachineName;
        public ScheduledTaskTypeEnum Type;
        public DateTime ScheduledTime;
        public ScheduledTaskStatusEnum Status;
        public string ParametersXml;
        public string StatusMessage;
        public DateTime StartTime;
        public DateTime EndTime;
        public string FailureReason;
        public bool RemoveTaskWhenCompleted;
        public bool CanCancelWhileInProgress;

        public virtual string Title
        {
            get
            {
                // The Type field, not the runtime class, selects the text, and any enum value
                // without a case shows its ToString name.
                switch (this.Type)
                {
                    case ScheduledTaskTypeEnum.VideoExport:
                        return CoordinatorText.GetText(TextId.TaskPanel_ScheduledTaskTypeVideoExport);
                    case ScheduledTaskTypeEnum.BulkConfig:
                        return CoordinatorText.GetText(TextId.TaskPanel_ScheduledTaskTypeBulkConfig);
                    case ScheduledTaskTypeEnum.FirmwareUpload:
                        return CoordinatorText.GetText(TextId.TaskPanel_ScheduledTaskTypeFirmwareUpload);
                    case ScheduledTaskTypeEnum.DatabaseBackUp:
                        return CoordinatorText.GetText(TextId.TaskPanel_ScheduledTaskTypeDatabaseBackUp);
                    case ScheduledTaskTypeEnum.DatabaseRestore:
                        return CoordinatorText.GetText(TextId.TaskPanel_ScheduledTaskTypeDatabaseRestore);
                    default:
                        return Type.ToString();
                }
            }
        }
    }

    public class ScheduledTaskVideoExport : ScheduledTask
    {
        public Video Video;
        public Int32 StreamNumber;
        public DateTime StartDateTime;
        public DateTime EndDateTime;
        public String OutputFilepath;
        public float ExportProgress;
        public String SourceName;
        public Boolean IsAlternateStream;
        public Boolean IsBandwidthHigh;
        public Int64 EstimatedBytes;
        public Single SourceFps;
        public Boolean IsDewarpedStream;
        public DewarpMountType DewarpMountingType;
        public DewarpDisplayType DewarpDisplayType;
        public PointF DewarpPosition;
        /// <summary>
        /// Not initialized, so it stays null until assigned.
        /// </summary>
        public List<BookmarkInfo> Bookmarks;

        public override string Title
        {
            get
            {
                // Each link from Video to Device.Title is checked, so a partly loaded export shows
                // the type name instead of throwing. A null Camera.Title is not checked and simply
                // formats as empty.
                if ((this.Video == null) || (this.Video.Camera == null) || (this.Video.Camera.Device == null) || (this.Video.Camera.Device.Title == null))
                {
                    return Type.ToString();
                }

                // The format arguments are {0} the type, {1} the device title and {2} the camera
                // title; the localized template decides which of them appear.
                return String.Format(CoordinatorText.GetText(TextId.CoordinatorTasks_ScheduledTaskCameraTooltip), Type, this.Video.Camera.Device.Title, this.Video.Camera.Title);
            }
        }
    }

    public class ScheduledTaskFirmwareUpload : ScheduledTask
    {
        public Device Device;
        public String FirmwareFilepath; 
        public String FirmwareVersion;
        public DateTime CheckUploadProgressTime;

        public override string Title
        {
            get
            {
                // Only Device is null-checked, so a null Device.Title formats as empty text.
                if (this.Device != null)
                {
                    return string.Format(CoordinatorText.GetText(TextId.CoordinatorTasks_ScheduledTaskDeviceTooltip), Type, this.Device.Title);
                }
                return Type.ToString();
            }
        }
    }

    public class ScheduledTaskBulkConfiguration : ScheduledTask
    {
        public Device Device;
        public String BulkConfigurationData;

        public override string Title
        {
            get
            {
                if (this.Device != null)
                {
                    // Uses the same device template and fallback as the firmware upload title.
                    return string.Format(CoordinatorText.GetText(TextId.CoordinatorTasks_ScheduledTaskDeviceTooltip), Type, this.Device.Title);
                }
                return Type.ToString();
            }
        }
    }

    /// <summary>
    /// Has no Title override, so its title comes from the base switch on Type.
    /// </summary>
    public class ScheduledTaskDatabaseBackup : ScheduledTask
    {
        public String DatabaseFile;
        public String DatabaseUsername;
        public String DatabasePassword;
    }

    /// <summary>
    /// Reuses the backup's file and credential fields, and its title also depends only on Type.
    /// </summary>
    public class ScheduledTaskDatabaseRestore : ScheduledTaskDatabaseBackup
    {

    }
}
