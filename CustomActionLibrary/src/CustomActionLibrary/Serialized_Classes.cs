/*
 * Holds two groups of settings that XmlSerializer writes to and reads from XML: one for the
 * diagnostic and notification services and one for the business service. Public fields are
 * serialized under their own names. Every TimeSpan and DateTime field, and some int and bool
 * fields, are marked XmlIgnore and carried instead by a string property whose XmlElement name
 * matches the field (or an upper-case SMTP name), so the XML holds text that the property's setter
 * parses back into the field. Field initializers supply the value when an element is absent,
 * because deserialization only calls setters for elements it finds.
 */
using System;
using System.Xml.Serialization;

namespace CustomActionLibrary
{
    [Serializable]
    public class ServiceSettings
    {
        /// <summary>
        /// Round-trips through TimeSpan.ToString and TimeSpan.Parse, so one day is stored as
        /// "1.00:00:00". Unlike the TryParse setters below, text that Parse cannot read makes the
        /// setter, and with it the whole deserialization, fail.
        /// </summary>
        [XmlElement("DiagnosticPolling_PollingInterval")]
        public string PollingIntervalAsString
        {
            get { return DiagnosticPolling_PollingInterval.ToString(); }
            set { DiagnosticPolling_PollingInterval = TimeSpan.Parse(value); }
        }

        [XmlIgnore]
        public TimeSpan DiagnosticPolling_PollingInterval = TimeSpan.FromDays(1);

        [XmlElement("DiagnosticPolling_PollingStartTimeOfDay")]
        public string PollingStartTimeOfDayAsString
        {
            get { return DiagnosticPolling_PollingStartTimeOfDay.ToString(); }
            set { DiagnosticPolling_PollingStartTimeOfDay = TimeSpan.Parse(value); }
        }

        [XmlIgnore]
        public TimeSpan DiagnosticPolling_PollingStartTimeOfDay = new TimeSpan(0, 0, 0);

        [XmlElement("DiagnosticPolling_TimerInterval")]
        public string TimerIntervalAsString
        {
            get { return DiagnosticPolling_TimerInterval.ToString(); }
            set { DiagnosticPolling_TimerInterval = TimeSpan.Parse(value); }
        }
        /// <summary>
        /// Has no initializer, so a missing element leaves this at TimeSpan.Zero.
        /// </summary>
        [XmlIgnore]
        public TimeSpan DiagnosticPolling_TimerInterval;
        
        [XmlElement("Diagnostic_LifeSpan")]
        public string DiagnosticLifeSpanAsString
        {
            get { return Diagnostic_LifeSpan.ToString(); }
            set
            {
                // On failure TryParse writes zero into the field, and the next line replaces it
                // with one day. The 60-day initializer applies only when the element is absent.
                if (!TimeSpan.TryParse(value, out Diagnostic_LifeSpan))
                    Diagnostic_LifeSpan = TimeSpan.FromDays(1);
            }
        }

        [XmlIgnore] public TimeSpan Diagnostic_LifeSpan = TimeSpan.FromDays(60);
        /// <summary>
        /// Plain fields from here on serialize as elements named after the field, with no
        /// conversion step.
        /// </summary>
        public int DiagnosticPolling_MaxAttempts = 3;
        public int Diagnostic_HddTempMaxCelsius = 35;
        public int Diagnostic_HddTempMaxFahrenheit = 95;
        public string Diagnostic_PrimaryEmail;
        public string Diagnostic_AlternateEmail;
        public bool Diagnostic_EmailOnTotalHealth;
        public bool Diagnostic_EmailOnCamerasInAlarm;
        public bool Diagnostic_EmailOnCamerasInVideoLoss;
        public bool Diagnostic_EmailOnRecordStatus;
        public bool Diagnostic_EmailOnHddStatus;
        public bool Diagnostic_EmailOnHddTempCelsius;
        public bool Diagnostic_EmailOnHddTempFahrenheit;
        public bool Diagnostic_EmailOnDeviceOffline;

        public int NotificationWriter_SymTcpListenerPort = 1027;
        public int NotificationWriter_DynTcpListenerPort = 5000;
        public int NotificationWriter_HikTcpListenerPort = 5001;
        public int NotificationWriter_GoVisionTcpListenerPort = 5001;
        public int NotificationWriter_VisTcpListenerPort = 4444;
        public int NotificationWriter_EverFocusTcpListenerPort = 1600;
        public int NotificationWriter_VeDvrTcpListeningPort = 5001;

        public string NotificationProcessor_PrimaryEmail;
        public string NotificationProcessor_AlternateEmail;
        public bool NotificationProcessor_EmailOnAlarm;
        public bool NotificationProcessor_EmailOnVideoLoss;
        public bool NotificationProcessor_EmailOnMotion;
        public bool NotificationProcessor_EmailOnDiskFull;
        public bool NotificationProcessor_EmailOnDiskFailure;
        public bool NotificationProcessor_EmailOnVcaAlarm;
        public bool NotificationProcessor_EmailOnCameraTampering;
        public bool NotificationProcessor_EmailOnTrulogix;
        public bool NotificationProcessor_EmailOnAccessPortal;
        public bool NotificationProcessor_EmailOnDeviceOnOffLine;
        public string NotificationProcessor_EmailIndividualOnAlarm;
        public string NotificationProcessor_EmailIndividualOnVideoLoss;
        public string NotificationProcessor_EmailIndividualOnMotion;
        public string NotificationProcessor_EmailIndividualOnDiskFull;
        public string NotificationProcessor_EmailIndividualOnDiskFailure;
        public string NotificationProcessor_EmailIndividualOnVcaAlarm;
        public string NotificationProcessor_EmailIndividualOnCameraTampering;
        public string NotificationProcessor_EmailIndividualOnTrulogix;
        public string NotificationProcessor_EmailIndividualOnAccessPortal;
        public string NotificationProcessor_EmailIndividualOnDeviceOnOffLine;

        [XmlElement("NotificationProcessor_TimerInterval")]
        public string NotificationTimerIntervalAsString
        {
            get { return NotificationProcessor_TimerInterval.ToString(); }
            set 
            {
                // Unparsable text falls back to five minutes, matching the initializer, so a bad
                // value and a missing one behave the same.
                if (!TimeSpan.TryParse(value, out NotificationProcessor_TimerInterval))
                    NotificationProcessor_TimerInterval = TimeSpan.FromMinutes(5);
            }
        }

        [XmlIgnore]
        public TimeSpan NotificationProcessor_TimerInterval = TimeSpan.FromMinutes(5);

        [XmlElement("NotificationProcessor_NotificationLifeSpan")]
        public string NotificationLifeSpanAsString
        {
            get { return NotificationProcessor_NotificationLifeSpan.ToString(); }
            set
            {
                if (!TimeSpan.TryParse(value, out NotificationProcessor_NotificationLifeSpan))
                    NotificationProcessor_NotificationLifeSpan = TimeSpan.FromDays(1);
            }
        }

        /// <summary>
        /// Has no initializer: a missing element leaves zero, while unparsable text gives one day.
        /// </summary>
        [XmlIgnore]
        public TimeSpan NotificationProcessor_NotificationLifeSpan;

        [XmlElement("NotificationProcessor_LastNotificationPurgeTime")]
        public string LastNotificationPurgedTimeAsString
        {
            get { return NotificationProcessor_LastNotificationPurgeTime.ToString(); }
            set
            {
                // Both the getter's DateTime.ToString and this TryParse follow the current
                // culture; text that does not parse is replaced by the current local time.
                if (!DateTime.TryParse(value, out NotificationProcessor_LastNotificationPurgeTime))
                    NotificationProcessor_LastNotificationPurgeTime = DateTime.Now;
            }
        }

        [XmlIgnore]
        public DateTime NotificationProcessor_LastNotificationPurgeTime = DateTime.Now;
    }

    /// <summary>
    /// Settings for the business service; XmlSerializer writes the enum fields as their member
    /// names.
    /// </summary>
    [Serializable]
    public class BusinessServiceSettings
    {
        public AuthenticationComplexityEnum AuthenticationComplexity = AuthenticationComplexityEnum.Low;
        public string CustomHelpLink = string.Empty;
        public string CustomHelpTitle = string.Empty;
        public string ServerLanguageCode = "en";
        public string Eula = "TruNavEula.pdf";
        public PermissionsModelEnum PermissionModel = PermissionsModelEnum.Simple;

        /// <summary>
        /// XmlElement maps these fields to upper-case SMTP element names, so renaming the fields
        /// does not change the XML.
        /// </summary>
        [XmlElement("SMTPAddress")] public string SmtpAddress = string.Empty;
        [XmlElement("SMTPPassword")] public string SmtpPassword = string.Empty;
        [XmlElement("SMTPUsername")] public string SmtpUsername = string.Empty;

        [XmlElement("SMTPPort")]
        public string SmtpPortAsString
        {
            get { return SmtpPort.ToString(); }
            set
            {
                // A non-numeric port falls back to 25, the same as the initializer.
                if (!int.TryParse(value, out SmtpPort))
                    SmtpPort = 25;
            }
        }

        [XmlIgnore]
        public int SmtpPort = 25;

        [XmlElement("SMTPSSL")]
        public string SmtpSslAsString
        {
            get { return SmtpSsl.ToString(); }
            set
            {
                // The getter writes "True" or "False". bool.TryParse accepts those in any letter
                // case but not "1" or "yes", which fall back to false.
                if (!bool.TryParse(value, out SmtpSsl))
                    SmtpSsl = false;
            }
        }

        [XmlIgnore]
        public bool SmtpSsl = false;

        public string ServerURL = string.Empty;

        [XmlElement("InstantReplayInterval")]
        public string InstantReplayIntervalAsString
        {
            get { return InstantReplayInterval.ToString(); }
            set
            {
                // Unparsable text falls back to 30 seconds, matching the initializer.
                if (!TimeSpan.TryParse(value, out InstantReplayInterval))
                    InstantReplayInterval = TimeSpan.FromSeconds(30);
            }
        }

        [XmlIgnore]
        public TimeSpan InstantReplayInterval = TimeSpan.FromSeconds(30);
    }
}
