using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.WcfServer
{
    [ServiceBehavior(
        ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple,
        InstanceContextMode = System.ServiceModel.InstanceContextMode.Single)
    ]
    public partial class TruNavWebService : ITruNavWebService, IErrorHandler
    {
        private static CoordinatorSettings _coordinatorSettings;
        private static CoordinatorLicensing _coordinatorLicensing;
        private static WindowsService _windowsService;
        private static CoordinatorDataStore _coordinatorDataStore;

        /// <summary>
        /// This static gets set once from CoordinatorThread that hosts this service instance.
        /// It gets set only once, and only once all the Coordinator's Datastores are fully loaded.
        /// This ensures coordinator is fully initialized and ready to start processing requests.
        /// </summary>
        public static CoordinatorDataStore CoordinatorDataStore
        {
            set
            {
                _coordinatorDataStore = value;
                _coordinatorSettings = _coordinatorDataStore.Settings;
                _coordinatorDataStore.DataAdapter.ConnectionString = _coordinatorSettings.Machine.DatabaseConnectionString;
                _coordinatorDataStore.DataAdapter.DatabaseType = _coordinatorSettings.Machine.DatabaseTypeServer;
                _coordinatorLicensing = _coordinatorDataStore.CoordinatorLicensing;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// Creates the shared windows service helper the first time it is needed.
        /// </remarks>
        public TruNavWebService()
        {
            if (_windowsService == null)
            {
                _windowsService = new WindowsService();
            }
        }

        public bool HandleError(Exception error)
        {
            try
            {
                string sessionIdString = WebOperationContext.Current.IncomingRequest.Headers["SessionId"];
                if (sessionIdString == null)
                {
                    return false;
                }

                Guid sessionId = Guid.Parse(sessionIdString);
                _coordinatorDataStore.DataAdapter.ClientDied(sessionId);

                Console.WriteLine("Client died. SessionId: " + sessionId);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ProvideFault(Exception error, MessageVersion ver, ref Message msg)
        {
            // Mono hands the operation's FaultException over wrapped in a
            // TargetInvocationException; the fault is sent with its own code.
            var fault = (error is TargetInvocationException ? error.InnerException : error) as FaultException;
            if (fault != null)
            {
                msg = Message.CreateMessage(ver, fault.CreateMessageFault(), fault.Action);
            }
        }

        /// <summary>
        /// This function returns true if the client version
        /// being used to access the service is supported.
        /// </summary>
        /// <param name="clientVersion">TruNav client version
        /// being used for accessing the service</param>
        /// <returns>true if client authenticated</returns>
        public bool AuthenticateClientVersion(string clientVersion)
        {
            try
            {
                Assembly thisExe = Assembly.GetAssembly(typeof(DataAdapter));
                if (thisExe != null)
                {
                    // For a client to be authenticated its version must exactly 
                    // match the version of the service.
                    return clientVersion.CompareTo(thisExe.GetName().Version.ToString()) == 0;
                }

                // If we are here then we did not authenticate
                // because the server running the service did not match
                // the client.
                return false;
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function is used for testing connection to the service. 
        /// It does not do anything.
        /// </summary>
        public void TestConnection()
        {
            try
            {
                // Do nothing.
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Determine if TruNav Background Tasks or IPCam Relay is running/installed.
        /// </summary>
        /// <returns>True if running, false if not.</returns>
        public bool IsServiceRunning(WebServiceToken token, string serviceType)
        {
            ValidateAccessToken(token);

            try
            {
                ServiceType eType = (ServiceType)Enum.Parse(typeof(ServiceType), serviceType);

                if (!_windowsService.IsInstalled(eType))
                {
                    return false;
                }

                return _windowsService.IsRunning(eType);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function verifies that the access token is present.
        /// </summary>
        /// <remarks>
        /// The function throws an exception if the token
        /// is missing. The exception travels across the network
        /// to the client where it re-throws on the client.
        /// </remarks>
        /// <param name="token">AccessToken that allows communication with the service</param>
        private void ValidateAccessToken(WebServiceToken token)
        {
            // Check to make sure token is not null.

            if (token == null)
            {
                throw WrapIntoFaultException(new Exception("Invalid access token"));
            }

            // If we are here then the token is valid.
        }

        /// <summary>
        /// This function returns today's access token seed.
        /// </summary>
        /// <returns>A string somewhat unique and special per day</returns>
        public string GetAccessTokenSeed()
        {
            return GetAccessTokenSeeds()[0];
        }

        /// <summary>
        /// Returns both today's seed and yesterday's seed to account for the case
        /// a TruNav client or scheduler/playback app is still running/open past midnight
        /// and tries to communicate with a server.
        /// </summary>
        private string[] GetAccessTokenSeeds()
        {
            DateTime now = DateTime.Today;
            DateTime yesterday = DateTime.Today.AddDays(-1.0);
            return new[] { WebServiceToken.CalculateAccessTokenSeed(now), WebServiceToken.CalculateAccessTokenSeed(yesterday) };
        }

        /// <summary>
        /// Do a stored procedure query for the AccessControlPanelFolder table and return
        /// and ADO.NET DataSet filled with AccessControlPanelFolder rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the AccessControlPanelFolder table. The table name in the DataSet is 
        /// called "AccessControlPanelFolder"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet AccessControlPanelFoldersPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.AccessControlPanelFoldersPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for AccessControlPanelFolder table. The 
        /// data is then saved into the database and the folder id is returned.
        /// Fields in AccessControlPanelFolder must exactly
        /// match the fields in the DataSet's table called AccessControlPanelFolder.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new AccessControlPanelFolder row to be saved into the database</param>
        /// <returns>AccessControlPanelFolder id that was added</returns>
        public int AccessControlPanelFolderAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.AccessControlPanelFolderDataTable dt = _coordinatorDataStore.DataStore.AccessControlPanelFolder.Clone() as DataStore.AccessControlPanelFolderDataTable;
                dt.Merge(dataSet.Tables["AccessControlPanelFolder"]);
                DataStore.AccessControlPanelFolderRow newRow = dt.NewAccessControlPanelFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.AccessControlPanelFolderAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for AccessControlPanelFolder table. The 
        /// data is then updated into the database.
        /// Fields in AccessControlPanelFolder must exactly
        /// match the fields in the DataSet's table called AccessControlPanelFolder.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated AccessControlPanelFolder row to be updated on the database</param>
        public void AccessControlPanelFolderUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.AccessControlPanelFolderDataTable dt = _coordinatorDataStore.DataStore.AccessControlPanelFolder.Clone() as DataStore.AccessControlPanelFolderDataTable;
                dt.Merge(dataSet.Tables["AccessControlPanelFolder"]);
                DataStore.AccessControlPanelFolderRow newRow = dt.NewAccessControlPanelFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.AccessControlPanelFolderUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a folderId id and deletes that row
        /// from the AccessControlPanelFolder table.
        /// </summary>
        /// <param name="folderId">anaFolderId for AccessControlPanelFolder row that needs to be deleted from the database</param>
        public void AccessControlPanelFolderDelete(WebServiceToken token, int folderId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.AccessControlPanelFolderDelete(folderId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the AccessControlPanel table and return
        /// the AccessControlPanel rows in serialized form.
        /// </summary>
        /// <returns>Serialized data</returns>
        public byte[] AccessControlPanelsPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);
            
            try
            {
                return _coordinatorDataStore.DataAdapter.AccessControlPanelsPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for AccessControlPanel table. The 
        /// data is then saved into the database and the panel id is returned.
        /// Fields in AccessControlPanel must exactly
        /// match the fields in the DataSet's table called AccessControlPanel.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new AccessControlPanel row to be saved into the database</param>
        /// <returns>AccessControlPanel id that was added</returns>
        public int AccessControlPanelAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.AccessControlPanelDataTable dt = _coordinatorDataStore.DataStore.AccessControlPanel.Clone() as DataStore.AccessControlPanelDataTable;
                dt.Merge(dataSet.Tables["AccessControlPanel"]);
                DataStore.AccessControlPanelRow newRow = dt.NewAccessControlPanelRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.AccessControlPanelAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for AccessControlPanel table. The 
        /// data is then updated into the database.
        /// Fields in AccessControlPanel must exactly
        /// match the fields in the DataSet's table called AccessControlPanel.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated AccessControlPanel row to be updated on the database</param>
        public void AccessControlPanelUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.AccessControlPanelDataTable dt = _coordinatorDataStore.DataStore.AccessControlPanel.Clone() as DataStore.AccessControlPanelDataTable;
                dt.Merge(dataSet.Tables["AccessControlPanel"]);
                DataStore.AccessControlPanelRow newRow = dt.NewAccessControlPanelRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.AccessControlPanelUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaPanelId and deletes that row
        /// from the AccessControlPanel table.
        /// </summary>
        /// <param name="panelId">anaPanelId for AccessControlPanel row that needs to be deleted from the database</param>
        public void AccessControlPanelDelete(WebServiceToken token, int panelId)
        {
            ValidateAccessToken(token);
            
            try
            {
                _coordinatorDataStore.DataAdapter.AccessControlPanelDelete(panelId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for AuditHistory table. The 
        /// data is then saved into the database and the aui id is returned.
        /// Fields in AuditHistory must exactly
        /// match the fields in the DataSet's table called AuditHistory.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new AuditHistory row to be saved into the database</param>
        /// <returns>AuditHistory id that was added</returns>
        public int AuditHistoryAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.AuditHistoryDataTable dt = _coordinatorDataStore.DataStore.AuditHistory.Clone() as DataStore.AuditHistoryDataTable;
                dt.Merge(dataSet.Tables["AuditHistory"]);
                DataStore.AuditHistoryRow newRow = dt.NewAuditHistoryRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.AuditHistoryAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }


        /// <summary>
        /// This function populates an ADO.NET DataSet
        /// with data from the AuditHistory table. The returned
        /// DataSet has a table called AuditHistory which
        /// has fields that exactly match the column
        /// names from the AuditHistory table in the database.
        /// Data from AuditHistory is filtered by usage, 
        /// startDateTime, and endDateTime.
        /// </summary>
        /// <param name="filter">filter to filter by</param>
        /// <param name="startDateTime">startDateTime to start from</param>
        /// <param name="endDateTime">endDateTime to end at</param>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet GetAuditHistoryResults(WebServiceToken token, bool[] filter, DateTime startDateTime, DateTime endDateTime)
        {
            ValidateAccessToken(token);
            
            try
            {
                lock (_coordinatorDataStore.DataStore)
                {
                    // The server's own table is emptied before the adapter merges the results into
                    // it, as the client's GetAuditHistoryList does.
                    _coordinatorDataStore.DataStore.AuditHistory.Rows.Clear();
                    _coordinatorDataStore.DataStore.AuditHistory.AcceptChanges();
                    return _coordinatorDataStore.DataAdapter.GetAuditHistoryResults(filter, startDateTime, endDateTime);
                }
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a DataSet of audit history
        /// entries recorded while offline and saves them.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing multiple commands</param>
        /// <returns>Result reported by the data adapter</returns>
        public bool AuditHistoryAddOffline(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.AuditHistoryAddOffline(dataSet);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function populates an ADO.NET DataSet
        /// with data from the CameraCheck table. The returned
        /// DataSet has a table called CameraCheck which
        /// has fields that exactly match the column
        /// names from the CameraCheck table in the database for the
        /// specified device id.
        /// </summary>
        /// <param name="deviceId">Device Id whom to retrieve CameraCheck rows for</param>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet CameraCheckGetList(WebServiceToken token, int deviceId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.CameraCheckPopluateList(deviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for CameraCheck table. The 
        /// data is then saved into the database and the new id is
        /// returned.
        /// Fields in CameraCheck must exactly
        /// match the fields in the DataSet's table called CameraCheck.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new CameraCheck row to be saved into the database</param>
        /// <returns>CameraCheck id that was added</returns>
        public int CameraCheckAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            int id = -1;

            try
            {
                DataStore.CameraCheckDataTable dt = _coordinatorDataStore.DataStore.CameraCheck.Clone() as DataStore.CameraCheckDataTable;
                dt.Merge(dataSet.Tables["CameraCheck"]);
                DataStore.CameraCheckRow newRow = dt.NewCameraCheckRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                id = _coordinatorDataStore.DataAdapter.CameraCheckAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
            return id;
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for CameraCheck table. The 
        /// data is then updated into the database.
        /// Fields in CameraCheck must exactly
        /// match the fields in the DataSet's table called CameraCheck.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated CameraCheck row to be updated on the database</param>
        public void CameraCheckUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.CameraCheckDataTable dt = _coordinatorDataStore.DataStore.CameraCheck.Clone() as DataStore.CameraCheckDataTable;
                dt.Merge(dataSet.Tables["CameraCheck"]);
                DataStore.CameraCheckRow newRow = dt.NewCameraCheckRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.CameraCheckUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a device id and deletes all CameraChecks
        /// assoicated with the device id.
        /// </summary>
        /// <param name="deviceId">deviceId whose CameraCheck rows need to be deleted from the database</param>
        public void CameraCheckDelete(WebServiceToken token, int deviceId)
        {
            ValidateAccessToken(token);
            
            try
            {
                _coordinatorDataStore.DataAdapter.CameraCheckDelete(deviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for Camera table. The 
        /// data is then saved into the database.
        /// Fields in Camera must exactly
        /// match the fields in the DataSet's table called Camera.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new Camera row to be saved into the database</param>
        /// <returns>Camera id that was added</returns>
        public int CameraAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.CameraDataTable dt = _coordinatorDataStore.DataStore.Camera.Clone() as DataStore.CameraDataTable;
                dt.Merge(dataSet.Tables["Camera"]);
                DataStore.CameraRow newRow = dt.NewCameraRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.CameraAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for Camera table. The 
        /// data is then updated into the database.
        /// Fields in Camera must exactly
        /// match the fields in the DataSet's table called Camera.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated Camera row to be updated on the database</param>
        public void CameraUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.CameraDataTable dt = _coordinatorDataStore.DataStore.Camera.Clone() as DataStore.CameraDataTable;
                dt.Merge(dataSet.Tables["Camera"]);
                DataStore.CameraRow newRow = dt.NewCameraRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.CameraUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaCameraId and deletes that row
        /// from the Camera table.
        /// </summary>
        /// <param name="cameraId">anaCameraId for Camera row that needs to be deleted from the database</param>
        public void CameraDelete(WebServiceToken token, int cameraId)
        {
            ValidateAccessToken(token);
            
            try
            {
                _coordinatorDataStore.DataAdapter.CameraDelete(cameraId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the CustomView table and return
        /// and ADO.NET DataSet filled with CustomView rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the CustomView table. The table name in the DataSet is 
        /// called "CustomView"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet CustomViewsPopulate(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.CustomViewsPopulate(userId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for CustomView table. The 
        /// data is then saved into the database and the custom view id is returned.
        /// Fields in CustomView must exactly
        /// match the fields in the DataSet's table called CustomView.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new CustomView row to be saved into the database</param>
        /// <returns>CustomView id that was added</returns>
        public int CustomViewAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.CustomViewDataTable dt = _coordinatorDataStore.DataStore.CustomView.Clone() as DataStore.CustomViewDataTable;
                dt.Merge(dataSet.Tables["CustomView"]);
                DataStore.CustomViewRow newRow = dt.NewCustomViewRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.CustomViewAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for CustomView table. The 
        /// data is then updated into the database.
        /// Fields in CustomView must exactly
        /// match the fields in the DataSet's table called CustomView.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated CustomView row to be updated on the database</param>
        public void CustomViewUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.CustomViewDataTable dt = _coordinatorDataStore.DataStore.CustomView.Clone() as DataStore.CustomViewDataTable;
                dt.Merge(dataSet.Tables["CustomView"]);
                DataStore.CustomViewRow newRow = dt.NewCustomViewRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.CustomViewUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaCustomViewId and deletes that row
        /// from the CustomView table.
        /// </summary>
        /// <param name="customViewId">anaCustomViewId for CustomView row that needs to be deleted from the database</param>
        public void CustomViewDelete(WebServiceToken token, int customViewId)
        {
            ValidateAccessToken(token);
            
            try
            {
                _coordinatorDataStore.DataAdapter.CustomViewDelete(customViewId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Get a formatted string containing sqlserver version and edition.
        /// </summary>
        public string DatabaseGetSqlServerInformation(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.DatabaseGetSqlServerInformation();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input name of the databse file to backup.
        /// </summary>
        public void DatabaseBackup(WebServiceToken token, string databaseFile)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.DatabaseBackup(databaseFile);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input name of the database file to restore, plus Sql Server username and password.
        /// </summary>
        public void DatabaseRestore(WebServiceToken token, string databaseFile, string username, string password)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.DatabaseRestore(databaseFile, username, password);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an array of integers
        /// representing device ids. The function takes out from the
        /// Device table all the devices whose ids are in the
        /// inputting data and then processes the devices and returns
        /// an ADO.NET DataSet as the output.
        /// </summary>
        /// <param name="deviceIds_a">Incoming array of device ids</param>
        /// <returns>ADO.NET DataSet with filtered data</returns>
        public DataSet DeviceExtendedPropertiesPopulate(WebServiceToken token, int[] deviceIds_a, DateTime day)
        {
            ValidateAccessToken(token);

            try
            {
                List<int> deviceIds = new List<int>();
                deviceIds.AddRange(deviceIds_a);
                return _coordinatorDataStore.DataAdapter.DeviceExtendedPropertiesPopulate(deviceIds, day);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for Diagnostic table. The 
        /// data is then saved into the database and the new id is returned.
        /// Fields in Diagnostic must exactly
        /// match the fields in the DataSet's table called Diagnostic.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new Diagnostic row to be saved into the database</param>
        /// <returns>Diagnostic id that was added</returns>
        public int DiagnosticsAdd(DataSet dataSet)
        {
            try
            {
                DataStore.DiagnosticDataTable dt = _coordinatorDataStore.DataStore.Diagnostic.Clone() as DataStore.DiagnosticDataTable;
                dt.Merge(dataSet.Tables["Diagnostic"]);
                DataStore.DiagnosticRow newRow = dt.NewDiagnosticRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.DiagnosticsAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the Device and Camera tables and return
        /// the Device and Camera rows in serialized form.
        /// </summary>
        /// <returns>Serialized data</returns>
        public byte[] DevicesAndCamerasPopulate(WebServiceToken token, int userId) {
            ValidateAccessToken(token);

            try {

              lock (_coordinatorDataStore) {
                return _coordinatorDataStore.DataAdapter.DevicesAndCamerasPopulate(userId);
              }

            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for Device table. The 
        /// data is then saved into the database and the device id is returned.
        /// Fields in Device must exactly
        /// match the fields in the DataSet's table called Device.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new Device row to be saved into the database</param>
        /// <returns>Device id that was added</returns>
        public int DeviceAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.DeviceDataTable dt = _coordinatorDataStore.DataStore.Device.Clone() as DataStore.DeviceDataTable;
                dt.Merge(dataSet.Tables["Device"]);
                DataStore.DeviceRow newRow = dt.NewDeviceRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.DeviceAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for Device table. The 
        /// data is then updated into the database.
        /// Fields in Device must exactly
        /// match the fields in the DataSet's table called Device.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated Device row to be updated on the database</param>
        public void DeviceUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.DeviceDataTable dt = _coordinatorDataStore.DataStore.Device.Clone() as DataStore.DeviceDataTable;
                dt.Merge(dataSet.Tables["Device"]);
                DataStore.DeviceRow newRow = dt.NewDeviceRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.DeviceUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaDeviceId and deletes that row
        /// from the Device table.
        /// </summary>
        /// <param name="deviceId">anaDeviceId for Device row that needs to be deleted from the database</param>
        public void DeviceDelete(WebServiceToken token, int deviceId)
        {
            ValidateAccessToken(token);
            
            try
            {
                _coordinatorDataStore.DataAdapter.DeviceDelete(deviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for DeviceFolder table. The 
        /// data is then saved into the database and the item id is returned.
        /// Fields in DeviceFolder must exactly
        /// match the fields in the DataSet's table called DeviceFolder.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new DeviceFolder row to be saved into the database</param>
        /// <returns>DeviceFolder id that was added</returns>
        public int DeviceFolderAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.DeviceFolderDataTable dt = _coordinatorDataStore.DataStore.DeviceFolder.Clone() as DataStore.DeviceFolderDataTable;
                dt.Merge(dataSet.Tables["DeviceFolder"]);
                DataStore.DeviceFolderRow newRow = dt.NewDeviceFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.DeviceFolderAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for DeviceFolder table. The 
        /// data is then updated into the database.
        /// Fields in DeviceFolder must exactly
        /// match the fields in the DataSet's table called DeviceFolder.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated DeviceFolder row to be updated on the database</param>
        public void DeviceFolderUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            
            try
            {
                DataStore.DeviceFolderDataTable dt = _coordinatorDataStore.DataStore.DeviceFolder.Clone() as DataStore.DeviceFolderDataTable;
                dt.Merge(dataSet.Tables["DeviceFolder"]);
                DataStore.DeviceFolderRow newRow = dt.NewDeviceFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.DeviceFolderUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaDeviceFolderId and deletes that row
        /// from the DeviceFolder table.
        /// </summary>
        /// <param name="deviceFolderId">anaDeviceFolderId for DeviceFolder row that needs to be deleted from the database</param>
        public void DeviceFolderDelete(WebServiceToken token, int deviceFolderId)
        {
            ValidateAccessToken(token);
            
            try
            {
                _coordinatorDataStore.DataAdapter.DeviceFolderDelete(deviceFolderId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the UserGroup and Users table and
        /// return the users and groups in serialized form.
        /// </summary>
        /// <returns>Serialized data</returns>
        public byte[] GroupsAndUsersPopulate(WebServiceToken token)
        {
          ValidateAccessToken(token);
          try
          {
            return _coordinatorDataStore.DataAdapter.GroupsAndUsersPopulate();
          }
          catch (Exception e)
          {
            throw WrapIntoFaultException(e);
          }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that have data inside for UserGroup table. The 
        /// data is then saved into the database.
        /// Fields in UserGroup must exactly
        /// match the fields in the DataSet's table called UserGroup.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new UserGroup row to be saved into the database</param>
        /// <returns>GroupId</returns>
        public int GroupAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            try
            {
                DataStore.UserGroupDataTable dt = _coordinatorDataStore.DataStore.UserGroup.Clone() as DataStore.UserGroupDataTable;
                dt.Merge(dataSet.Tables["UserGroup"]);
                DataStore.UserGroupRow newRow = dt.NewUserGroupRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;
                return _coordinatorDataStore.DataAdapter.GroupAdd(newRow);

            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }
        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that have data inside for UserGroup table. The 
        /// data is then updated into the database.
        /// Fields in UserGroup must exactly
        /// match the fields in the DataSet's table called UserGroup.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated UserGroup rows to be updated on the database</param>
        public void GroupUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            try
            {
                _coordinatorDataStore.DataAdapter.GroupUpdate(dataSet);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet with a UserGroup row
        /// and deletes that row from the UserGroup table.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing the UserGroup row that needs to be deleted from the database</param>
        public void GroupDelete(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);
            try
            {
                DataStore.UserGroupDataTable dt = _coordinatorDataStore.DataStore.UserGroup.Clone() as DataStore.UserGroupDataTable;
                dt.Merge(dataSet.Tables["UserGroup"]);
                DataStore.UserGroupRow newRow = dt.NewUserGroupRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;
                _coordinatorDataStore.DataAdapter.GroupDelete(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Returns the current LastActivity state as the XML of a DataSet.
        /// Marks the user as logged in as a side effect.
        /// </summary>
        /// <param name="userId">User that is heart-beating.</param>
        /// <returns>XML of the entire current state, or null.</returns>
        public string LastActivityGetInitialState(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                MarkUserPresent(userId);

                DataSet set = _coordinatorDataStore.DataAdapter.LastActivityAsDataSet();
                return set == null ? null : set.GetXml();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        public string LastActivityGetChanges(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                WebHeaderCollection headers = WebOperationContext.Current.IncomingRequest.Headers;

                string sessionIdString = headers.Get("SessionId");
                Guid sessionId = sessionIdString == null ? Guid.Empty : Guid.Parse(sessionIdString);

                string process = headers.Get("Process");
                if (String.IsNullOrEmpty(process)) { process = "<unknown>"; }

                MarkUserPresent(userId);

                DataSet set = _coordinatorDataStore.DataAdapter.LastActivityGetChanges(userId, sessionId, process);
                return set == null ? null : set.GetXml();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        public void LastActivityClientLogout(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                WebHeaderCollection headers = WebOperationContext.Current.IncomingRequest.Headers;

                string sessionIdString = headers.Get("SessionId");
                Guid sessionId = sessionIdString == null ? Guid.Empty : Guid.Parse(sessionIdString);

                string process = headers.Get("Process");
                if (String.IsNullOrEmpty(process)) { process = "<unknown>"; }

                _coordinatorDataStore.DataAdapter.LastActivityClientLogout(userId, sessionId, process);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Marks the given user as logged in.
        /// </summary>
        private void MarkUserPresent(int userId)
        {
            _coordinatorDataStore.UserLoggedIn(userId, true);
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for LeaseCamera table. The 
        /// data is then saved into the database.
        /// Fields in LeaseCamera must exactly
        /// match the fields in the DataSet's table called LeaseCamera.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new LeaseCamera row to be saved into the database</param>
        /// <returns>Result of the database operation</returns>
        public DatabaseConnectionResponseEnum LeaseCameraAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LeaseCameraDataTable dt = _coordinatorDataStore.DataStore.LeaseCamera.Clone() as DataStore.LeaseCameraDataTable;
                dt.Merge(dataSet.Tables["LeaseCamera"]);
                DataStore.LeaseCameraRow newRow = dt.NewLeaseCameraRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.LeaseCameraAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseCamera table by cameraId and return
        /// and ADO.NET DataSet filled with LeaseCamera rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseCamera table. The table name in the DataSet is 
        /// called "LeaseCamera"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseCameraGetByCameraId(WebServiceToken token, int cameraId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseCameraGetByCameraId(cameraId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseCamera table by leaseCameraId and return
        /// and ADO.NET DataSet filled with LeaseCamera rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseCamera table. The table name in the DataSet is 
        /// called "LeaseCamera"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseCameraGetByLeaseCameraId(WebServiceToken token, int leaseCameraId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseCameraGetByLeaseCameraId(leaseCameraId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseCamera table by leaseDeviceId and
        /// cameraId and return and ADO.NET DataSet filled with LeaseCamera rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseCamera table. The table name in the DataSet is 
        /// called "LeaseCamera"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseCameraGetByLeaseDeviceIdAndCameraId(WebServiceToken token, int leaseDeviceId, int cameraId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseCameraGetByLeaseDeviceIdAndCameraId(leaseDeviceId, cameraId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseCamera table by leaseDeviceId and return
        /// and ADO.NET DataSet filled with LeaseCamera rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseCamera table. The table name in the DataSet is 
        /// called "LeaseCamera"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseCameraGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseCameraGetByLeaseDeviceId(leaseDeviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaLeaseCameraId and deletes that row
        /// from the LeaseCamera table.
        /// </summary>
        /// <param name="leaseCameraId">anaLeaseCameraId for LeaseCamera row that needs to be deleted from the database</param>
        public void LeaseCameraDeleteByLeaseCameraId(WebServiceToken token, int leaseCameraId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseCameraDeleteByLeaseCameraId(leaseCameraId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an anaLeaseDeviceId and deletes all LeaseCamera
        /// rows from the LeaseCamera table that match anaLeaseDeviceId.
        /// </summary>
        public void LeaseCameraDeleteByLeaseDeviceId(WebServiceToken token, int leaseDeviceId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseCameraDeleteByLeaseDeviceId(leaseDeviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for LeaseCamera table. The 
        /// data is then updated into the database.
        /// Fields in LeaseCamera must exactly
        /// match the fields in the DataSet's table called LeaseCamera.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated LeaseCamera row to be updated on the database</param>
        public void LeaseCameraUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LeaseCameraDataTable dt = _coordinatorDataStore.DataStore.LeaseCamera.Clone() as DataStore.LeaseCameraDataTable;
                dt.Merge(dataSet.Tables["LeaseCamera"]);
                DataStore.LeaseCameraRow newRow = dt.NewLeaseCameraRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.LeaseCameraUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseDevice table by leaseDeviceId and return
        /// and ADO.NET DataSet filled with LeaseDevice rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseDevice table. The table name in the DataSet is 
        /// called "LeaseDevice"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseDeviceGetByLeaseDeviceId(WebServiceToken token, int leaseDeviceId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseDeviceGetByLeaseDeviceId(leaseDeviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseDevice table by userId or clientId and return
        /// and ADO.NET DataSet filled with LeaseDevice rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseDevice table. The table name in the DataSet is 
        /// called "LeaseDevice"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseDeviceGetByUserIdAndClientId(WebServiceToken token, int userId, Guid clientId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseDeviceGetByUserIdAndClientId(userId, clientId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the LeaseDevice table by deviceId and return
        /// and ADO.NET DataSet filled with LeaseDevice rows. Fields
        /// in the DateSet correspond exactly to the fields
        /// in the LeaseDevice table. The table name in the DataSet is 
        /// called "LeaseDevice"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet LeaseDeviceGetByDeviceId(WebServiceToken token, int deviceId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseDeviceGetByDeviceId(deviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This removes all expired LeaseDevice instances from the database.
        /// </summary>
        public void LeaseDeviceDeleteExpired(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseDeviceDeleteExpired();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for LeaseDevice table. The 
        /// data is then saved into the database.
        /// Fields in LeaseDevice must exactly
        /// match the fields in the DataSet's table called LeaseDevice.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new LeaseDevice row to be saved into the database</param>
        /// <returns>Result of the database operation</returns>
        public DatabaseConnectionResponseEnum LeaseDeviceAdd(WebServiceToken token, DataSet dataSet, int allowedInactiveMinutes)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LeaseDeviceDataTable dt = _coordinatorDataStore.DataStore.LeaseDevice.Clone() as DataStore.LeaseDeviceDataTable;
                dt.Merge(dataSet.Tables["LeaseDevice"]);
                DataStore.LeaseDeviceRow newRow = dt.NewLeaseDeviceRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.LeaseDeviceAdd(newRow, allowedInactiveMinutes);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaLeaseDeviceId and deletes that row
        /// from the LeaseDevice table.
        /// </summary>
        /// <param name="leaseDeviceId">anaLeaseDeviceId for LeaseDevice row that needs to be deleted from the database</param>
        public void LeaseDeviceDeleteByLeaseDeviceId(WebServiceToken token, int leaseDeviceId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseDeviceDeleteByLeaseDeviceId(leaseDeviceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaDeviceId, clientId, and connection type and deletes that row
        /// from the LeaseDevice table.
        /// </summary>
        /// <param name="deviceId">anaDeviceId for LeaseDevice row that needs to be deleted from the database</param>
        /// <param name="clientId">anaClientId for LeaseDevice row that needs to be deleted from the database</param>
        /// <param name="connectionType">anaConnectionType for LeaseDevice row that needs to be deleted from the database</param>
        public void LeaseDeviceDelete(WebServiceToken token, int deviceId, Guid clientId, int connectionType)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseDeviceDelete(deviceId, clientId, connectionType);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaClientId and deletes ALL rows
        /// from the LeaseDevice table that match the anaClientId.
        /// </summary>
        /// <param name="clientId">anaClientId for LeaseDevice row that needs to be deleted from the database</param>
        public void LeaseDeviceDeleteAllByClientId(WebServiceToken token, Guid clientId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseDeviceDeleteAllByClientId(clientId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for LeaseDevice table. The 
        /// data is then updated into the database.
        /// Fields in LeaseDevice must exactly
        /// match the fields in the DataSet's table called LeaseDevice.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated LeaseDevice row to be updated on the database</param>
        public void LeaseDeviceUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LeaseDeviceDataTable dt = _coordinatorDataStore.DataStore.LeaseDevice.Clone() as DataStore.LeaseDeviceDataTable;
                dt.Merge(dataSet.Tables["LeaseDevice"]);
                DataStore.LeaseDeviceRow newRow = dt.NewLeaseDeviceRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.LeaseDeviceUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a clientId and updates the Last Heart Beat Time column
        /// in LeaseDevice table.
        /// </summary>
        /// <param name="clientId">clientId for LeaseDevice rows that need to be updated</param>
        public void LeaseDeviceUpdateHeartBeat(WebServiceToken token, Guid clientId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseDeviceUpdateHeartBeat(clientId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function returns rows from the LeaseTransferRequest table, based on the given useId and anaClientId
        /// </summary>
        /// <param name="clientId">clientId for LeaseDevice row that needs to be retrieved from the database</param>
        /// <param name="userId">user id for LeaseDevice row that needs to be retrieved from the database</param>
        /// <returns>Returns ADO DataSet</returns>
        public DataSet LeaseTransferRequestGet(WebServiceToken token, int userId, Guid clientId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.LeaseTransferRequestGet(userId, clientId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for LeaseTransferRequest table. The 
        /// data is then saved into the database and the primary key is returned.
        /// Fields in LeaseTransferRequest must exactly
        /// match the fields in the DataSet's table called LeaseTransferRequest.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new LeaseTransferRequest row to be saved into the database</param>
        /// <returns>LeaseTransferRequest id that was added</returns>
        public int LeaseTransferRequestAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LeaseTransferRequestDataTable dt = _coordinatorDataStore.DataStore.LeaseTransferRequest.Clone() as DataStore.LeaseTransferRequestDataTable;
                dt.Merge(dataSet.Tables["LeaseTransferRequest"]);
                DataStore.LeaseTransferRequestRow newRow = dt.NewLeaseTransferRequestRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.LeaseTransferRequestAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an anaLeaseTransferRequestId and deletes that row
        /// from the LeaseTransferRequest table.
        /// </summary>
        /// <param name="leaseTransferRequestId">anaLeaseTransferRequestId for LeaseTransferRequest row that needs to be deleted from the database</param>
        public void LeaseTransferRequestDelete(WebServiceToken token, int leaseTransferRequestId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LeaseTransferRequestDelete(leaseTransferRequestId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for LeaseTransferRequest table. The 
        /// data is then updated into the database.
        /// Fields in LeaseTransferRequest must exactly
        /// match the fields in the DataSet's table called LeaseTransferRequest.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated LeaseTransferRequest row to be updated on the database</param>
        public void LeaseTransferRequestUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LeaseTransferRequestDataTable dt = _coordinatorDataStore.DataStore.LeaseTransferRequest.Clone() as DataStore.LeaseTransferRequestDataTable;
                dt.Merge(dataSet.Tables["LeaseTransferRequest"]);
                DataStore.LeaseTransferRequestRow newRow = dt.NewLeaseTransferRequestRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.LeaseTransferRequestUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Starts evaluation mode, if possible.
        /// </summary>
        public void LicenseStartEvaluation(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorLicensing.LicenseStartEvaluation();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Gets the license via serialization to XML, and encrypts it.
        /// DataContract serializer needs to serialize a DataSet instead of object
        /// due to the size restrictions of deserializing large objects from an open tag in XML.
        /// </summary>
        /// <returns>Encrypted serialized version of License</returns>
        public byte[] LicenseGet(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorLicensing.License == null ? null :
                  Encrypter.Encrypt(DataAdapter.GetDataContractXml(LicenseGetDataSet(_coordinatorLicensing.License)));
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Validates the license.
        /// DataContract serializer needs to serialize a DataSet instead of object
        /// due to the size restrictions of deserializing large objects from an open tag in XML.
        /// </summary>
        /// <returns>
        /// Serialized version of License, sometimes with updated information,
        /// which is then encrypted with the Encrypter.
        /// </returns>
        public byte[] LicenseValidate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                License license = _coordinatorLicensing.LicenseValidate();
                return license == null ? null :
                  Encrypter.Encrypt(DataAdapter.GetDataContractXml(LicenseGetDataSet(license)));
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Copies the license into a DataSet with a single License row.
        /// DataContract serializer needs to serialize a DataSet instead of object
        /// due to the size restrictions of deserializing large objects from an open tag in XML.
        /// </summary>
        private DataSet LicenseGetDataSet(License license)
        {
            DataStore.LicenseDataTable dt = new DataStore.LicenseDataTable();
            DataStore.LicenseRow newRow = dt.NewLicenseRow();
            newRow.ComputerName = license.ComputerName;
            newRow.ComputerId = license.ComputerId;
            newRow.CustomerKey = license.CustomerKey;
            newRow.LicenseKey = license.LicenseKey;
            newRow.Status = (int)license.Status;
            newRow.DaysRemainingInEvaluationPeriod = license.DaysRemainingInEvaluationPeriod;
            newRow.DaysTotalInEvaluationPeriod = license.DaysTotalInEvaluationPeriod;
            newRow.IsLicenseRegion = license.IsLicenseRegion;
            newRow.IsFeatureProEnabled = license.IsFeatureProEnabled;
            dt.AddLicenseRow(newRow);
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// Populate LogicalView table.
        /// </summary>
        public DataSet LogicalViewPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
              return _coordinatorDataStore.DataAdapter.LogicalViewPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add to LogicalView table.
        /// </summary>
        public int LogicalViewAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LogicalViewDataTable dt = _coordinatorDataStore.DataStore.LogicalView.Clone() as DataStore.LogicalViewDataTable;
                dt.Merge(dataSet.Tables["LogicalView"]);
                DataStore.LogicalViewRow newRow = dt.NewLogicalViewRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.LogicalViewAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update LogicalView table.
        /// </summary>
        public void LogicalViewUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LogicalViewDataTable dt = _coordinatorDataStore.DataStore.LogicalView.Clone() as DataStore.LogicalViewDataTable;
                dt.Merge(dataSet.Tables["LogicalView"]);
                DataStore.LogicalViewRow newRow = dt.NewLogicalViewRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.LogicalViewUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete from LogicalView table.
        /// </summary>
        public void LogicalViewDelete(WebServiceToken token, int viewId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LogicalViewDelete(viewId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Populate LogicalViewCamera table.
        /// </summary>
        public DataSet LogicalViewCameraPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
              return _coordinatorDataStore.DataAdapter.LogicalViewCameraPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add to LogicalViewCamera table.
        /// </summary>
        public int LogicalViewCameraAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LogicalViewCameraDataTable dt = _coordinatorDataStore.DataStore.LogicalViewCamera.Clone() as DataStore.LogicalViewCameraDataTable;
                dt.Merge(dataSet.Tables["LogicalViewCamera"]);
                DataStore.LogicalViewCameraRow newRow = dt.NewLogicalViewCameraRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.LogicalViewCameraAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update LogicalViewCamera table.
        /// </summary>
        public void LogicalViewCameraUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LogicalViewCameraDataTable dt = _coordinatorDataStore.DataStore.LogicalViewCamera.Clone() as DataStore.LogicalViewCameraDataTable;
                dt.Merge(dataSet.Tables["LogicalViewCamera"]);
                DataStore.LogicalViewCameraRow newRow = dt.NewLogicalViewCameraRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.LogicalViewCameraUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete from LogicalViewCamera table.
        /// </summary>
        public void LogicalViewCameraDelete(WebServiceToken token, int logicalViewId, int cameraId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LogicalViewCameraDelete(logicalViewId, cameraId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete all Cameras for a Logical View from LogicalViewCamera table.
        /// </summary>
        public void LogicalViewCameraDeleteAll(WebServiceToken token, int logicalViewId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LogicalViewCameraDeleteAll(logicalViewId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Populate LogicalViewFolder table.
        /// </summary>
        public DataSet LogicalViewFoldersPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
              return _coordinatorDataStore.DataAdapter.LogicalViewFoldersPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add to LogicalViewFolder table.
        /// </summary>
        public int LogicalViewFolderAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LogicalViewFolderDataTable dt = _coordinatorDataStore.DataStore.LogicalViewFolder.Clone() as DataStore.LogicalViewFolderDataTable;
                dt.Merge(dataSet.Tables["LogicalViewFolder"]);
                DataStore.LogicalViewFolderRow newRow = dt.NewLogicalViewFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.LogicalViewFolderAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update LogicalViewFolder table.
        /// </summary>
        public void LogicalViewFolderUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.LogicalViewFolderDataTable dt = _coordinatorDataStore.DataStore.LogicalViewFolder.Clone() as DataStore.LogicalViewFolderDataTable;
                dt.Merge(dataSet.Tables["LogicalViewFolder"]);
                DataStore.LogicalViewFolderRow newRow = dt.NewLogicalViewFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.LogicalViewFolderUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete from LogicalViewFolder table.
        /// </summary>
        public void LogicalViewFolderDelete(WebServiceToken token, int folderId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.LogicalViewFolderDelete(folderId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Authenticates with username and password hash.
        /// </summary>
        /// <remarks>
        /// It uses a password hash instead of a raw password for the connection request.
        /// </remarks>
        /// <param name="userName">username</param>
        /// <param name="passwordHash">password hash</param>
        /// <returns>A valid access token if login succeeded.</returns>
        public WebServiceToken UserAuthenticate(string userName, string passwordHash)
        {
            try
            {
                _coordinatorDataStore.UserAuthenticateHash(userName, passwordHash);
                return new WebServiceToken();   // This represents a valid access token.
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        public void UserLoggedIn(WebServiceToken token, int userId, bool isLoggedIn)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.UserLoggedIn(userId, isLoggedIn);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Populate MapFolder table.
        /// </summary>
        public DataSet MapFoldersPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
              return _coordinatorDataStore.DataAdapter.MapFoldersPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add to MapFolder table.
        /// </summary>
        public int MapFolderAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.MapFolderDataTable dt = _coordinatorDataStore.DataStore.MapFolder.Clone() as DataStore.MapFolderDataTable;
                dt.Merge(dataSet.Tables["MapFolder"]);
                DataStore.MapFolderRow newRow = dt.NewMapFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.MapFolderAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update MapFolder table.
        /// </summary>
        public void MapFolderUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.MapFolderDataTable dt = _coordinatorDataStore.DataStore.MapFolder.Clone() as DataStore.MapFolderDataTable;
                dt.Merge(dataSet.Tables["MapFolder"]);
                DataStore.MapFolderRow newRow = dt.NewMapFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.MapFolderUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete from MapFolder table.
        /// </summary>
        public void MapFolderDelete(WebServiceToken token, int deviceFolderId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.MapFolderDelete(deviceFolderId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Populate Map table.
        /// </summary>
        public DataSet MapsPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
              return _coordinatorDataStore.DataAdapter.MapsPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add to Map table.
        /// </summary>
        public int MapAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.MapDataTable dt = _coordinatorDataStore.DataStore.Map.Clone() as DataStore.MapDataTable;
                dt.Merge(dataSet.Tables["Map"]);
                DataStore.MapRow newRow = dt.NewMapRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.MapAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update Map table.
        /// </summary>
        public void MapUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.MapDataTable dt = _coordinatorDataStore.DataStore.Map.Clone() as DataStore.MapDataTable;
                dt.Merge(dataSet.Tables["Map"]);
                DataStore.MapRow newRow = dt.NewMapRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.MapUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete from Map table.
        /// </summary>
        public void MapDelete(WebServiceToken token, int mapId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.MapDelete(mapId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        public void NotificationUpdate(WebServiceToken token, int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId, string rlmUserName)
        {
          ValidateAccessToken(token);

          try
          {
            int ackUserId = acknowledgedByUserId == null ? 0 : acknowledgedByUserId.Value;
            _coordinatorDataStore.EventCenterAcknowledge(notificationHistoryId, isAcknowledged, ackUserId, rlmUserName);
          }
          catch (Exception e)
          {
            throw WrapIntoFaultException(e);
          }
        }

        public void NotificationsAcknowledgeAll(WebServiceToken token, int acknowledgedByUserId, string rlmUserName)
        {
          ValidateAccessToken(token);

          try
          {
            _coordinatorDataStore.EventCenterAcknowledgeAll(acknowledgedByUserId, rlmUserName);
          }
          catch (Exception e)
          {
            throw WrapIntoFaultException(e);
          }
        }

        public void NotificationsAcknowledgeAllForDevice(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int deviceId)
        {
          ValidateAccessToken(token);

          try
          {
            _coordinatorDataStore.DataAdapter.EventCenterAcknowledgeAllForDevice(acknowledgedByUserId, rlmUserName, deviceId);
          }
          catch (Exception e)
          {
            throw WrapIntoFaultException(e);
          }
        }

        public void NotificationsAcknowledgeAllForCamera(WebServiceToken token, int acknowledgedByUserId, string rlmUserName, int cameraId)
        {
          ValidateAccessToken(token);

          try
          {
            _coordinatorDataStore.DataAdapter.EventCenterAcknowledgeAllForCamera(acknowledgedByUserId, rlmUserName, cameraId);
          }
          catch (Exception e)
          {
            throw WrapIntoFaultException(e);
          }
        }

        /// <summary>
        /// Notifier method populate.
        /// </summary>
        public DataSet NotifierPopulate(WebServiceToken token, int userId, bool showAcknowledged, string notificationTypeFilter, DateTime startTime, DateTime endTime)
        {
          ValidateAccessToken(token);

          try
          {
            return _coordinatorDataStore.DataAdapter.EventCenterPopulate(userId, showAcknowledged, notificationTypeFilter, startTime, endTime);
          }
          catch (Exception e)
          {
            throw WrapIntoFaultException(e);
          }
        }

        /// <summary>
        /// Add to PtzSequences table.
        /// </summary>
        public int PtzSequenceAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.PtzSequencesDataTable dt = _coordinatorDataStore.DataStore.PtzSequences.Clone() as DataStore.PtzSequencesDataTable;
                dt.Merge(dataSet.Tables["PtzSequences"]);
                DataStore.PtzSequencesRow newRow = dt.NewPtzSequencesRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.PtzSequenceAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Retrieve rows from PtzSequences table.
        /// </summary>
        /// <returns>Datasset with PtzSequences table</returns>
        public DataSet PtzSequencesPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
              return _coordinatorDataStore.DataAdapter.PtzSequencesPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update PtzSequences table.
        /// </summary>
        public void PtzSequenceUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.PtzSequencesDataTable dt = _coordinatorDataStore.DataStore.PtzSequences.Clone() as DataStore.PtzSequencesDataTable;
                dt.Merge(dataSet.Tables["PtzSequences"]);
                DataStore.PtzSequencesRow newRow = dt.NewPtzSequencesRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.PtzSequenceUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add entry to PtzPresets table.
        /// </summary>
        public int PtzPresetAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.PtzPresetsDataTable dt = _coordinatorDataStore.DataStore.PtzPresets.Clone() as DataStore.PtzPresetsDataTable;
                dt.Merge(dataSet.Tables["PtzPresets"]);
                DataStore.PtzPresetsRow newRow = dt.NewPtzPresetsRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.PtzPresetAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update PtzPresets table.
        /// </summary>
        public void PtzPresetUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.PtzPresetsDataTable dt = _coordinatorDataStore.DataStore.PtzPresets.Clone() as DataStore.PtzPresetsDataTable;
                dt.Merge(dataSet.Tables["PtzPresets"]);
                DataStore.PtzPresetsRow newRow = dt.NewPtzPresetsRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.PtzPresetUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete from PtzSequences table.
        /// </summary>
        public void PtzSequenceDelete(WebServiceToken token, int ptzSequenceId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.PtzSequenceDelete(ptzSequenceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Add to PtzSequencePresets table.
        /// </summary>
        public int PtzSequencsePresetAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.PtzSequencePresetsDataTable dt = _coordinatorDataStore.DataStore.PtzSequencePresets.Clone() as DataStore.PtzSequencePresetsDataTable;
                dt.Merge(dataSet.Tables["PtzSequencePresets"]);
                DataStore.PtzSequencePresetsRow newRow = dt.NewPtzSequencePresetsRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.PtzSequencsePresetAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update PtzSequencePresets table.
        /// </summary>
        public void PtzSequencsePresetUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.PtzSequencePresetsDataTable dt = _coordinatorDataStore.DataStore.PtzSequencePresets.Clone() as DataStore.PtzSequencePresetsDataTable;
                dt.Merge(dataSet.Tables["PtzSequencePresets"]);
                DataStore.PtzSequencePresetsRow newRow = dt.NewPtzSequencePresetsRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.PtzSequencsePresetUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Delete all PTZPresets for a sequence from PtzSequencePresets table.
        /// </summary>
        public void PtzSequencePresetDelete(WebServiceToken token, int ptzSequenceId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.PtzSequencePresetDelete(ptzSequenceId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the ScheduledTask table and return
        /// and ADO.NET DataSet filled with ScheduledTask rows.
        /// Fields outputted in the DateSet correspond
        /// to fields in the ScheduledTask table.
        /// The table name in the DataSet is called "ScheduledTask"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet ScheduledTasksPopulate(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.ScheduledTasksPopulate(userId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the ScheduledTask table and return
        /// and ADO.NET DataSet filled with ScheduledTask rows 
        /// selected by status.
        /// Fields outputted in the DateSet correspond
        /// to fields in the ScheduledTask table.
        /// The table name in the DataSet is called "ScheduledTask"
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet ScheduledTasksByStatus(WebServiceToken token, string status, bool bSelectAll)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.ScheduledTasksByStatus(status, bSelectAll);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for ScheduledTask table. The 
        /// data is then saved into the database and the taskId is returned.
        /// Fields in ScheduledTask must exactly
        /// match the fields in the DataSet's table called ScheduledTask.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new ScheduledTask row to be saved into the database</param>
        /// <returns>TaskID that was added</returns>
        public int ScheduledTaskAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.ScheduledTaskDataTable dt = _coordinatorDataStore.DataStore.ScheduledTask.Clone() as DataStore.ScheduledTaskDataTable;
                dt.Merge(dataSet.Tables["ScheduledTask"]);
                DataStore.ScheduledTaskRow newRow = dt.NewScheduledTaskRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.ScheduledTaskAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for ScheduledTask table. The 
        /// data is then updated into the database.
        /// Fields in ScheduledTask must exactly
        /// match the fields in the DataSet's table called ScheduledTask.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated ScheduledTask row to be updated on the database</param>
        public void ScheduledTaskUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.ScheduledTaskDataTable dt = _coordinatorDataStore.DataStore.ScheduledTask.Clone() as DataStore.ScheduledTaskDataTable;
                dt.Merge(dataSet.Tables["ScheduledTask"]);
                DataStore.ScheduledTaskRow newRow = dt.NewScheduledTaskRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.ScheduledTaskUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Updates the status, messages and times of the ScheduledTask
        /// row with the given id.
        /// </summary>
        public void ScheduledTaskUpdateStatus(WebServiceToken token, int id, int status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime)
        {
            ValidateAccessToken(token);

            try
            {
                ScheduledTaskStatusEnum stat = (ScheduledTaskStatusEnum)status;

                _coordinatorDataStore.DataAdapter.ScheduledTaskUpdateStatus(id, stat, statusMessage, failureReason, startTime, endTime);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaTaskId and deletes that row
        /// from the ScheduledTask table.
        /// </summary>
        /// <param name="taskId">anaTaskId for ScheduledTask row that needs to be deleted from the database</param>
        public void ScheduledTaskDelete(WebServiceToken token, int taskId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.ScheduledTaskDelete(taskId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a query for the ScheduledTask table and return
        /// and ADO.NET DataSet filled with return rows.
        /// Returned fields correspond
        /// to the fields in the ScheduledTask table.
        /// The table name in the DataSet is called "ScheduledTask"
        /// passing in taskId and query for a specific taskId
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet ScheduledTaskById(WebServiceToken token, int taskId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.ScheduledTaskById(taskId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// The server state stored under the key: the server settings or the custom notification
        /// settings. Another key has no stored state and gives null, as a key with no row does.
        /// </summary>
        public XmlElement GetServerState(WebServiceAccessToken token, string key)
        {
            try
            {
                if (string.Equals(key, DataAdapter.CustomNotificationSettingsKey, StringComparison.OrdinalIgnoreCase))
                {
                    return _coordinatorDataStore.DataAdapter.SettingsCustomNotificationGet();
                }
                if (string.Equals(key, DataAdapter.ServerSettingsKey, StringComparison.OrdinalIgnoreCase))
                {
                    return _coordinatorDataStore.DataAdapter.SettingsServerGet();
                }
                return null;
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Get server settings
        /// </summary>
        /// <returns>XmlElement representing the state info</returns>
        public XmlElement SettingsServerGet(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.SettingsServerGet();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update the settings, and write them to the database.
        /// </summary>
        public void SettingsServerUpdate(WebServiceToken token, XmlElement xmlElement, string username)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.SettingsServerUpdate(xmlElement, username);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Get Custom Notification settings
        /// </summary>
        /// <returns>XmlElement representing the state info</returns>
        public XmlElement SettingsCustomNotificationGet(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.SettingsCustomNotificationGet();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update the Custom Notification settings, and write them to the database.
        /// </summary>
        public void SettingsCustomNotificationUpdate(WebServiceToken token, XmlElement xmlElement, string username)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.SettingsCustomNotificationUpdate(xmlElement, username);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Get user settings
        /// </summary>
        /// <returns>XmlElement representing the state info</returns>
        public XmlElement SettingsUserGet(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.SettingsUserGet(userId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update the settings, and write them to the database.
        /// </summary>
        public void SettingsUserUpdate(WebServiceToken token, int userId, XmlElement xmlElement, string username)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.SettingsUserUpdate(userId, xmlElement, username);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Get user view state
        /// </summary>
        /// <returns>XmlElement representing the state info</returns>
        public XmlElement ViewStateUserGet(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.ViewStateUserGet(userId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Update the view state, and write them to the database.
        /// </summary>
        public void ViewStateUserUpdate(WebServiceToken token, int userId, XmlElement xmlElement, string username)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.ViewStateUserUpdate(userId, xmlElement, username);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for User table. The 
        /// data is then saved into the database and the user id is returned.
        /// Fields in User must exactly
        /// match the fields in the DataSet's table called User.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new User row to be saved into the database</param>
        /// <returns>User id that was added</returns>
        public int UserAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.UserDataTable dt = _coordinatorDataStore.DataStore.User.Clone() as DataStore.UserDataTable;
                dt.Merge(dataSet.Tables["User"]);
                DataStore.UserRow newRow = dt.NewUserRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.UserAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for User table. The 
        /// data is then updated into the database.
        /// Fields in User must exactly
        /// match the fields in the DataSet's table called User.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated User row to be updated on the database</param>
        public void UserUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.UserUpdate(dataSet);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// <c>UserUpdateStatus</c>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for User table. The 
        /// data is then updated into the database.
        /// Fields in User must exactly
        /// match the fields in the DataSet's table called User.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated User row to be updated on the database</param>
        public void UserUpdateStatus(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.UserDataTable dt = _coordinatorDataStore.DataStore.User.Clone() as DataStore.UserDataTable;
                dt.Merge(dataSet.Tables["User"]);
                DataStore.UserRow newRow = dt.NewUserRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.UserUpdateStatus(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// <c>UserUpdateAuthentication</c>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for User table. The 
        /// data is then updated into the database.
        /// Fields in User must exactly
        /// match the fields in the DataSet's table called User.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated User row to be updated on the database</param>

        public void UserUpdateAuthentication(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.UserDataTable dt = _coordinatorDataStore.DataStore.User.Clone() as DataStore.UserDataTable;
                dt.Merge(dataSet.Tables["User"]);
                DataStore.UserRow newRow = dt.NewUserRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.UserUpdateAuthentication(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }


        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for User table. The 
        /// data is then updated into the database.
        /// Fields in User must exactly
        /// match the fields in the DataSet's table called User.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated User row to reset in the database</param>
        public void UserReset(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.UserDataTable dt = _coordinatorDataStore.DataStore.User.Clone() as DataStore.UserDataTable;
                dt.Merge(dataSet.Tables["User"]);
                DataStore.UserRow newRow = dt.NewUserRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.UserReset(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a userId and deletes that row
        /// from the User table.
        /// </summary>
        /// <param name="userId">userId for User row that needs to be deleted from the database</param>
        public void UserDelete(WebServiceToken token, int userId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.UserDelete(userId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Returns the value of a specific Boolean field stored in the user table. 
        /// </summary>
        /// <param name="userId">uesrId for User</param>
        /// <param name="fieldName">fieldName from User table.</param>
        public bool UserGetStatus(WebServiceToken token, int userId, string fieldName)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.UserGetStatus(userId, fieldName);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a stored procedure query for the WebSite and WebSiteFolder tables and
        /// Merge Two DataTables.  Return and ADO.NET DataSet filled WebSite and WebSiteFolder.  
        /// The table name in the DataSet is called "WebSite" and "WebSiteFolder".  Fields
        /// in the DateSet correspond exactly to the fields from either of the tables.
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet WebSiteFoldersPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.WebSiteFoldersPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for WebSiteFolder table. The 
        /// data is then saved into the database and the web site folder id is returned.
        /// Fields in WebSiteFolder must exactly
        /// match the fields in the DataSet's table called WebSiteFolder.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new WebSiteFolder row to be saved into the database</param>
        /// <returns>WebSiteFolder id that was added</returns>
        public int WebSiteFolderAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.WebSiteFolderDataTable dt = _coordinatorDataStore.DataStore.WebSiteFolder.Clone() as DataStore.WebSiteFolderDataTable;
                dt.Merge(dataSet.Tables["WebSiteFolder"]);
                DataStore.WebSiteFolderRow newRow = dt.NewWebSiteFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                return _coordinatorDataStore.DataAdapter.WebSiteFolderAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for WebSiteFolder table. The 
        /// data is then updated into the database.
        /// Fields in WebSiteFolder must exactly
        /// match the fields in the DataSet's table called WebSiteFolder.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated WebSiteFolder row to be updated on the database</param>
        public void WebSiteFolderUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.WebSiteFolderDataTable dt = _coordinatorDataStore.DataStore.WebSiteFolder.Clone() as DataStore.WebSiteFolderDataTable;
                dt.Merge(dataSet.Tables["WebSiteFolder"]);
                DataStore.WebSiteFolderRow newRow = dt.NewWebSiteFolderRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                _coordinatorDataStore.DataAdapter.WebSiteFolderUpdate(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaWebSiteFolderId and deletes that row
        /// from the WebSiteFolder table.
        /// </summary>
        /// <param name="webSiteFolderId">anaWebSiteFolderId for WebSiteFolder row that need to be deleted from the database</param>
        public void WebSiteFolderDelete(WebServiceToken token, int webSiteFolderId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.WebSiteFolderDelete(webSiteFolderId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// Do a query for the WebSite table and return and ADO.NET DataSet
        /// filled with WebSite Rows.  Returned fields correspond exactly to columns
        /// in the WebSite table.  The table name in the DataSet is called "WebSite".
        /// </summary>
        /// <returns>ADO.NET DataSet with data</returns>
        public DataSet WebSitesPopulate(WebServiceToken token)
        {
            ValidateAccessToken(token);

            try
            {
                return _coordinatorDataStore.DataAdapter.WebSitesPopulate();
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for WebSite table. The 
        /// data is then saved into the database and the web site id is returned.
        /// Fields in WebSite must exactly
        /// match the fields in the DataSet's table called WebSite.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one new WebSite row to be saved into the database</param>
        /// <returns>WebSite id that was added</returns>
        public int WebSiteAdd(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.WebSiteDataTable dt = _coordinatorDataStore.DataStore.WebSite.Clone() as DataStore.WebSiteDataTable;
                dt.Merge(dataSet.Tables["WebSite"]);
                DataStore.WebSiteRow newRow = dt.NewWebSiteRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;
                return _coordinatorDataStore.DataAdapter.WebSiteAdd(newRow);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input an ADO.NET DataSet
        /// that has data inside for WebSite table. The 
        /// data is then updated into the database.  This function will
        /// also update the WebSite in memory.
        /// Fields in WebSite must exactly
        /// match the fields in the DataSet's table called WebSite.
        /// </summary>
        /// <param name="dataSet">ADO.NET DataSet containing one updated WebSite row to be updated on the database</param>
        public void WebSiteUpdate(WebServiceToken token, DataSet dataSet)
        {
            ValidateAccessToken(token);

            try
            {
                DataStore.WebSiteDataTable dt = _coordinatorDataStore.DataStore.WebSite.Clone() as DataStore.WebSiteDataTable;
                dt.Merge(dataSet.Tables["WebSite"]);
                DataStore.WebSiteRow newRow = dt.NewWebSiteRow();
                newRow.ItemArray = dt.Rows[0].ItemArray;

                Website website = _coordinatorDataStore.WebSiteCreate(newRow);
                _coordinatorDataStore.WebSiteUpdate(website);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }

        /// <summary>
        /// This function takes as input a anaWebSiteId and deletes that row
        /// from the WebSite table.
        /// </summary>
        /// <param name="webSiteId">anaWebSiteId for WebSite row that need to be deleted from the database</param>
        public void WebSiteDelete(WebServiceToken token, int webSiteId)
        {
            ValidateAccessToken(token);

            try
            {
                _coordinatorDataStore.DataAdapter.WebSiteDelete(webSiteId);
            }
            catch (Exception e)
            {
                throw WrapIntoFaultException(e);
            }
        }
    }
}
