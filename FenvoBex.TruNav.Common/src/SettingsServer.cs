/*
 * Holds settings for a whole server, serialized as XML with type name ServerSettings and split
 * into a service section and a business section. TimeSpan, DateTime, int and bool values are
 * written through string properties that carry the XML element names, and their fields are marked
 * XmlIgnore. Some of these setters use Parse, so a bad value makes deserialization throw. Others
 * use TryParse and substitute a fallback value. Elements missing from the file keep the field
 * initializer values, which are not always equal to the TryParse fallbacks.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Settings that are per serer (site group). These settings apply to all users in that server (site group).
    /// Used by server services.
    /// </summary>
    [Serializable]
    [XmlType("ServerSettings")]
    public class SettingsServer
    {
        /// <summary>
        /// The XML element names differ from the member names, so a member can be renamed without
        /// changing the file format only if its XmlElement name is kept.
        /// </summary>
        [XmlElement("ServiceSettings")]
        public ServiceSettings Service;
        [XmlElement("BusinessServiceSettings")]
        public BusinessServiceSettings Business;

        /// <summary>
        /// Both sections start non-null, so a file missing either element still deserializes into
        /// usable sections.
        /// </summary>
        public SettingsServer()
        {
            Service = new ServiceSettings();
            Business = new BusinessServiceSettings();
        }
    }

    [Serializable]
    public class ServiceSettings
    {
        /// <summary>
        /// Written with TimeSpan.ToString, e.g. one day as "1.00:00:00". TimeSpan.Parse throws on a
        /// malformed value, so one bad entry fails the whole load.
        /// </summary>
        [XmlElement("DiagnosticPolling_PollingInterval")]
        public string PollingIntervalAsString
        {
            get
            {
                return DiagnosticPolling_PollingInterval.ToString();
            }
            set
            {
                DiagnosticPolling_PollingInterval = TimeSpan.Parse(value);
            }
        }

        [XmlIgnore]
        public TimeSpan DiagnosticPolling_PollingInterval = TimeSpan.FromDays(1);

        [XmlElement("DiagnosticPolling_PollingStartTimeOfDay")]
        public string PollingStartTimeOfDayAsString
        {
            get
            {
                return DiagnosticPolling_PollingStartTimeOfDay.ToString();
            }
            set
            {
                DiagnosticPolling_PollingStartTimeOfDay = TimeSpan.Parse(value);
            }
        }

        [XmlIgnore]
        public TimeSpan DiagnosticPolling_PollingStartTimeOfDay = new TimeSpan(0, 0, 0);

        [XmlElement("DiagnosticPolling_TimerInterval")]
        public string TimerIntervalAsString
        {
            get
            {
                return DiagnosticPolling_TimerInterval.ToString();
            }
            set
            {
                DiagnosticPolling_TimerInterval = TimeSpan.Parse(value);
            }
        }

        [XmlIgnore]
        public TimeSpan DiagnosticPolling_TimerInterval;

        [XmlElement("Diagnostic_LifeSpan")]
        public string DiagnosticLifeSpanAsString
        {
            get
            {
                return Diagnostic_LifeSpan.ToString();
            }
            set
            {
                // A missing element leaves the 60-day default, while an unparsable one gives 1
                // day.
                if (!TimeSpan.TryParse(value, out Diagnostic_LifeSpan))
                {
                    Diagnostic_LifeSpan = TimeSpan.FromDays(1);
                }
            }
        }

        [XmlIgnore]
        public TimeSpan Diagnostic_LifeSpan = TimeSpan.FromDays(60);

        public string Diagnostic_PrimaryEmail;
        public string Diagnostic_AlternateEmail;
        public int DiagnosticPolling_MaxAttempts = 3;

        public bool Diagnostic_EmailOnTotalHealth;
        public bool Diagnostic_EmailOnCamerasInAlarm;
        public bool Diagnostic_EmailOnCamerasInVideoLoss;
        public bool Diagnostic_EmailOnRecordStatus;
        public bool Diagnostic_EmailOnHddStatus;
        public bool Diagnostic_EmailOnHddTempCelsius;
        public bool Diagnostic_EmailOnHddTempFahrenheit;
        public bool Diagnostic_EmailOnDeviceOffline;
        
        /// <summary>
        /// 35 °C and 95 °F are the same limit: 35 × 9 / 5 + 32 = 95.
        /// </summary>
        public int Diagnostic_HddTempMaxCelsius = 35;
        public int Diagnostic_HddTempMaxFahrenheit = 95;
        
        public int NotificationWriter_SymTcpListenerPort = 1027;
        public int NotificationWriter_DynTcpListenerPort = 5000;
        public int NotificationWriter_GoVisionTcpListenerPort = 5001;
        /// <summary>
        /// Three listeners share port 5001 by default: this one, GoVision and the VeDvr one below.
        /// </summary>
        public int NotificationWriter_HikTcpListenerPort = 5001;
        public int NotificationWriter_VisTcpListenerPort = 4444;
        public int NotificationWriter_EverFocusTcpListenerPort = 1600;
        public int NotificationWriter_VeDvrTcpListeningPort = 5001; //(same as Hik)

        [XmlElement("NotificationProcessor_TimerInterval")]
        public string NotificationTimerIntervalAsString
        {
            get
            {
                return NotificationProcessor_TimerInterval.ToString();
            }
            set
            {
                // The fallback equals the field default, so missing and malformed values both give
                // five minutes.
                if (!TimeSpan.TryParse(value, out NotificationProcessor_TimerInterval))
                {
                    NotificationProcessor_TimerInterval = TimeSpan.FromMinutes(5);
                }
            }
        }

        [XmlIgnore]
        public TimeSpan NotificationProcessor_TimerInterval = TimeSpan.FromMinutes(5);

        [XmlElement("NotificationProcessor_NotificationLifeSpan")]
        public string NotificationLifeSpanAsString
        {
            get
            {
                return NotificationProcessor_NotificationLifeSpan.ToString();
            }
            set
            {
                // A missing element leaves this zero, since the field has no initializer, while a
                // malformed value gives one day.
                if (!TimeSpan.TryParse(value, out NotificationProcessor_NotificationLifeSpan))
                {
                    NotificationProcessor_NotificationLifeSpan = TimeSpan.FromDays(1);
                }
            }
        }

        [XmlIgnore]
        public TimeSpan NotificationProcessor_NotificationLifeSpan;

        [XmlElement("NotificationProcessor_LastNotificationPurgeTime")]
        public string LastNotificationPurgedTimeAsString
        {
            get
            {
                return NotificationProcessor_LastNotificationPurgeTime.ToString();
            }
            set
            {
                // An unparsable value becomes the current time.
                if (!DateTime.TryParse(value, out NotificationProcessor_LastNotificationPurgeTime))
                {
                    NotificationProcessor_LastNotificationPurgeTime = DateTime.Now;
                }
            }
        }

        [XmlIgnore]
        public DateTime NotificationProcessor_LastNotificationPurgeTime = DateTime.Now;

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

        public ServiceSettings()
        {
        }
    }

    [Serializable]
    public class BusinessServiceSettings
    {
        [XmlElement("SMTPAddress")]
        public string SmtpAddress = string.Empty;

        [XmlElement("SMTPPassword")]
        public string SmtpPassword = string.Empty;

        [XmlElement("SMTPUsername")]
        public string SmtpUsername = string.Empty;
        
        [XmlElement("SMTPPort")]
        public string SmtpPortAsString
        {
            get
            {
                return SmtpPort.ToString();
            }
            set
            {
                // An unparsable port falls back to 25, the same as the default.
                if (!int.TryParse(value, out SmtpPort))
                {
                    SmtpPort = 25;
                }
            }
        }

        [XmlIgnore]
        public int SmtpPort = 25;

        [XmlElement("SMTPSSL")]
        public string SmtpSslAsString
        {
            get
            {
                return SmtpSsl.ToString();
            }
            set
            {
                // Accepts "True"/"False" in any case, matching bool.ToString on save; anything
                // else gives false.
                if (!bool.TryParse(value, out SmtpSsl))
                {
                    SmtpSsl = false;
                }
            }
        }

        [XmlIgnore]
        public bool SmtpSsl;

        [XmlElement("InstantReplayInterval")]
        public string InstantReplayIntervalAsString
        {
            get
            {
                return InstantReplayInterval.ToString();
            }
            set
            {
                if (!TimeSpan.TryParse(value, out InstantReplayInterval))
                {
                    // Thirty seconds for both a missing value and a malformed one.
                    InstantReplayInterval = TimeSpan.FromSeconds(30);
                }
            }
        }

        [XmlIgnore]
        public TimeSpan InstantReplayInterval = TimeSpan.FromSeconds(30);

        public string ServerURL = string.Empty;

        /// <summary>
        /// "en" is also the code CoordinatorText reports before it is initialized.
        /// </summary>
        public string ServerLanguageCode = "en";

        public string CustomHelpLink = string.Empty;
        public string CustomHelpTitle = string.Empty;

        public string Eula = "TruNavEula.pdf";

        /// <summary>
        /// Not set here, so a file without this element gives the enum's zero value; the same holds
        /// for PermissionModel.
        /// </summary>
        public AuthenticationComplexityEnum AuthenticationComplexity;

        public PermissionsModelEnum PermissionModel;

        public BusinessServiceSettings()
        {
        }
    }
}
