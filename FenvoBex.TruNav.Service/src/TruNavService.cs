/*
 * Runs the Windows service that hosts the server. OnStart hands the work to a background thread,
 * which builds the server objects through Builder, sets logging from their settings, opens two WCF
 * hosts on the configured port, starts the coordinator server and then waits for the stop event.
 * OnStop sets that event, closes the hosts and wakes pending client polls. TruNavBehavior puts a
 * MessageInspector on each endpoint of the SOAP host, so each incoming request is passed back to
 * the service, which logs its action and calling user.
 */
using System.Configuration.Install;
using System.Security.Permissions;
using System.ServiceProcess;
using System;
using System.Net;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.ServiceModel;
using System.ComponentModel;
using System.Xml;
using FenvoBex.TruNav.WcfServer;
using System.Windows.Threading;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Server;

namespace FenvoBex.TruNav.Service
{
    /// <summary>
    /// The ServiceName set in InitializeComponent matches the installer's name and the name
    /// IsServiceRunning looks up.
    /// </summary>
    public class TruNavService : ServiceBase
    {
        /// <summary>
        /// SOAP host for TruNavWebService; null until StartWebService creates it, and null again
        /// after DoStop closes it.
        /// </summary>
        private ServiceHost _webService;
        private ServiceHost _webServer;
        /// <summary>
        /// Starts unset; OnStop sets it and the wait loop at the end of MessagePump ends on it. No
        /// code shown here resets it.
        /// </summary>
        private readonly ManualResetEvent _stopRequested = new ManualResetEvent(false);
         /// <summary>
         /// Runs MessagePump; as a background thread it does not keep the process alive on its own.
         /// </summary>
         private Thread _workerThread;
         /// <summary>
         /// 200 × 1024 × 1024 bytes, used for every size limit and reader quota of both bindings.
         /// </summary>
         private const int TwoHundredMegaBytes = 209715200;

		/// <summary>
        /// Initializes this TruNavService.
        /// </summary>
        public TruNavService()
        {
            // An error while setting up components is logged, not thrown, so the service object is
            // still created; logging is first set to Warning level in the common application data
            // folder because the machine settings are not loaded yet.
            try
            {
            InitializeComponent();
            }
            catch (Exception ex)
            {
                var appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    @"Lorreria\TruVision Navigator\Logs");
                CoordinatorLogging.Initialize(LogLevel.Warning, appDataPath);
                CoordinatorLogging.LogError("Couldn't start TruNav service", ex);
            }
        }

		/// <summary>
		/// Called when the TruNav service is started.
		/// </summary>
		/// <param name="args">The args.</param>
        protected override void OnStart(string[] args)
        {
            // Any exception from DoStart is caught and logged, so OnStart returns normally.
            try
            {
                DoStart(args);
            }
            catch (Exception ex)
            {
                var appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    @"Lorreria\TruVision Navigator\Logs");
                CoordinatorLogging.Initialize(LogLevel.Warning, appDataPath);
                CoordinatorLogging.LogError("Couldn't start TruNav service", ex);
            }
        }

		/// <summary>
		/// Performs the actual starting of the service.
		/// 
		/// This method creates a worker thread, that will perform the actual initialization and runs a message loop for the lifetime of the service.
		/// </summary>
		/// <param name="args">The args.</param>
		public void DoStart(string[] args)
		{
			// Asks the service controller whether a service named TruNavService is in the Running
			// state; the answer is false when it is not found or the query fails.
			if (IsServiceRunning)
			{
				throw new Exception(@"Service is already running");
			}

			// Start a worker thread (once the work is done it will process Windows messages)
			_workerThread = new Thread(MessagePump) { Name = "Service Message Pump", IsBackground = true };
			// Start returns at once, so OnStart hands back to the service controller without
			// waiting for Build or the hosts; errors there are only logged by the thread.
			_workerThread.Start();

			base.OnStart(args);
		}

        /// <summary>
        /// Message loop that processes windows messages.
        /// </summary>
        private void MessagePump()
        {           
            // Order matters: Build runs before logging is reconfigured from its settings, and the
            // data store is handed to TruNavWebService before the hosts open, so the first calls
            // find it.
            try
            {
            SystemEvents.TimeChanged += SystemEvents_TimeChanged;
            CoordinatorLogging.LogInfo(@"TruNavService instantiating. (Build)");

            FenvoBex.TruNav.Server.Builder.Build();
            // Replaces the Warning-level fallback logging with the level and folder from the
            // machine settings.
            CoordinatorLogging.Initialize(Builder.CoordinatorSettings.Machine.LogLevel, Builder.CoordinatorSettings.Machine.LogFolder);

            TruNavWebService.CoordinatorDataStore = Builder.CoordinatorDataStore;

            CoordinatorLogging.LogInfo("TruNavService instantiated.");

            CoordinatorLogging.LogInfo(@"TruNavService StartWebService");
            StartWebService();

            CoordinatorLogging.LogInfo(@"TruNavService StartWebServer");
            StartWebServer();
            
            // A host that failed to open was already logged inside its start method; the server
            // starts anyway.
            Builder.CoordinatorServer.Start();
           
            //set up dispatchers
            Builder.CoordinatorServer.Dispatcher = Dispatcher.CurrentDispatcher;
            // Dispatcher.CurrentDispatcher returns this worker thread's dispatcher, creating one
            // if needed, so the server, the data store and its adapter all share the same
            // dispatcher.
            Builder.CoordinatorDataStore.Dispatcher = Dispatcher.CurrentDispatcher;
            Builder.CoordinatorDataStore.DataAdapter.Dispatcher = Dispatcher.CurrentDispatcher;
            }
            catch (Exception ex)
            {
                // Logging is set up as in OnStart, in case the start failed before it was.
                var appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    @"Lorreria\TruVision Navigator\Logs");
                CoordinatorLogging.Initialize(LogLevel.Warning, appDataPath);
                CoordinatorLogging.LogError("Couldn't start TruNav service", ex);
                // On failure the thread ends here without reaching the wait loop, while the
                // service process keeps running.
                return;
            }

            // Stop is checked every 50 ms; the dispatcher runs calls made to this thread in the
            // calling thread, so there are no messages to process between checks. Set in OnStop
            // ends the loop within one interval.
            while (true)
            {
                // Poll for the stop event...
                if (_stopRequested.WaitOne(50))
                {
                    // WaitOne returns true as soon as the event is set, and false after 50 ms
                    // without it.
                    break;
                }
            }

        }
        
        private void StartWebService()
        {
            try
            {
                CoordinatorLogging.LogInfo("Starting web service");
                var address = string.Format("http://localhost:{0}/TruNavWebService",
                                            Builder.CoordinatorSettings.Machine.WebServerPort);
                var uris = new Uri[] { new Uri(address) };
                
                // Streamed transfer passes message bodies as streams instead of buffering them
                // whole; SendTimeout is the machine setting, taken in seconds.
                var basicHttpBinding = new BasicHttpBinding
                    {
                        MaxReceivedMessageSize = TwoHundredMegaBytes,
                        MaxBufferPoolSize = TwoHundredMegaBytes,
                        MaxBufferSize = TwoHundredMegaBytes,
                        TransferMode = TransferMode.Streamed,
                        SendTimeout = TimeSpan.FromSeconds(Builder.CoordinatorSettings.Machine.TimeoutInSeconds),
                        // Mono's HTTP listener waits this long before it takes a further call while
                        // the others are busy (a client's change poll holds one for up to 45 s).
                        ReceiveTimeout = TimeSpan.FromSeconds(1)
                    };
                CoordinatorLogging.LogInfo(string.Format("SendTimeOut = {0} Receive TimeOut= {1}", basicHttpBinding.SendTimeout, basicHttpBinding.ReceiveTimeout));
                var readerQuotas = new XmlDictionaryReaderQuotas
                    {
                        MaxArrayLength = TwoHundredMegaBytes,
                        MaxBytesPerRead = TwoHundredMegaBytes,
                        MaxNameTableCharCount = TwoHundredMegaBytes,
                        MaxDepth = TwoHundredMegaBytes,
                        MaxStringContentLength = TwoHundredMegaBytes
                    };

                basicHttpBinding.ReaderQuotas = readerQuotas;

                _webService = new ServiceHost(typeof(TruNavWebService), uris);
                _webService.AddServiceEndpoint(typeof(ITruNavWebService), basicHttpBinding, "");

                // HttpGetEnabled publishes the service metadata over HTTP GET at the base address.
                var behavior = new ServiceMetadataBehavior();
                {
                    behavior.HttpGetEnabled = true;
                }
                _webService.Description.Behaviors.Add(behavior);
                // Each client keeps a change poll open for up to 45 s, so the host takes many calls
                // at once.
                _webService.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentCalls = 100, MaxConcurrentSessions = 100, MaxConcurrentInstances = 100 });
                // Each of those polls holds a thread of the pool: as many are kept ready, so that the other calls, the
                // device pings and the notifications don't wait for the pool to grow.
                ThreadPool.SetMinThreads(100, 100);

                // MessageReceived is subscribed before Open, so requests reach the handler from
                // the first call on.
                var truNavBehavior = new TruNavBehavior();
                truNavBehavior.MessageReceived += WebService_HandleWebMessageReceived;
                _webService.Description.Behaviors.Add(truNavBehavior);

                CoordinatorLogging.LogInfo(string.Format("web service starting on endpoint [{0}]...", address));
                _webService.Open();
                CoordinatorLogging.LogInfo(@"web service started");
            }
            catch (Exception ex)
            {
                if (_webService != null)
                {
                    _webService.Abort();
                }
                CoordinatorLogging.LogError("Failed to start web service", ex);
            }
        }
 		
        /// <summary>
        /// Opens the REST-style endpoint on the same port under the path "/Web Server".
        /// WebServiceHost with WebHttpBehavior maps plain HTTP calls to ITruNavWebServer
        /// operations. No TruNavBehavior is added here, so these requests are not logged. Failures
        /// are aborted and logged as in StartWebService.
        /// </summary>
        private void StartWebServer()
        {
            try
            {
                CoordinatorLogging.LogInfo("Starting web server");

                var address = string.Format("http://localhost:{0}/Web Server",
                    Builder.CoordinatorSettings.Machine.WebServerPort);
                var uris = new Uri[] { new Uri(address) };
                // No timeouts are set, so this binding keeps its defaults.
                var basicHttpBinding = new WebHttpBinding
                    {
                        MaxReceivedMessageSize = TwoHundredMegaBytes,
                        MaxBufferPoolSize = TwoHundredMegaBytes,
                        MaxBufferSize = TwoHundredMegaBytes,
                        TransferMode = TransferMode.Streamed
                    };

                var readerQuotas = new XmlDictionaryReaderQuotas
                    {
                        MaxArrayLength = TwoHundredMegaBytes,
                        MaxBytesPerRead = TwoHundredMegaBytes,
                        MaxNameTableCharCount = TwoHundredMegaBytes,
                        MaxDepth = TwoHundredMegaBytes,
                        MaxStringContentLength = TwoHundredMegaBytes
                    };

                basicHttpBinding.ReaderQuotas = readerQuotas;

                _webServer = new WebServiceHost(typeof(TruNavWebServer), uris);
                var endpoint = _webServer.AddServiceEndpoint(typeof(ITruNavWebServer), basicHttpBinding, "");
                endpoint.Behaviors.Add(new WebHttpBehavior());

                CoordinatorLogging.LogInfo(string.Format("web server starting on endpoint [{0}]...", address));
                _webServer.Open();
                CoordinatorLogging.LogInfo(@"web server started");
            }
            catch (Exception ex)
            {
                if (_webServer != null)
                {
                    _webServer.Abort();
                }
                CoordinatorLogging.LogError("Failed to start web server", ex);
            }
        }
        
		/// <summary>
		/// This method is called when the service gets a stop command.
		/// </summary>
        protected override void OnStop()
        {
            // The stop event is set first, so the wait loop in MessagePump ends whatever fails
            // afterwards; any exception is logged, not thrown.
            try
            {
                _stopRequested.Set();
                SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
                CoordinatorLogging.LogInfo(@"TruNavService stopping...");
                DoStop();
                base.OnStop();
                CoordinatorLogging.LogInfo(@"TruNavService stopped");
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Failed to stop TruNavService", ex);
            }
        }

		/// <summary>
		/// Performs the actual stop.
		/// </summary>
		public void DoStop()
		{
		    // Stops the coordinator server before closing the hosts. Close shuts each host down
		    // gracefully, and the fields are cleared so a repeated DoStop skips them. A host is
		    // null when its start failed before it was created.
		    Builder.CoordinatorServer.Stop();

            if (_webService != null)
            {
                _webService.Close();
                _webService = null;
            }

            if (_webServer != null)
            {
                _webServer.Close();
                _webServer = null;
            }

            // Change polls still held are woken: the process ends only when their calls return (Mono waits for
            // them, up to 45 s).
            DataAdapter.LastActivityNotifyClientsImmediately();
		}

        /// <summary>
        /// Function to determine if the service is running
        /// </summary>
        public bool IsServiceRunning
        {
            // Any exception while querying the service controller counts as not running.
            get
            {
                try
                {
                    var service = GetService("TruNavService");
                    if (service == null)
                    {
                        return false;
                    }

                    return (service.Status == ServiceControllerStatus.Running);

                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the first installed service whose name equals serviceName, or null. Names not
        /// starting with "T" are skipped before the exact comparison, and "TruNavService" starts
        /// with "T", so that skip doesn't change the result for this name.
        /// </summary>
        private static ServiceController GetService(string serviceName)
        {
            foreach (var sc in ServiceController.GetServices())
            {
                if (sc == null) continue;
                if (!sc.ServiceName.StartsWith("T")) continue;
                if (sc.ServiceName != serviceName) continue;
                return sc;
            }
            return null;
        }
   
        /// <summary>
        /// Handles TruNavBehavior.MessageReceived for each SOAP request and ignores messages with
        /// no headers or no action. The action is cut after its last '/': "a/b/Ping" becomes
        /// "Ping". An action without '/' is kept whole, since LastIndexOf gives -1 and the cut
        /// starts at 0.
        /// </summary>
        private void WebService_HandleWebMessageReceived(System.ServiceModel.Channels.Message request)
        {
            var client = "unknown";
            if (request.Headers.Count == 0)
            {
                return;
            }
            if (request.Headers.Action == null)
            {
                return;
            }
            var action = request.Headers.Action.ToString();
            action = action.Substring(action.LastIndexOf('/') + 1);

            // The caller is read from a User header of the HTTP request; without the property the
            // client stays "unknown", and a missing header gives null.
            var req = request.Properties["httpRequest"] as System.ServiceModel.Channels.HttpRequestMessageProperty;
            if (req != null)
            {
                client = req.Headers["User"];
            }
            LogWebRequest(client, action);
        }

        private void LogWebRequest(string client, string request)
        {
            // Actions starting with LastActivity are never logged; the rest are logged with their
            // client, an empty or null one shown as <unknown user>.
            if (request.StartsWith("LastActivity"))
            {
                return;
            }
            client = string.IsNullOrEmpty(client) ? "<unknown user>" : client;
            CoordinatorLogging.LogInfo(String.Format("WebRequest ({0}) {1}", client, request));
        }

		/// <summary>
		/// Container for designer components, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// When the system clock changes, the data store's license state is updated.
        /// </summary>
        public void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            Builder.CoordinatorDataStore.LicenseUpdate();         
        }

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            ServiceName = "TruNavService";
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			    if(components != null)
			    {
				    components.Dispose();
			    }
            }
			base.Dispose( disposing );
		}
		#endregion        
    }

    /// <summary>
    /// Service behavior, usable as an attribute or added to a host's behaviors, that reports each
    /// incoming request through MessageReceived.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TruNavBehavior : Attribute, IServiceBehavior
    {
        public delegate void RequestHandler(System.ServiceModel.Channels.Message request);
        public event RequestHandler MessageReceived;

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
            //empty
        }

        /// <summary>
        /// Called by WCF while the host opens. One TruNavWebService instance becomes the error
        /// handler of every channel dispatcher. Each endpoint gets its own MessageInspector, whose
        /// event is relayed to this behavior's MessageReceived.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var truNavWebService = new TruNavWebService();
            foreach (var chanDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                var chanDispatcher = chanDispatcherBase as System.ServiceModel.Dispatcher.ChannelDispatcher;
                if (chanDispatcher == null) continue;
                chanDispatcher.ErrorHandlers.Add(truNavWebService);

                foreach (var endpointDispatcher in chanDispatcher.Endpoints)
                {
                    var inspector = new MessageInspector();
                    inspector.MessageReceived += FireMessageReceived;
                    endpointDispatcher.DispatchRuntime.MessageInspectors.Add(inspector);
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // empty
        }

        /// <summary>
        /// The null check skips firing when nothing is subscribed.
        /// </summary>
        private void FireMessageReceived(System.ServiceModel.Channels.Message request)
        {
            if (MessageReceived == null) return;
            MessageReceived(request);
        }

    }

    /// <summary>
    /// Raises MessageReceived for each request after it is received and before the operation runs;
    /// replies are left untouched.
    /// </summary>
    public class MessageInspector : System.ServiceModel.Dispatcher.IDispatchMessageInspector
    {
        public delegate void RequestHandler(System.ServiceModel.Channels.Message request);
        public event RequestHandler MessageReceived;

        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, InstanceContext instanceContext)
        {

            FireMessageReceived(request);
            // No correlation state is kept, so BeforeSendReply gets null and does nothing with it.
            return null;
        }

        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
        }

        private void FireMessageReceived(System.ServiceModel.Channels.Message request)
        {
            if (MessageReceived == null) return;
            MessageReceived(request);
        }
    }
}
