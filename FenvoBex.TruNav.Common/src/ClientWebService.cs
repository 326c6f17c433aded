/*
 * Wraps the TruNavWebServiceClient proxy in one object per server connection, set up over basic
 * HTTP with large message and reader limits. A session starts with AuthenticateClientVersion,
 * which records the user name, and UserAuthenticate, which stores the WebServiceToken that most
 * later calls send. Before most calls, GetNewAccessToken rebuilds the thread's OperationContext so
 * the request carries a User HTTP header, then returns that stored token. Each wrapper passes its
 * arguments to the proxy unchanged and sends every FaultException through UnwrappedFaultException,
 * which turns authentication faults into AuthenticationException. Some populate and license calls
 * get back a string that goes through Encrypter.Decrypt and is parsed as XML into a DataSet or
 * DataStore.
 */
namespace FenvoBex.TruNav.Common
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.Xml;

	using TruNavServer;

	#endregion
	/// <summary>
	/// One instance holds a single proxy plus the user name, session id and token it sends. Most
	/// calls also replace OperationContext.Current on the calling thread, so header state travels
	/// with the thread as well as with the instance.
	/// </summary>
	public class ClientWebService
	{
		/// <summary>
		/// 200 × 1024 × 1024 = 209715200. The constructor uses this one value for every reader
		/// quota, so arrays, strings, name tables and bytes per read in a response can each reach
		/// that size.
		/// </summary>
		private const int TwoHundredMegaBytes = 209715200;

		/// <summary>
		/// Created once in the constructor and reused by every call. Nothing in the class replaces
		/// it afterwards.
		/// </summary>
		private TruNavWebServiceClient _webService;
		/// <summary>
		/// Becomes true when AuthenticateClientVersion returns and false when that call faults. No
		/// other method here changes it, though the public setter lets callers do so.
		/// </summary>
		private bool _isServerPresent;

		public bool IsServerPresent
		{
			get { return _isServerPresent; }
			set { _isServerPresent = value; }
		}

		/// <summary>
		/// Sent as the User HTTP header. Only AuthenticateClientVersion assigns it, so calls made
		/// before that method send an empty user name.
		/// </summary>
		public string UserName = string.Empty;
		/// <summary>
		/// Read only by the LastActivity calls, which send it as the SessionId header. It stays
		/// Guid.Empty until a caller assigns it.
		/// </summary>
		public Guid SessionId = Guid.Empty;
		/// <summary>
		/// Replaced by the token UserAuthenticate returns. Until then, every call that goes through
		/// GetNewAccessToken sends this default-constructed token.
		/// </summary>
		private WebServiceToken _token = new WebServiceToken();

		/// <summary>
		/// Builds the binding and the proxy but makes no request, because creating a WCF client
		/// does not open its channel. A successful constructor therefore does not show that the
		/// server is reachable.
		/// </summary>
		public ClientWebService(string webServerUrl, TimeSpan sendTimeout)
		{
			try
			{
				CoordinatorLogging.LogInfo(string.Format("Connecting to TruNav server at {0}. Timeout = {1}", webServerUrl, sendTimeout));
				var basicHttpBinding = new BasicHttpBinding();
				// Limits how long each outgoing call may take before WCF raises a timeout
				// exception, which is not a FaultException and so is not mapped by the wrappers.
				basicHttpBinding.SendTimeout = sendTimeout;
				// Size limits are raised to int.MaxValue so large DataSet responses get past the
				// binding's much smaller default limits.
				basicHttpBinding.MaxReceivedMessageSize = int.MaxValue;
				basicHttpBinding.MaxBufferSize = int.MaxValue;
				basicHttpBinding.MaxBufferPoolSize = int.MaxValue;
				// A fresh quota object is filled in and then assigned as a whole to the binding's
				// ReaderQuotas.
				var readerQuotas = new XmlDictionaryReaderQuotas();
				readerQuotas.MaxArrayLength = TwoHundredMegaBytes;
				readerQuotas.MaxBytesPerRead = TwoHundredMegaBytes;
				readerQuotas.MaxNameTableCharCount = TwoHundredMegaBytes;
				readerQuotas.MaxDepth = TwoHundredMegaBytes;
				readerQuotas.MaxStringContentLength = TwoHundredMegaBytes;
				basicHttpBinding.ReaderQuotas = readerQuotas;
				var endpointAddress = new EndpointAddress(webServerUrl);
				this._webService = new TruNavWebServiceClient(basicHttpBinding, endpointAddress);
				// The behavior goes on the endpoint before any call is made, so it applies to
				// every request sent through this proxy.
				this._webService.Endpoint.Behaviors.Add(new ClientWebServiceBehavior());
				CoordinatorLogging.LogInfo("Connected to web server");
			}
			catch (Exception ex)
			{
				// Any failure during construction, for example a URL that EndpointAddress rejects,
				// is logged and then rethrown as a new Exception. The new exception names the URL
				// and keeps the original as its inner exception.
				var errorMessage = string.Format("Error connecting to TruNav server at {0}", webServerUrl);
				CoordinatorLogging.LogError(errorMessage, ex);
				throw new Exception(errorMessage, ex);
			}
		}

		/// <summary>
		/// Chains to the main constructor with a 45-second send timeout.
		/// </summary>
		public ClientWebService(string webServerUrl)
			: this(webServerUrl, TimeSpan.FromSeconds(45))
		{
		}

		/// <summary>
		/// This is the only method that sets UserName, so it has to run before any call that needs
		/// the User header to name someone. The header is attached before the version check, so the
		/// check request already carries the user name.
		/// </summary>
		public bool AuthenticateClientVersion(string userName, string clientVersion)
		{
			try
			{
				this.UserName = userName;
				AddUserHeader();

				bool isAuthenticated = this._webService.AuthenticateClientVersion(clientVersion);
				// Reached whenever the call returns, so a false result, meaning the version was
				// refused, still marks the server as present.
				_isServerPresent = true;
				return isAuthenticated;
			}
			catch (FaultException fe)
			{
				// Any fault clears the flag. Other exceptions, such as communication errors or
				// timeouts, pass straight through and leave the flag unchanged.
				_isServerPresent = false;
				throw UnwrappedFaultException(fe);
			}
		}

		public bool IsServiceRunningRemotely(ServiceType service)
		{
			try
			{
				// Sends the ServiceType member's name rather than its numeric value, together with
				// the stored token.
				return this._webService.IsServiceRunning(GetNewAccessToken(), service.ToString());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sets OperationContext.Current for the calling thread to a new context bound to the
		/// proxy's channel. It then attaches an HTTP request property whose User header is
		/// UserName. Because the context is new each time, headers set by earlier calls on this
		/// thread are not carried over.
		/// </summary>
		private void AddUserHeader()
		{
			OperationContext.Current = new OperationContext(_webService.InnerChannel);
			{
				var httpRequestMessageProperty = new HttpRequestMessageProperty();
				httpRequestMessageProperty.Headers["User"] = UserName;
				OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestMessageProperty;
			}
		}

		/// <summary>
		/// Requests no token from the server. It refreshes the User header and returns the token
		/// stored by UserAuthenticate, so calling it first in each wrapper is what puts the user
		/// name on that request.
		/// </summary>
		private WebServiceToken GetNewAccessToken()
		{
			AddUserHeader();
			return _token;
		}

		/// <summary>
		/// Always throws and never returns. Authentication faults become AuthenticationException,
		/// and every other fault is thrown again. The Exception return type only lets callers write
		/// throw UnwrappedFaultException(fe), so each catch block visibly ends in a throw.
		/// </summary>
		private Exception UnwrappedFaultException(FaultException fe)
		{
			// Compares the fault code's name with the name of ServerExceptionType.Authentication.
			// When they match, the fault message is expected to hold an AuthenticationResult
			// value.
			if (fe.Code.Name == ServerExceptionType.Authentication.ToString())
			{
				AuthenticationResult result;
				// The TryParse result is ignored. If the message does not parse, result keeps the
				// default AuthenticationResult value, and that value is what gets thrown.
				Enum.TryParse(fe.Message, out result);
				throw new AuthenticationException(result);
			}
			else
			{
				// Rethrows the same FaultException object, so callers see the original fault code
				// and message unchanged.
				throw fe;
			}
		}
		#region AccessControlPanelFolder

		/// <summary>
		/// Returns the proxy's DataSet directly with no decryption, unlike
		/// AccessControlPanelsPopulate below.
		/// </summary>
		public DataSet AccessControlPanelFoldersPopulate()
		{
			try
			{
				return this._webService.AccessControlPanelFoldersPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Returns the integer the server sends back for the add, unchanged.
		/// </summary>
		public int AccessControlPanelFolderAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.AccessControlPanelFolderAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void AccessControlPanelFolderUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.AccessControlPanelFolderUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Only the folder id goes with the token. The wrapper does not check that the id exists.
		/// </summary>
		public void AccessControlPanelFolderDelete(int folderId)
		{
			try
			{
				this._webService.AccessControlPanelFolderDelete(GetNewAccessToken(), folderId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion AccessControlPanelFolder
		#region AccessControlPanel
		/// <summary>
		/// The proxy returns a string here, not a DataSet. It is decrypted and then loaded with
		/// ReadXml's default mode, which uses an inline schema if the XML has one and infers a
		/// schema otherwise.
		/// </summary>
		public DataSet AccessControlPanelsPopulate()
		{
			try
			{
				string newXml = Encrypter.Decrypt(this._webService.AccessControlPanelsPopulate(GetNewAccessToken()));

				// A new DataSet is built on each call, so nothing from a previous call is merged
				// into the result.
				var returnSet = new DataSet();
				var returnSetReader = new StringReader(newXml);
				returnSet.ReadXml(returnSetReader);

				return returnSet;
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int AccessControlPanelAdd(DataSet dataSet)
		{
			try
			{
				// Same pattern as the folder wrappers: fetch the token, forward the DataSet, and
				// return the server's integer.
				return this._webService.AccessControlPanelAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void AccessControlPanelUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.AccessControlPanelUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void AccessControlPanelDelete(int panelId)
		{
			try
			{
				this._webService.AccessControlPanelDelete(GetNewAccessToken(), panelId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion AccessControlPanel
		#region AuditHistory
		/// <summary>
		/// Forwards the audit rows in the DataSet and returns the server's integer result.
		/// </summary>
		public int AuditHistoryAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.AuditHistoryAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The filter array and the two DateTime bounds are sent as they are. This wrapper checks
		/// neither the array's length nor that the start comes before the end.
		/// </summary>
		public DataSet GetAuditHistoryResult(bool[] filter, DateTime startDateTime, DateTime endDateTime)
		{
			try
			{
				return this._webService.GetAuditHistoryResults(GetNewAccessToken(), filter, startDateTime, endDateTime);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Returns the server's boolean directly. A false result is not turned into an exception.
		/// </summary>
		public bool AuditHistoryAddOffline(DataSet dataSet)
		{
			try
			{
				return this._webService.AuditHistoryAddOffline(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion AuditHistory
		#region Camera
		/// <summary>
		/// Camera calls follow the usual pattern: the token plus either a DataSet or an id, with
		/// faults mapped by UnwrappedFaultException.
		/// </summary>
		public int CameraAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.CameraAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void CameraUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.CameraUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void CameraDelete(int deviceId)
		{
			try
			{
				this._webService.CameraDelete(GetNewAccessToken(), deviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion Camera
		#region CameraCheck

		/// <summary>
		/// The id parameter is named deviceId and is sent unchanged. The result is the proxy's
		/// DataSet with no decryption.
		/// </summary>
		public DataSet CameraCheckGetList(int deviceId)
		{
			try
			{
				return this._webService.CameraCheckGetList(GetNewAccessToken(), deviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int CameraCheckAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.CameraCheckAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void CameraCheckUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.CameraCheckUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Takes the same kind of id as CameraCheckGetList and sends it with the token.
		/// </summary>
		public void CameraCheckDelete(int deviceId)
		{
			try
			{
				this._webService.CameraCheckDelete(GetNewAccessToken(), deviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion CameraCheck
		#region CustomView

		/// <summary>
		/// The userId is forwarded as given. The DataSet comes straight from the proxy.
		/// </summary>
		public DataSet CustomViewsPopulate(int userId)
		{
			try
			{
				return this._webService.CustomViewsPopulate(GetNewAccessToken(), userId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int CustomViewAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.CustomViewAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void CustomViewUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.CustomViewUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void CustomViewDelete(int customViewId)
		{
			try
			{
				this._webService.CustomViewDelete(GetNewAccessToken(), customViewId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion CustomView
		#region Database

		/// <summary>
		/// Returns the server's string as it arrives, with no parsing.
		/// </summary>
		public string DatabaseGetSqlServerInformation()
		{
			try
			{
				return this._webService.DatabaseGetSqlServerInformation(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The databaseFile string is passed to the server as it is. This wrapper does not check
		/// whether the path exists.
		/// </summary>
		public void DatabaseBackup(string databaseFile)
		{
			try
			{
				this._webService.DatabaseBackup(GetNewAccessToken(), databaseFile);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The username and password are passed as ordinary call arguments next to the token. They
		/// are separate from the User header, which still carries UserName.
		/// </summary>
		public void DatabaseRestore(string databaseFile, string username, string password)
		{
			try
			{
				this._webService.DatabaseRestore(GetNewAccessToken(), databaseFile, username, password);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion Database

		/// <summary>
		/// The list is copied to an array because the proxy takes an array. A null list raises
		/// NullReferenceException before any request is sent, and the fault handler does not catch
		/// it.
		/// </summary>
		public DataSet DeviceExtendedPropertiesPopulate(List<int> deviceIds, DateTime day)
		{
			try
			{
				return this._webService.DeviceExtendedPropertiesPopulate(GetNewAccessToken(), deviceIds.ToArray(), day);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends no token and does not rebuild OperationContext.Current. The request therefore goes
		/// out with whatever operation context is current on the thread, or none at all.
		/// </summary>
		public int DiagnosticsAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.DiagnosticsAdd(dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#region Device
		/// <summary>
		/// Follows the same decrypt-and-parse path as AccessControlPanelsPopulate. The userId goes
		/// to the server with the token.
		/// </summary>
		public DataSet DevicesAndCamerasPopulate(int userId)
		{
			try
			{
				string newXml = Encrypter.Decrypt(this._webService.DevicesAndCamerasPopulate(GetNewAccessToken(), userId));

				var returnSet = new DataSet();
				var returnSetReader = new StringReader(newXml);
				returnSet.ReadXml(returnSetReader);

				return returnSet;
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Returns the server's integer for the added device without interpreting it.
		/// </summary>
		public int DeviceAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.DeviceAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void DeviceUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.DeviceUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void DeviceDelete(int deviceId)
		{
			try
			{
				this._webService.DeviceDelete(GetNewAccessToken(), deviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion Device
		#region DeviceFolder
		/// <summary>
		/// Device folder calls forward a DataSet or a folder id with the token.
		/// </summary>
		public int DeviceFolderAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.DeviceFolderAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void DeviceFolderUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.DeviceFolderUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void DeviceFolderDelete(int deviceFolderId)
		{
			try
			{
				this._webService.DeviceFolderDelete(GetNewAccessToken(), deviceFolderId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion DeviceFolder

		#region Group

		/// <summary>
		/// Decrypts the response and parses it into a new DataSet, like the other encrypted
		/// populate calls.
		/// </summary>
		public DataSet GroupsAndUsersPopulate()
		{
			try
			{
				string newXml = Encrypter.Decrypt(this._webService.GroupsAndUsersPopulate(GetNewAccessToken()));

				var returnSet = new DataSet();
				var returnSetReader = new StringReader(newXml);
				returnSet.ReadXml(returnSetReader);

				return returnSet;
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public int GroupAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.GroupAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void GroupUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.GroupUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Takes a whole DataSet instead of an id. The other delete wrappers here take integer ids.
		/// </summary>
		public void GroupDelete(DataSet dataSet)
		{
			try
			{
				this._webService.GroupDelete(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion Group

		#region LastActivity

		/// <summary>
		/// The server's string is converted by ReadDataStore. A null or empty response therefore
		/// reaches the caller as null, not as an empty DataStore.
		/// </summary>
		public DataStore LastActivityGetInitialState(int userId)
		{
			try
			{
				var output = this._webService.LastActivityGetInitialState(GetNewAccessToken(), userId);
				return ReadDataStore(output);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Builds its own headers instead of calling GetNewAccessToken. Besides User, it adds
		/// SessionId and Process, then sends the stored token directly. The OperationContextScope
		/// puts the previous OperationContext back when it is disposed.
		/// </summary>
		public DataStore LastActivityGetChanges(int userId)
		{
			try
			{
				using (new OperationContextScope(this._webService.InnerChannel))
				{
					var httpRequestMessageProperty = new HttpRequestMessageProperty();
					httpRequestMessageProperty.Headers["User"] = this.UserName;
					httpRequestMessageProperty.Headers.Add("SessionId", this.SessionId.ToString());
					// Carries the name of the current process, read again on every call through
					// ProcessName.
					httpRequestMessageProperty.Headers.Add("Process", ProcessName);
					OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestMessageProperty;

					// Runs inside the scope so the headers set just above go out with this
					// request.
					string xml = this._webService.LastActivityGetChanges(this._token, userId);
					return ReadDataStore(xml);
				}
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Uses the same three headers as LastActivityGetChanges. Nothing is returned, so success
		/// only means no exception was raised.
		/// </summary>
		public void LastActivityClientLogout(int userId)
		{
			try
			{
				using (new OperationContextScope(this._webService.InnerChannel))
				{
					var httpRequestMessageProperty = new HttpRequestMessageProperty();
					httpRequestMessageProperty.Headers["User"] = this.UserName;
					httpRequestMessageProperty.Headers.Add("SessionId", this.SessionId.ToString());
					httpRequestMessageProperty.Headers.Add("Process", ProcessName);
					OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestMessageProperty;

					this._webService.LastActivityClientLogout(this._token, userId);
				}
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Calls Process.GetCurrentProcess on every read; the name is not cached.
		/// </summary>
		private string ProcessName
		{
			get { return System.Diagnostics.Process.GetCurrentProcess().ProcessName; }
		}

		private void AddUserAndSessionIdHeaders()
		{
			using (new OperationContextScope(this._webService.InnerChannel))
			{
				System.ServiceModel.Web.WebOperationContext.Current.OutgoingRequest.Headers["User"] = this.UserName;
				System.ServiceModel.Web.WebOperationContext.Current.OutgoingRequest.Headers.Add("SessionId", this.SessionId.ToString());
			}
		}

		/// <summary>
		/// Returns null for a null or empty string. Otherwise it loads the XML with IgnoreSchema,
		/// which skips any inline schema and keeps only the data that fits DataStore's existing
		/// tables and columns.
		/// </summary>
		private DataStore ReadDataStore(string xml)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}

			using (var ds = new DataStore())
			{
				// Turned off before reading so rows that break the DataStore schema's keys or
				// relations load without raising ConstraintException.
				ds.EnforceConstraints = false;
				var reader = new StringReader(xml);
				ds.ReadXml(reader, XmlReadMode.IgnoreSchema);
				return ds;
			}
		}

		#endregion LastActivity

		#region LogicalView

		/// <summary>
		/// Returns the proxy's DataSet directly, like the other non-encrypted populate calls.
		/// </summary>
		public DataSet LogicalViewPopulate()
		{
			try
			{
				return this._webService.LogicalViewPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int LogicalViewAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.LogicalViewAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LogicalViewUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.LogicalViewUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends only the view id with the token.
		/// </summary>
		public void LogicalViewDelete(int viewId)
		{
			try
			{
				this._webService.LogicalViewDelete(GetNewAccessToken(), viewId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion LogicalView
		#region LogicalViewCamera

		public DataSet LogicalViewCameraPopulate()
		{
			try
			{
				return this._webService.LogicalViewCameraPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int LogicalViewCameraAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.LogicalViewCameraAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LogicalViewCameraUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.LogicalViewCameraUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends both the view id and the camera id. LogicalViewCameraDeleteAll below takes only
		/// the logical view id.
		/// </summary>
		public void LogicalViewCameraDelete(int viewId, int cameraId)
		{
			try
			{
				this._webService.LogicalViewCameraDelete(GetNewAccessToken(), viewId, cameraId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LogicalViewCameraDeleteAll(int logicalViewId)
		{
			try
			{
				this._webService.LogicalViewCameraDeleteAll(GetNewAccessToken(), logicalViewId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion LogicalViewCamera
		#region LogicalViewFolder
		/// <summary>
		/// Logical view folders use the same populate, add, update and delete pattern as the other
		/// folder regions.
		/// </summary>
		public DataSet LogicalViewFoldersPopulate()
		{
			try
			{
				return this._webService.LogicalViewFoldersPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int LogicalViewFolderAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.LogicalViewFolderAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LogicalViewFolderUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.LogicalViewFolderUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LogicalViewFolderDelete(int folderId)
		{
			try
			{
				this._webService.LogicalViewFolderDelete(GetNewAccessToken(), folderId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion LogicalViewFolder
		#region MapFolder
		/// <summary>
		/// Map folders follow the same folder pattern. The delete parameter is named deviceFolderId
		/// and is sent unchanged.
		/// </summary>
		public DataSet MapFoldersPopulate()
		{
			try
			{
				return this._webService.MapFoldersPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int MapFolderAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.MapFolderAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void MapFolderUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.MapFolderUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void MapFolderDelete(int deviceFolderId)
		{
			try
			{
				this._webService.MapFolderDelete(GetNewAccessToken(), deviceFolderId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion MapFolder
		#region Map

		/// <summary>
		/// Maps are fetched as a plain DataSet straight from the proxy.
		/// </summary>
		public DataSet MapsPopulate()
		{
			try
			{
				return this._webService.MapsPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int MapAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.MapAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void MapUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.MapUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void MapDelete(int mapId)
		{
			try
			{
				this._webService.MapDelete(GetNewAccessToken(), mapId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion Map
		#region Notification
		/// <summary>
		/// The acknowledgedByUserId value may be null and is passed through as null. The
		/// rlmUserName argument is sent next to it without checks.
		/// </summary>
		public void NotificationUpdate(int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId, string rlmUserName)
		{
			try
			{
				this._webService.NotificationUpdate(GetNewAccessToken(), notificationHistoryId, isAcknowledged, acknowledgedByUserId, rlmUserName);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends the acknowledging user id and rlmUserName with no device or camera id, unlike the
		/// two calls that follow.
		/// </summary>
		public void NotificationsAcknowledgeAll(int acknowledgedByUserId, string rlmUserName)
		{
			try
			{
				this._webService.NotificationsAcknowledgeAll(GetNewAccessToken(), acknowledgedByUserId, rlmUserName);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Same as NotificationsAcknowledgeAll with a deviceId added.
		/// </summary>
		public void NotificationsAcknowledgeAllForDevice(int acknowledgedByUserId, string rlmUserName, int deviceId)
		{
			try
			{
				this._webService.NotificationsAcknowledgeAllForDevice(GetNewAccessToken(), acknowledgedByUserId, rlmUserName, deviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Same as NotificationsAcknowledgeAll with a cameraId added.
		/// </summary>
		public void NotificationsAcknowledgeAllForCamera(int acknowledgedByUserId, string rlmUserName, int cameraId)
		{
			try
			{
				this._webService.NotificationsAcknowledgeAllForCamera(GetNewAccessToken(), acknowledgedByUserId, rlmUserName, cameraId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The filter string and the time range are sent unchanged. The DateTime values go through
		/// the proxy with no time-zone conversion here.
		/// </summary>
		public DataSet NotifierPopulate(int userId, bool showAcknowledged, string notificationTypeFilter, DateTime startTime, DateTime endTime)
		{
			try
			{
				return this._webService.NotifierPopulate(GetNewAccessToken(), userId, showAcknowledged, notificationTypeFilter, startTime, endTime);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion Notification
		#region PtzSequence

		/// <summary>
		/// Returns the server's integer for the added sequence, unchanged.
		/// </summary>
		public int PtzSequenceAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.PtzSequenceAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public DataSet PtzSequencesPopulate()
		{
			try
			{
				return this._webService.PtzSequencesPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void PtzSequenceUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.PtzSequenceUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion PtzSequence
		#region PtzPreset
		/// <summary>
		/// Preset add and update forward a DataSet with the token, as elsewhere.
		/// </summary>
		public int PtzPresetAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.PtzPresetAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void PtzPresetUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.PtzPresetUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends only the sequence id with the token.
		/// </summary>
		public void PtzSequenceDelete(int ptzSequenceId)
		{
			try
			{
				this._webService.PtzSequenceDelete(GetNewAccessToken(), ptzSequenceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion PtzPreset
		#region PtzSequencePreset

		public int PtzSequencsePresetAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.PtzSequencsePresetAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void PtzSequencsePresetUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.PtzSequencsePresetUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		/// <summary>
		/// Sends the integer it receives with the token; it is named ptzSequenceId here as well.
		/// </summary>
		public void PtzSequencePresetDelete(int ptzSequenceId)
		{
			try
			{
				this._webService.PtzSequencePresetDelete(GetNewAccessToken(), ptzSequenceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion PtzSequencePreset
		#region ScheduledTask
		/// <summary>
		/// Sends the userId and returns the server's DataSet.
		/// </summary>
		public DataSet ScheduledTasksPopulate(int userId)
		{
			try
			{
				return this._webService.ScheduledTasksPopulate(GetNewAccessToken(), userId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Both the status string and the bSelectAll flag are forwarded as given.
		/// </summary>
		public DataSet ScheduledTasksByStatus(string status, bool bSelectAll)
		{
			try
			{
				return this._webService.ScheduledTasksByStatus(GetNewAccessToken(), status, bSelectAll);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int ScheduledTaskAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.ScheduledTaskAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void ScheduledTaskUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.ScheduledTaskUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The status enum is cast to its integer value because the proxy takes an int. A member
		/// whose value is 2, for example, is sent as 2. The message, failure reason and both times
		/// are sent unchanged.
		/// </summary>
		public void ScheduledTaskUpdateStatus(int id, ScheduledTaskStatusEnum status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime)
		{
			try
			{
				this._webService.ScheduledTaskUpdateStatus(GetNewAccessToken(), id, (int)status, statusMessage, failureReason, startTime, endTime);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void ScheduledTaskDelete(int taskId)
		{
			try
			{
				this._webService.ScheduledTaskDelete(GetNewAccessToken(), taskId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		/// <summary>
		/// Returns the server's DataSet for the id. This wrapper does not check for an empty
		/// result.
		/// </summary>
		public DataSet ScheduledTaskById(int taskId)
		{
			try
			{
				return this._webService.ScheduledTaskById(GetNewAccessToken(), taskId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion ScheduledTask
		#region Setting

		/// <summary>
		/// Settings travel as raw XmlElement values rather than DataSets and are returned without
		/// parsing.
		/// </summary>
		public System.Xml.XmlElement SettingsServerGet()
		{
			try
			{
				return this._webService.SettingsServerGet(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The username argument is sent as part of the call and is separate from the User header
		/// built from UserName.
		/// </summary>
		public void SettingsServerUpdate(System.Xml.XmlElement xmlElement, string username)
		{
			try
			{
				this._webService.SettingsServerUpdate(GetNewAccessToken(), xmlElement, username);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public System.Xml.XmlElement SettingsCustomNotificationGet()
		{
			try
			{
				return this._webService.SettingsCustomNotificationGet(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void SettingsCustomNotificationUpdate(System.Xml.XmlElement xmlElement, string username)
		{
			try
			{
				this._webService.SettingsCustomNotificationUpdate(GetNewAccessToken(), xmlElement, username);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Per-user settings take the userId in addition to the token.
		/// </summary>
		public System.Xml.XmlElement SettingsUserGet(int userId)
		{
			try
			{
				return this._webService.SettingsUserGet(GetNewAccessToken(), userId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void SettingsUserUpdate(int userId, System.Xml.XmlElement xmlElement, string username)
		{
			try
			{
				this._webService.SettingsUserUpdate(GetNewAccessToken(), userId, xmlElement, username);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion Setting
		#region ViewState
		/// <summary>
		/// View state uses the same XmlElement form as the settings calls, keyed by userId.
		/// </summary>
		public System.Xml.XmlElement ViewStateUserGet(int userId)
		{
			try
			{
				return this._webService.ViewStateUserGet(GetNewAccessToken(), userId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void ViewStateUserUpdate(int userId, System.Xml.XmlElement xmlElement, string username)
		{
			try
			{
				this._webService.ViewStateUserUpdate(GetNewAccessToken(), userId, xmlElement, username);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion ViewState
		#region User

		/// <summary>
		/// Returns the server's integer for the added user, unchanged.
		/// </summary>
		public int UserAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.UserAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void UserUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.UserUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void UserUpdateStatus(DataSet dataSet)
		{
			try
			{
				this._webService.UserUpdateStatus(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The User header is built from the current UserName field, not from the userName
		/// argument. On success the returned token replaces the stored one for all later calls. On
		/// any exception the previous token stays in place.
		/// </summary>
		public void UserAuthenticate(string userName, string passwordHash)
		{
			try
			{
				AddUserHeader();
				// The token is assigned only after the call returns, so a failed authentication
				// never clears an existing token.
				this._token = this._webService.UserAuthenticate(userName, passwordHash);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public void UserUpdateAuthentication(DataSet dataSet)
		{
			try
			{
				this._webService.UserUpdateAuthentication(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void UserReset(DataSet dataSet)
		{
			try
			{
				this._webService.UserReset(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void UserDelete(int id)
		{
			try
			{
				this._webService.UserDelete(GetNewAccessToken(), id);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends the user id and the logged-in flag with the token.
		/// </summary>
		public void UserLoggedIn(int userId, bool isLoggedIn)
		{
			try
			{
				this._webService.UserLoggedIn(GetNewAccessToken(), userId, isLoggedIn);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The fieldName string is sent as it is, and the server's boolean is returned directly.
		/// </summary>
		public bool UserGetStatus(int userId, string fieldName)
		{
			try
			{
				return this._webService.UserGetStatus(GetNewAccessToken(), userId, fieldName);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion User

		#region LeaseDevice

		/// <summary>
		/// Lease lookups return the proxy's DataSet as it arrives. Each lookup sends a different id
		/// or id pair.
		/// </summary>
		public DataSet LeaseDeviceGetByLeaseDeviceId(int leaseDeviceId)
		{
			try
			{
				return this._webService.LeaseDeviceGetByLeaseDeviceId(GetNewAccessToken(), leaseDeviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public DataSet LeaseDeviceGetByUserIdAndClientId(int userId, Guid clientId)
		{
			try
			{
				return this._webService.LeaseDeviceGetByUserIdAndClientId(GetNewAccessToken(), userId, clientId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public DataSet LeaseDeviceGetByDeviceId(int deviceId)
		{
			try
			{
				return this._webService.LeaseDeviceGetByDeviceId(GetNewAccessToken(), deviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends the client Guid with the token to the server's delete-by-client operation.
		/// </summary>
		public void LeaseDeviceDeleteAllByClientId(Guid ClientId)
		{
			try
			{
				this._webService.LeaseDeviceDeleteAllByClientId(GetNewAccessToken(), ClientId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseDeviceDeleteExpired()
		{
			try
			{
				this._webService.LeaseDeviceDeleteExpired(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// The server's integer is cast to DatabaseConnectionResponseEnum. A number with no
		/// matching member is kept as that number rather than rejected.
		/// </summary>
		public DatabaseConnectionResponseEnum LeaseDeviceAdd(DataSet dataSet, int allowedInactiveMinutes)
		{
			try
			{
				return (DatabaseConnectionResponseEnum)this._webService.LeaseDeviceAdd(GetNewAccessToken(), dataSet, allowedInactiveMinutes);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseDeviceDeleteByLeaseDeviceId(int leaseDeviceId)
		{
			try
			{
				this._webService.LeaseDeviceDeleteByLeaseDeviceId(GetNewAccessToken(), leaseDeviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends the device id, client Guid and connectionType integer together. The wrapper gives
		/// connectionType no meaning of its own.
		/// </summary>
		public void LeaseDeviceDelete(int deviceId, Guid clientId, int connectionType)
		{
			try
			{
				this._webService.LeaseDeviceDelete(GetNewAccessToken(), deviceId, clientId, connectionType);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}


		public void LeaseDeviceUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.LeaseDeviceUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Only the client Guid goes with the token. The call returns nothing.
		/// </summary>
		public void LeaseDeviceUpdateHeartBeat(Guid clientId)
		{
			try
			{
				this._webService.LeaseDeviceUpdateHeartBeat(GetNewAccessToken(), clientId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion LeaseDevice
		#region LeaseTransferRequest
		/// <summary>
		/// Sends the userId and the clientId Guid and returns the server's DataSet.
		/// </summary>
		public DataSet LeaseTransferRequestGet(int userId, Guid clientId)
		{
			try
			{
				return this._webService.LeaseTransferRequestGet(GetNewAccessToken(), userId, clientId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int LeaseTransferRequestAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.LeaseTransferRequestAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseTransferRequestDelete(int leaseTransferRequestId)
		{
			try
			{
				this._webService.LeaseTransferRequestDelete(GetNewAccessToken(), leaseTransferRequestId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseTransferRequestUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.LeaseTransferRequestUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion LeaseTransferRequest

		#region LeaseCamera

		/// <summary>
		/// Casts the server's integer to DatabaseConnectionResponseEnum in the same way as
		/// LeaseDeviceAdd.
		/// </summary>
		public DatabaseConnectionResponseEnum LeaseCameraAdd(DataSet dataSet)
		{
			try
			{
				return (DatabaseConnectionResponseEnum)this._webService.LeaseCameraAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public DataSet LeaseCameraGetByCameraId(int cameraId)
		{
			try
			{
				return this._webService.LeaseCameraGetByCameraId(GetNewAccessToken(), cameraId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public DataSet LeaseCameraGetByLeaseCameraId(int leaseCameraId)
		{
			try
			{
				return this._webService.LeaseCameraGetByLeaseCameraId(GetNewAccessToken(), leaseCameraId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends both ids as a pair and returns the server's DataSet.
		/// </summary>
		public DataSet LeaseCameraGetByLeaseDeviceIdAndCameraId(int leaseDeviceId, int cameraId)
		{
			try
			{
				return this._webService.LeaseCameraGetByLeaseDeviceIdAndCameraId(GetNewAccessToken(), leaseDeviceId, cameraId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public DataSet LeaseCameraGetByLeaseDeviceId(int leaseDeviceId)
		{
			try
			{
				return this._webService.LeaseCameraGetByLeaseDeviceId(GetNewAccessToken(), leaseDeviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseCameraDeleteByLeaseCameraId(int leaseCameraId)
		{
			try
			{
				this._webService.LeaseCameraDeleteByLeaseCameraId(GetNewAccessToken(), leaseCameraId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseCameraDeleteByLeaseDeviceId(int leaseDeviceId)
		{
			try
			{
				this._webService.LeaseCameraDeleteByLeaseDeviceId(GetNewAccessToken(), leaseDeviceId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void LeaseCameraUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.LeaseCameraUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion LeaseCamera
		#region License
		/// <summary>
		/// Sends only the token, and the method returns nothing.
		/// </summary>
		public void LicenseStartEvaluation()
		{
			try
			{
				this._webService.LicenseStartEvaluation(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Decrypts the response, parses it into a new DataSet and turns it into a License through
		/// LicenseFromDataSet. The result may be null if the data does not have exactly one table
		/// with exactly one row.
		/// </summary>
		public License LicenseValidate()
		{
			var newXml = Encrypter.Decrypt(this._webService.LicenseValidate(GetNewAccessToken()));

			var returnSet = new DataSet();
			var returnSetReader = new StringReader(newXml);
			returnSet.ReadXml(returnSetReader);

			return LicenseFromDataSet(returnSet);
		}

		/// <summary>
		/// Uses the same decrypt, parse and convert steps as LicenseValidate, but for the
		/// LicenseGet operation.
		/// </summary>
		public License LicenseGet()
		{
			var newXml = Encrypter.Decrypt(this._webService.LicenseGet(GetNewAccessToken()));

			var returnSet = new DataSet();
			var returnSetReader = new StringReader(newXml);
			returnSet.ReadXml(returnSetReader);

			return LicenseFromDataSet(returnSet);
		}

		/// <summary>
		/// Returns null unless the DataSet has exactly one table with exactly one row. The string
		/// columns use as, so DBNull becomes null. Status, both day counts and both flags use
		/// direct casts, which throw InvalidCastException if a column holds DBNull or a different
		/// type.
		/// </summary>
		public License LicenseFromDataSet(DataSet dataSet)
		{
			try
			{
				if (dataSet == null)
				{
					return null;
				}

				if (dataSet.Tables.Count != 1)
				{
					return null;
				}

				//license table only
				DataTable tbl = dataSet.Tables[0];
				if (tbl == null)
				{
					return null;
				}

				if (tbl.Rows.Count != 1)
				{
					return null;
				}

				// Reads the same table held in tbl, taking its only row.
				DataRow row = dataSet.Tables[0].Rows[0];
				return new License()
				{
					ComputerName = row["ComputerName"] as string,
					ComputerId = row["ComputerId"] as string,
					CustomerKey = row["CustomerKey"] as string,
					LicenseKey = row["LicenseKey"] as string,
					Status = (LicenseStatus)row["Status"],
					DaysRemainingInEvaluationPeriod = (int)row["DaysRemainingInEvaluationPeriod"],
					DaysTotalInEvaluationPeriod = (int)row["DaysTotalInEvaluationPeriod"],
					IsLicenseRegion = (bool)row["IsLicenseRegion"],
					IsFeatureProEnabled = (bool)row["IsFeatureProEnabled"]
				};
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		#endregion License
		#region WebSiteFolder
		/// <summary>
		/// Website folders follow the same folder pattern as the other regions.
		/// </summary>
		public DataSet WebSiteFoldersPopulate()
		{
			try
			{
				return this._webService.WebSiteFoldersPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int WebSiteFolderAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.WebSiteFolderAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void WebSiteFolderUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.WebSiteFolderUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends only the website folder id with the token.
		/// </summary>
		public void WebSiteFolderDelete(int webSiteFolderId)
		{
			try
			{
				this._webService.WebSiteFolderDelete(GetNewAccessToken(), webSiteFolderId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion WebSiteFolder
		#region WebSite
		/// <summary>
		/// Returns the proxy's DataSet directly, with no decryption.
		/// </summary>
		public DataSet WebSitesPopulate()
		{
			try
			{
				return this._webService.WebSitesPopulate(GetNewAccessToken());
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public int WebSiteAdd(DataSet dataSet)
		{
			try
			{
				return this._webService.WebSiteAdd(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		public void WebSiteUpdate(DataSet dataSet)
		{
			try
			{
				this._webService.WebSiteUpdate(GetNewAccessToken(), dataSet);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}

		/// <summary>
		/// Sends only the website id with the token. As in every wrapper, a fault goes through
		/// UnwrappedFaultException.
		/// </summary>
		public void WebSiteDelete(int webSiteId)
		{
			try
			{
				this._webService.WebSiteDelete(GetNewAccessToken(), webSiteId);
			}
			catch (FaultException fe)
			{
				throw UnwrappedFaultException(fe);
			}
		}
		#endregion WebSite
	}
}
