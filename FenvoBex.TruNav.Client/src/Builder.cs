/*
 * Builds the client's whole object graph into static fields of one class. Build creates the data
 * store first, takes settings and permissions from it, and sets up logging and text from the
 * machine settings. It then constructs coordinators, forms and panels so that each object passed
 * to a constructor (Navigator, ViewerPanel, FormCameraPtz, FormMain) already exists. When
 * standalone mode is off, the server answers and client-only mode is set, DownloadTheme first
 * syncs theme.xml over HTTP, before the theme coordinator is made. The device manager build,
 * binder, theme application and hardware-decode switch come last.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Server;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Every field here stays null until its assignment in Build runs, so code that reads one
    /// before then gets null.
    /// </summary>
    public static class Builder
    {
        // Colors
        public static Color LorreriaGreen = Color.FromArgb(122, 184, 0);
        public static Color LorreriaDarkGreen = Color.FromArgb(77, 153, 0);
        public static Color TruNavDarkGray = Color.FromArgb(30, 30, 30);
        public static Color TruNavLightGray = Color.FromArgb(64, 64, 64);

        // *** Keep build sequence in sync with Program.Dispose and lifetime of references during app termination.
        // Coordinators
        public static CoordinatorLogin CoordinatorLogin;
        public static CoordinatorHal CoordinatorHal;
        public static CoordinatorDataStore CoordinatorDataStore;
        public static CoordinatorViewer CoordinatorViewer;
        public static CoordinatorNavigator CoordinatorNavigator;
        public static CoordinatorController CoordinatorController;
        public static CoordinatorCollector CoordinatorCollector;
        public static CoordinatorPermissions CoordinatorPermissions;
        public static CoordinatorMain CoordinatorMain;
        public static CoordinatorSettings CoordinatorSettings;
        public static CoordinatorEmail CoordinatorEmail;
        public static CoordinatorPtz CoordinatorPtz;
        public static CoordinatorLeases CoordinatorLeases;
        public static CoordinatorLicensingUi CoordinatorLicensingUi;
        public static CoordinatorServices CoordinatorServices;
        public static CoordinatorTasks CoordinatorTasks;
        public static CoordinatorCameraCheck CoordinatorCameraCheck;
        public static CoordinatorDeviceReport CoordinatorDeviceReport;
        public static CoordinatorDiskAnalysisClient CoordinatorDiskAnalysisClient;
        public static CoordinatorExportVideo CoordinatorExportVideo;
        public static CoordinatorAccessControl CoordinatorAccessControl;
        public static CoordinatorFormMapConfigure CoordinatorFormMapConfigure;
        public static CoordinatorMapControl CoordinatorMapControl;
        public static CoordinatorJoystick CoordinatorJoystick;
        public static CoordinatorTheme CoordinatorTheme;
        public static CoordinatorBookmarks CoordinatorBookmarks;
        public static CoordinatorDigitalOutputStatus CoordinatorDigitalOutputStatus;
        // Optional coordinators
        public static CoordinatorServer CoordinatorServer;
        // Forms
        public static FormLogin FormLogin;
        public static FormMain FormMain;
        public static StatusBar StatusBar;
        // Panels
        public static Navigator Navigator;
        public static NavigatorPanel NavigatorPanel;
        public static TabbedViewerControl ViewerPanel;
        public static ControllerPanel ControllerPanel;
        public static CollectorPanel CollectorPanel;
        public static PtzPanel PtzPanel;
        public static FormCameraPtz FormCameraPtz;
        public static ThumbnailViewer.ThumbnailViewer ThumbnailViewer;
        // Utils
        public static Notifier Notifier;
        public static FormSearch FormCameraSearch;
        public static FormEventCenter FormEventCenter;
        public static FormTasks FormTasks;
        public static DeviceManager.FormStorageCalculator FormStorageCalc;
        public static FormBookmarkManager FormBookmarkManager;
        public static CpuMonitor CpuMonitor;
        // Binds privileges to user session
        public static Binder Binder;

        /// <summary>
        /// Call once at startup, before anything reads these fields. The assignment order is the
        /// build order that the comment above the coordinator fields says must match
        /// Program.Dispose.
        /// </summary>
        public static void Build()
        {
            // The data store comes first because settings, permissions, licensing and the server
            // check are all read from it.
            CoordinatorDataStore = new CoordinatorDataStore();

            // Settings and permissions are not constructed here; they are the data store's own
            // instances.
            CoordinatorSettings = CoordinatorDataStore.Settings;
            CoordinatorPermissions = CoordinatorDataStore.CoordinatorPermissions;

            var settingsMachine = CoordinatorSettings.Machine;
            // Logging and text are initialised from machine settings before any other coordinator
            // or form is constructed.
            CoordinatorLogging.Initialize(settingsMachine.LogLevel, settingsMachine.LogFolder);
            CoordinatorText.Initialize(CoordinatorSettings.Machine.SelectedLanguageCode);

            CoordinatorHal = new CoordinatorHal();

            CoordinatorLogin = new CoordinatorLogin();
            CoordinatorLeases = new CoordinatorLeases();
            CoordinatorServices = new CoordinatorServices();

            // Standalone mode detection...
            if (!settingsMachine.IsStandaloneMode)
            {
                // The server address and port come from machine settings; standalone mode skips
                // this probe entirely.
                string serverAddress = CoordinatorSettings.Machine.WebServerName;
                int serverPort = CoordinatorSettings.Machine.WebServerPort;

                // The theme is downloaded only when the server is present and the machine is in
                // client-only mode; in every other case the local theme file is left alone.
                if (CoordinatorDataStore.IsTruNavServerPresent(serverAddress, serverPort))
                {
                    if (CoordinatorSettings.Machine.IsClientOnlyMode)
                    {
                        // This runs before CoordinatorTheme is constructed below, so a newly
                        // fetched theme.xml is already on disk when the theme coordinator is
                        // built.
                        DownloadTheme();
                    }
                }
            }

            CoordinatorTheme = new CoordinatorTheme();

            FormLogin = new FormLogin();
            FormMain = new FormMain();
            StatusBar = new StatusBar();

            Navigator = new Navigator();
            NavigatorPanel = new NavigatorPanel();
            // The navigator coordinator is bound to the Navigator created just above.
            CoordinatorNavigator = new CoordinatorNavigator(Navigator);
            ViewerPanel = new TabbedViewerControl();
            Notifier = new Notifier();
            // The licensing UI wraps the data store's licensing coordinator rather than creating
            // its own.
            CoordinatorLicensingUi = new CoordinatorLicensingUi(CoordinatorDataStore.CoordinatorLicensing);
            PtzPanel = new PtzPanel();
            FormCameraPtz = new FormCameraPtz();
            // The viewer coordinator is bound to the tabbed ViewerPanel made a few lines earlier.
            CoordinatorViewer = new CoordinatorViewer(ViewerPanel);

            ControllerPanel = new ControllerPanel();
            CoordinatorController = new CoordinatorController();

            CoordinatorMain = new CoordinatorMain();
            CoordinatorEmail = new CoordinatorEmail(CoordinatorDataStore);
            CollectorPanel = new CollectorPanel();
            CoordinatorCollector = new CoordinatorCollector();
            CoordinatorCameraCheck = new CoordinatorCameraCheck();
            CoordinatorDeviceReport = new CoordinatorDeviceReport();
            CoordinatorDiskAnalysisClient = new CoordinatorDiskAnalysisClient();
            CoordinatorExportVideo = new CoordinatorExportVideo();
            CoordinatorAccessControl = new CoordinatorAccessControl();
            CoordinatorJoystick = new CoordinatorJoystick();
            CoordinatorDigitalOutputStatus = new CoordinatorDigitalOutputStatus();
            // CoordinatorPtz is bound to the FormCameraPtz instance created above.
            CoordinatorPtz = new CoordinatorPtz(FormCameraPtz);
            FormCameraSearch = new FormSearch();
            // FormEventCenter and FormTasks both take FormMain, so they must be built after it.
            FormEventCenter = new FormEventCenter(FormMain);
            FormTasks = new FormTasks(FormMain);
            ThumbnailViewer = new ThumbnailViewer.ThumbnailViewer();
            FormBookmarkManager = new FormBookmarkManager();

            CoordinatorFormMapConfigure = new CoordinatorFormMapConfigure();
            CoordinatorMapControl = new CoordinatorMapControl();
            CoordinatorTasks = new CoordinatorTasks();
            CpuMonitor = new CpuMonitor();
            CoordinatorBookmarks = new CoordinatorBookmarks();

            // *** Forensic build must follow UI items because of CoordinatorExportVideo dependency...
            DeviceManager.Builder.Build();
            // The storage calculator is the device manager's, made by its build.
            FormStorageCalc = DeviceManager.Builder.FormStorageCalculator;
            // The flag is set after DeviceManager.Builder.Build returns, so that build runs with
            // whatever value the flag held before.
            DeviceManager.Builder.IsStandalone = false;

            // The binder is created only after all coordinators and forms exist.
            Binder = new Binder();

            // The theme is applied once, after every form and panel has been constructed.
            CoordinatorTheme.ApplyTheme();

            // GPU hardware decoding is switched on or off from the machine setting as the last
            // build step.
            CoordinatorHal.HardDecodeEnable(settingsMachine.HardDecodeGpuEnabled);
        }

        /// <summary>
        /// Performs a conditional GET for theme.xml and keeps the local copy in step. A 200
        /// overwrites it, a 404 deletes it, and a timeout or connect failure leaves it as is.
        /// </summary>
        public static void DownloadTheme()
        {
            //check whether the client has a theme file if yes then check with the server for any updated version else download.
            //client provides the last modified date for the theme.xml file. 
            string webServerName = CoordinatorSettings.Machine.WebServerName;
            int webServerPort = CoordinatorSettings.Machine.WebServerPort;

            // The URL path contains a literal space, "Web Server".
            string fileName = string.Format("http://{0}:{1}/Web Server/theme.xml", webServerName, webServerPort);
            DateTime currentFileDate = DateTime.MinValue;

            // This is the same Theme\theme.xml path next to the executing assembly that SaveFile
            // writes.
            string fileLocation = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Theme\theme.xml");
            if (File.Exists(fileLocation))
            {
                // The local file's creation time is sent as the If-Modified-Since date; when the
                // file is missing, the date stays DateTime.MinValue.
                currentFileDate = File.GetCreationTime(fileLocation);
            }

            HttpWebRequest httpWebReq = (HttpWebRequest)WebRequest.Create(fileName);
            httpWebReq.IfModifiedSince = currentFileDate;
            try
            {
                // HttpWebRequest.GetResponse throws a WebException for error statuses, so a 404
                // normally arrives in the catch block below.
                HttpWebResponse httpWebRes = (HttpWebResponse)httpWebReq.GetResponse();

                if (httpWebRes.StatusCode == HttpStatusCode.OK)
                {
                    using (Stream fileStream = httpWebRes.GetResponseStream())
                    {
                        // A null stream is only logged; nothing is written and the local file
                        // stays as it was.
                        if (fileStream == null)
                        {
                            CoordinatorLogging.LogInfo("Theme file not received from server");
                            return;
                        }
                        SaveFile(fileStream);
                    }
                }
                else if (httpWebRes.StatusCode == HttpStatusCode.NotFound)
                {
                    // A 404 is taken to mean the server no longer has a theme, so the local copy
                    // is removed as well.
                    CoordinatorLogging.LogInfo("Theme file does not exist on the server so deleting the client side also.");
                    //File was deleted on the server side, so remove the file from client also.
                    if (File.Exists(fileLocation))
                        File.Delete(fileLocation);
                }
                else if (httpWebRes.StatusCode == HttpStatusCode.NoContent)
                {
                    CoordinatorLogging.LogInfo("Theme file is upto date on client.");
                }
                httpWebRes.Close();
            }
            catch (WebException webEx)
            {
                CoordinatorLogging.LogError(webEx);
                // Timeouts and connect failures are logged, and the local theme is kept unchanged.
                if (webEx.Status == WebExceptionStatus.Timeout
                || webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    return;
                }
                // For protocol errors the response carries the status: a 404 deletes the local
                // theme, and any other status leaves it in place.
                HttpWebResponse errorResponse = webEx.Response as HttpWebResponse;
                if (errorResponse != null && errorResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    if (File.Exists(fileLocation))
                        File.Delete(fileLocation);
                }
            }
            finally
            {
                httpWebReq = null;
            }
        }

        /// <summary>
        /// File.Create overwrites any existing theme.xml, in the Theme folder next to the
        /// executable (made when missing).
        /// </summary>
        private static void SaveFile(Stream fileStream)
        {
            // CreateDirectory does nothing if the Theme folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Theme");
            using (var fileToSave = File.Create(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Theme\theme.xml"))
            {
                // The whole response body is copied into the newly created or truncated file.
                fileStream.CopyTo(fileToSave);
            }
        }
    }
}
