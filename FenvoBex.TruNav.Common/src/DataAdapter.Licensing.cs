/*
 * Routes lease transfer requests, license state and logical views to one of three backends, chosen
 * by DatabaseType: SQL text over SQLite, commands over SQL Server, or calls on _clientWebService.
 * Each public method switches on DatabaseType and hands off to a private Sqlite, SqlServer or
 * Remote method. Each local method opens its own connection and closes it in a finally block, so
 * no connection is kept between calls. Remote writes of rows copy the caller's row into a
 * standalone table of the same schema and send it inside a new DataSet. License state is fetched
 * locally or remotely, kept on _coordinatorLicensing.License and mirrored into the single row of
 * _dataStore.License, which offline mode reads back later.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.ServiceModel;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        #region Methods

        #region Lease Download

        /// <summary>
        /// Reads, in one command, the leases held by userId for clientId and the transfer requests
        /// raised against those leases. The first SELECT joins each lease to its user name and
        /// device title. The second joins each request to the requesting user's name (as
        /// RequestUserName) and the leased device's title, and a subquery limits it to the same
        /// user's and client's leases. The finally block hands the command and connection to the
        /// dispose and close helpers even when the read throws.
        /// </summary>
        DataSet LeaseTransferRequestGetSqlite(int userId, Guid clientId)
        {
            DataSet dataSet = null;

            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);
                command.CommandText = "SELECT ConnLease.*,U.UserName, Div.Title AS [DeviceTitle] FROM [LeaseDevice] ConnLease INNER JOIN [User] U ON ConnLease.UserId = U.UserId INNER JOIN [Device] Div 	ON ConnLease.DeviceId = Div.DeviceId WHERE ConnLease.UserId = @UserId AND ClientId = @ClientId; SELECT ConnRequest.*,U.UserName AS [RequestUserName],Div.Title AS [DeviceTitle] FROM [LeaseTransferRequest] ConnRequest INNER JOIN [LeaseDevice] ConnLease ON ConnRequest.LeaseDeviceId = ConnLease.LeaseDeviceId INNER JOIN [User] U ON ConnRequest.RequestUserId = U.UserId INNER JOIN [Device] Div ON ConnLease.DeviceId = Div.DeviceId WHERE ConnRequest.LeaseDeviceId IN (SELECT LeaseDeviceId FROM [LeaseDevice] WHERE  UserId = @UserId AND ClientId = @ClientId);";
                // Each parameter appears twice in the SQL, in the outer filter and in the
                // subquery, and one named parameter serves every occurrence.
                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters[@"@UserId"].Value = userId;
                command.Parameters.Add(new SQLiteParameter("@ClientId"));
                command.Parameters[@"@ClientId"].Value = clientId;

                // Each result set is given a mapped name here, by position.
                var tablMappings = new[] { "Table", _dataStore.LeaseDevice.TableName, "Table1", _dataStore.LeaseTransferRequest.TableName };
                dataSet = this.SqliteDataSetGet(command, tablMappings);
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }

            return dataSet;
        }
        
        /// <summary>
        /// SQL Server counterpart of the SQLite read. It runs SN2_SP_LeaseTransferRequestGetForUser
        /// with the same two parameters and maps the first two result sets to LeaseDevice and
        /// LeaseTransferRequest under the same positional names.
        /// </summary>
        DataSet LeaseTransferRequestGetSqlServer(int userId, Guid clientId)
        {
            DataSet dataSet = null;

            SqlConnection connection = null;

            try
            {
                connection = this.SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = this.SqlServerCommandCreate(connection, @"SN2_SP_LeaseTransferRequestGetForUser");
                // The array alternates source name and target table name, so the order of the
                // result sets returned by the command decides which table each one lands in.
                var tablMappings = new[] { "Table", _dataStore.LeaseDevice.TableName, "Table1", _dataStore.LeaseTransferRequest.TableName };
                this.SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, userId);
                this.SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, clientId);
                dataSet = this.SqlServerDataSetGet(command, tablMappings);
            }
            finally
            {
                this.SqlServerConnectionClose(connection);
            }

            return dataSet;
        }
        
        /// <summary>
        /// The web service returns the whole DataSet, and no table mapping is applied on this side.
        /// </summary>
        DataSet LeaseTransferRequestGetRemote(int userId, Guid clientId)
        {
            return _clientWebService.LeaseTransferRequestGet(userId, clientId);
        }


        #endregion



        #region Request

        /// <summary>
        /// Inserts a transfer request through the backend for the current DatabaseType and returns
        /// the new request id. Any DatabaseType not listed, such as RemoteOffline, falls through
        /// the switch and returns -1 without writing anything.
        /// </summary>
        public int LeaseTransferRequestAdd(DataStore.LeaseTransferRequestRow row)
        {
            int requestId = -1;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    requestId = LeaseTransferRequestAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    requestId = LeaseTransferRequestAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    requestId = LeaseTransferRequestAddRemote(row);
                    break;
            }

            return requestId;
        }

        /// <summary>
        /// Inserts the row and reads back its id in the same command. SQLite forces _Active to 1
        /// and sets _RlmDateTime to local time, so those columns of the row are not used. SQLite
        /// also assigns LeaseTransferRequestId.
        /// </summary>
        int LeaseTransferRequestAddSqlite(DataStore.LeaseTransferRequestRow row)
        {
            int id = -1;

            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);
                // last_insert_rowid() is tracked per connection. Running it in the same command,
                // on the same connection as the INSERT, returns this insert's id; for example, 42
                // if the new row got rowid 42.
                command.CommandText = "INSERT INTO [LeaseTransferRequest]( LeaseDeviceId, ForceTransfer, RequestUserId, RequestMessage, TransferAccepted, ResponseMessage, _Active, _RlmUserName, _RlmDateTime) Values( @LeaseDeviceId ,@ForceTransfer, @RequestUserId, @RequestMessage, @TransferAccepted, @ResponseMessage, 1, @RlmUserName, DATETIME('now', 'localtime')); SELECT last_insert_rowid() AS [RequestId]";
                command.Parameters.Add(new SQLiteParameter("@LeaseDeviceId"));
                command.Parameters[@"@LeaseDeviceId"].Value = row.LeaseDeviceId;
                command.Parameters.Add(new SQLiteParameter("@ForceTransfer"));
                command.Parameters[@"@ForceTransfer"].Value = row.ForceTransfer;
                command.Parameters.Add(new SQLiteParameter("@RequestUserId"));
                command.Parameters[@"@RequestUserId"].Value = row.RequestUserId;
                command.Parameters.Add(new SQLiteParameter("@RequestMessage"));
                command.Parameters[@"@RequestMessage"].Value = row.RequestMessage;
                command.Parameters.Add(new SQLiteParameter("@TransferAccepted"));
                command.Parameters[@"@TransferAccepted"].Value = row.TransferAccepted;
                command.Parameters.Add(new SQLiteParameter("@ResponseMessage"));
                command.Parameters[@"@ResponseMessage"].Value = row.ResponseMessage;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters[@"@RlmUserName"].Value = row._RlmUserName;

                // ExecuteScalar yields the RequestId value of the trailing SELECT. A null result
                // maps to -1, the same value the dispatcher returns when no backend runs.
                var requestIdObj = command.ExecuteScalar();

                if (requestIdObj == null)
                {
                    id = -1;
                }
                else
                {
                    // Convert.ToInt32 is used because SQLite hands back the row id as a 64-bit
                    // integer, which a direct (int) unbox would reject.
                    id = Convert.ToInt32(requestIdObj);
                }
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }

            return id;
        }

        int LeaseTransferRequestAddSqlServer(DataStore.LeaseTransferRequestRow row)
        {

            SqlConnection connection = null;

            try
            {
                connection = this.SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = this.SqlServerCommandCreate(connection, @"SN2_SP_LeaseTransferRequestAdd");
                this.SqlServerParameterAdd(command, "@LeaseDeviceId", SqlDbType.Int, row.LeaseDeviceId);
                this.SqlServerParameterAdd(command, "@ForceTransfer", SqlDbType.TinyInt, row.ForceTransfer);
                this.SqlServerParameterAdd(command, "@RequestUserId", SqlDbType.Int, row.RequestUserId);
                this.SqlServerParameterAdd(command, "@RequestMessage", SqlDbType.VarChar, row.RequestMessage);
                this.SqlServerParameterAdd(command, "@TransferAccepted", SqlDbType.VarChar, row.TransferAccepted);
                this.SqlServerParameterAdd(command, "@ResponseMessage", SqlDbType.VarChar, row.ResponseMessage);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // @RequestId is an InputOutput parameter of size 4, seeded with -1. Its value is
                // read only after ExecuteNonQuery, when output values are available. The (int)
                // cast below requires an int to come back, not DBNull.
                this.SqlServerParameterAdd(command, "@RequestId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                command.ExecuteNonQuery();
                return (int)command.Parameters["@RequestId"].Value;
            }
            finally
            {
                this.SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// Sends the row to the web service and returns the id the service assigns; the caller's
        /// row is not updated with that id. The row belongs to a table inside _dataStore, and a
        /// DataTable can sit in only one DataSet. So a schema-only Clone of the typed table
        /// receives a copy of the row's values and is wrapped in a fresh DataSet. The ItemArray
        /// copy works because the clone has the same columns in the same order.
        /// </summary>
        int LeaseTransferRequestAddRemote(DataStore.LeaseTransferRequestRow row)
        {
            var requestDataTable = _dataStore.LeaseTransferRequest.Clone() as DataStore.LeaseTransferRequestDataTable;
            var requestRow = (DataStore.LeaseTransferRequestRow)requestDataTable.NewRow();
            requestRow.ItemArray = row.ItemArray;
            requestDataTable.Rows.Add(requestRow);

            var requestDataSet = new DataSet();
            requestDataSet.Tables.Add(requestDataTable);

            return _clientWebService.LeaseTransferRequestAdd(requestDataSet);
        }


        #endregion



        #region Delete

        /// <summary>
        /// Deletes one transfer request by id through the current backend. Other DatabaseType
        /// values do nothing. The affected-row count is discarded, so an id that matches no row
        /// goes unreported.
        /// </summary>
        public void LeaseTransferRequestDelete(int leaseTransferRequestId)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    LeaseTransferRequestDeleteSqlite(leaseTransferRequestId);
                    break;
                case DatabaseType.SqlServer:
                    LeaseTransferRequestDeleteSqlServer(leaseTransferRequestId);
                    break;
                case DatabaseType.Remote:
                    LeaseTransferRequestDeleteRemote(leaseTransferRequestId);
                    break;
            }
        }

        void LeaseTransferRequestDeleteSqlite(int leaseTransferRequestId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);
                command.CommandText = "DELETE from LeaseTransferRequest WHERE LeaseTransferRequestId = @LeaseTransferRequestId;";
                command.Parameters.Add(new SQLiteParameter("@LeaseTransferRequestId"));
                command.Parameters[@"@LeaseTransferRequestId"].Value = leaseTransferRequestId;

                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Runs SN2_SP_LeaseTransferRequestPurge with the id. As in the SQLite delete, the
        /// affected-row count from ExecuteNonQuery is not checked.
        /// </summary>
        void LeaseTransferRequestDeleteSqlServer(int leaseTransferRequestId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, @"SN2_SP_LeaseTransferRequestPurge");
                SqlServerParameterAdd(command, "@LeaseTransferRequestId", SqlDbType.Int, leaseTransferRequestId);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// The web service receives only the id, so no row copy is built here, unlike adds and
        /// updates.
        /// </summary>
        void LeaseTransferRequestDeleteRemote(int leaseTransferRequestId)
        {
            _clientWebService.LeaseTransferRequestDelete(leaseTransferRequestId);
        }





        /// <summary>
        /// Writes the response side of a transfer request back through the current backend. Other
        /// DatabaseType values do nothing.
        /// </summary>
        public void LeaseTransferRequestUpdate(DataStore.LeaseTransferRequestRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    LeaseTransferRequestUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    LeaseTransferRequestUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    LeaseTransferRequestUpdateRemote(row);
                    break;
            }
        }

        /// <summary>
        /// Changes only TransferAccepted, ResponseMessage and _RlmUserName on the request with a
        /// matching id. The lease, the requester and the request message stay as inserted, and
        /// _RlmDateTime is not touched.
        /// </summary>
        void LeaseTransferRequestUpdateSqlite(DataStore.LeaseTransferRequestRow row)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);
                command.CommandText = @"UPDATE [LeaseTransferRequest] SET TransferAccepted = @TransferAccepted, ResponseMessage = @ResponseMessage, _RlmUserName  = @RlmUserName WHERE LeaseTransferRequestId = @RequestId";
                command.Parameters.Add(new SQLiteParameter("@TransferAccepted"));
                command.Parameters[@"@TransferAccepted"].Value = row.TransferAccepted;
                command.Parameters.Add(new SQLiteParameter("@ResponseMessage"));
                command.Parameters[@"@ResponseMessage"].Value = row.ResponseMessage;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters[@"@RlmUserName"].Value = row._RlmUserName;
                command.Parameters.Add(new SQLiteParameter("@RequestId"));
                // The SQL calls this @RequestId, but it carries the row's LeaseTransferRequestId
                // and is matched against that column.
                command.Parameters[@"@RequestId"].Value = row.LeaseTransferRequestId;

                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Runs SN2_SP_LeaseTransferRequestUpdate with the same four values as the SQLite update.
        /// ResponseMessage is the only parameter here that goes through
        /// SqlServerParameterAddNullable.
        /// </summary>
        void LeaseTransferRequestUpdateSqlServer(DataStore.LeaseTransferRequestRow row)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, @"SN2_SP_LeaseTransferRequestUpdate");
                SqlServerParameterAdd(command, "@RequestId", SqlDbType.Int, row.LeaseTransferRequestId);
                SqlServerParameterAdd(command, "@TransferAccepted", SqlDbType.TinyInt, row.TransferAccepted);
                SqlServerParameterAddNullable(command, "@ResponseMessage", SqlDbType.VarChar, row.ResponseMessage);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                
                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// Ships the whole row, not just the changed columns, using the same clone, copy and wrap
        /// steps as LeaseTransferRequestAddRemote.
        /// </summary>
        void LeaseTransferRequestUpdateRemote(DataStore.LeaseTransferRequestRow row)
        {
            var requestDataTable = _dataStore.LeaseTransferRequest.Clone() as DataStore.LeaseTransferRequestDataTable;
            var requestRow = (DataStore.LeaseTransferRequestRow)requestDataTable.NewRow();
            requestRow.ItemArray = row.ItemArray;
            requestDataTable.Rows.Add(requestRow);

            var requestDataSet = new DataSet();
            requestDataSet.Tables.Add(requestDataTable);
            _clientWebService.LeaseTransferRequestUpdate(requestDataSet);
        }

        #endregion

        /// <summary>
        /// Sets up license state at startup. In RemoteOffline mode it logs and returns at once,
        /// leaving the license to be read later from _dataStore.License. Otherwise the license is
        /// validated locally or fetched from the web service and then mirrored into the dataset. If
        /// the coordinator then holds no license, its evaluation state is restored.
        /// </summary>
        public void LicenseInitialize()
        {
            if (this.DatabaseType == DatabaseType.RemoteOffline)
            {
                CoordinatorLogging.LogInfo("LicenseInitialize() Server Offline, will be intialized from Offline DB");
                return;
            }

            // IsServerLocal chooses between the local licensing coordinator and the web service.
            // The same test decides the source in LicenseStartEvaluation, LicenseGet,
            // LicenseValidate and LicenseUpdate.
            if (IsServerLocal == true)
            {
                CoordinatorLogging.LogInfo("LicenseInitialize() License Intializing from local server");
                _coordinatorLicensing.LicenseValidate();
            }
            else
            {
                CoordinatorLogging.LogInfo("LicenseInitialize() License Intializing from web service");
                _coordinatorLicensing.License = _clientWebService.LicenseValidate();
            }

            // Save returned license state in dataset.
            this.FillLicenseDataSet(_coordinatorLicensing.License);

            if (_coordinatorLicensing.License == null)
            {
                _coordinatorLicensing.LicenseRestoreEvaluation();
            }
        }

        /// <summary>
        /// Starts the evaluation period on the local coordinator or through the web service. No
        /// license is fetched or stored here, so License and the dataset row change only on a later
        /// validate or update.
        /// </summary>
        public void LicenseStartEvaluation()
        {
            if (IsServerLocal == true)
            {
                _coordinatorLicensing.LicenseStartEvaluation();
            }
            else
            {
                _clientWebService.LicenseStartEvaluation();
            }
        }

        /// <summary>
        /// Returns the current license without writing it to the dataset. Offline mode rebuilds it
        /// from the stored row; otherwise the local coordinator or the web service supplies it.
        /// Only the offline path also sets _coordinatorLicensing.License, inside
        /// LicenseIntializeOffline.
        /// </summary>
        public License LicenseGet()
        {
            if (this.DatabaseType == DatabaseType.RemoteOffline)
            {
                CoordinatorLogging.LogInfo("LicenseGet() Getting License Offline");
                return this.LicenseIntializeOffline();
            }

            if (IsServerLocal == true)
            {
                CoordinatorLogging.LogInfo("LicenseGet() Getting License locally");
                return _coordinatorLicensing.LicenseGet();
            }
            else
            {
                CoordinatorLogging.LogInfo("LicenseGet() Getting License from remote service");
                return _clientWebService.LicenseGet();
            }
        }

        /// <summary>
        /// Rebuilds a License from the first row of _dataStore.License, the row FillLicenseDataSet
        /// leaves there, and makes it the coordinator's current license. Offline, only a Permanent
        /// status is kept. Any other stored status becomes Invalid, with zero days remaining and
        /// the pro feature off; only the total evaluation days are kept. For example, a stored
        /// evaluation row with 10 of 30 days left comes back Invalid, with 0 remaining and 30
        /// total. With no rows it returns null and leaves the coordinator as it was.
        /// </summary>
        License LicenseIntializeOffline()
        {
            var license = new License();

            if (_dataStore.License.Rows.Count > 0)
            {
                var licRow = _dataStore.License.Rows[0];
                license.ComputerName = licRow["ComputerName"] as string;
                license.ComputerId = licRow["ComputerId"] as string;
                license.CustomerKey = licRow["CustomerKey"] as string;
                license.LicenseKey = licRow["LicenseKey"] as string;
                // These unboxing casts need the columns to hold a bool and an int. Status is
                // stored as an int by FillLicenseDataSet, and the direct unbox to LicenseStatus
                // relies on int being that enum's underlying type.
                license.IsLicenseRegion = (bool)licRow["IsLicenseRegion"];
                license.Status = (LicenseStatus)licRow["Status"];
                if (license.Status != LicenseStatus.Permanent)
                {
                    license.Status = (LicenseStatus)LicenseStatus.Invalid;
                    license.DaysRemainingInEvaluationPeriod = 0;
                    license.DaysTotalInEvaluationPeriod = (int)licRow["DaysTotalInEvaluationPeriod"];
                    license.IsFeatureProEnabled = false;
                }
                else
                {
                    // For a Permanent license, both day counts keep whatever new License() gives
                    // them, because they are only copied in the other branch.
                    license.IsFeatureProEnabled = true;  
                }

                _coordinatorLicensing.License = license;
                return license;
            }

            return null;
        }

        /// <summary>
        /// Refreshes the license and returns it. Offline, it is rebuilt from the stored row and the
        /// dataset is left as is. Otherwise the validated or fetched license replaces
        /// _coordinatorLicensing.License and is written to the dataset before being returned, so
        /// the caller and the dataset see the same state.
        /// </summary>
        public License LicenseValidate()
        {
            // Validate against off-line db
            if (this.DatabaseType == DatabaseType.RemoteOffline)
            {
                return this.LicenseIntializeOffline();
            }

            if (IsServerLocal == true)
            {
                _coordinatorLicensing.License = _coordinatorLicensing.LicenseValidate();
            }
            else
            {
                _coordinatorLicensing.License = _clientWebService.LicenseValidate();
            }

            // Save license to dataset
            this.FillLicenseDataSet(_coordinatorLicensing.License);
            return _coordinatorLicensing.License;
        }

        /// <summary>
        /// Replaces the contents of _dataStore.License with exactly one row describing the license.
        /// Clearing first keeps Rows[0] as the current license for LicenseIntializeOffline. Status
        /// is stored as its integer value. AcceptChanges marks the new row Unchanged, so the table
        /// holds no pending change.
        /// </summary>
        void FillLicenseDataSet(License license)
        {
            _dataStore.License.Rows.Clear();

            var licenseRow = _dataStore.License.NewLicenseRow();
            _dataStore.License.AddLicenseRow(licenseRow);
            licenseRow.ComputerName = license.ComputerName;
            licenseRow.ComputerId = license.ComputerId;
            licenseRow.CustomerKey = license.CustomerKey;
            licenseRow.LicenseKey = license.LicenseKey;
            licenseRow.Status = (int)license.Status;
            licenseRow.DaysRemainingInEvaluationPeriod = license.DaysRemainingInEvaluationPeriod;
            licenseRow.DaysTotalInEvaluationPeriod = license.DaysTotalInEvaluationPeriod;
            licenseRow.IsFeatureProEnabled = license.IsFeatureProEnabled;
            licenseRow.IsLicenseRegion = license.IsLicenseRegion;
            _dataStore.License.AcceptChanges();
        }

        /// <summary>
        /// Does the same as the non-offline part of LicenseValidate, then calls
        /// LastActivityUpdateLicensing and returns nothing. It has no RemoteOffline check, so in
        /// that mode it still goes to the coordinator or the web service, depending on
        /// IsServerLocal.
        /// </summary>
        public void LicenseUpdate()
        {
            if (IsServerLocal == true)
            {
                _coordinatorLicensing.License = _coordinatorLicensing.LicenseValidate();
            }
            else
            {
                _coordinatorLicensing.License = _clientWebService.LicenseValidate();
            }

            this.FillLicenseDataSet(_coordinatorLicensing.License);
            this.LastActivityUpdateLicensing();
        }


        #region LogicalView Methods

        /// <summary>
        /// Loads all logical views from the current backend, merges them into _dataStore and
        /// returns the loaded set. SQLite and remote results go through MergeUsingIgnoreSchema; SQL
        /// Server results go through DataSet.Merge on _dataStore. Other DatabaseType values return
        /// null, with nothing merged.
        /// </summary>
        public DataSet LogicalViewPopulate()
        {
            DataSet data = null;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    data = LogicalViewPopulateSqlite();
                    if (data != null)
                    {
                        MergeUsingIgnoreSchema(data);
                    }

                    break;
                case DatabaseType.SqlServer:
                    data = LogicalViewPopulateSqlServer();
                    if (data != null)
                    {
                        _dataStore.Merge(data);
                    }

                    break;
                case DatabaseType.Remote:
                    data = LogicalViewPopulateRemote();
                    if (data != null)
                    {
                        this.MergeUsingIgnoreSchema(data);
                    }

                    break;
            }

            return data;
        }

        DataSet LogicalViewPopulateSqlite()
        {
            DataSet dataSet = null;

            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);
                // Rows are ordered by title here. The SQL Server read has no ORDER BY, so its rows
                // come in whatever order the server returns them.
                command.CommandText = "Select * From LogicalView Order By Title ASC";
                var tablMappings = new[] { "Table", _dataStore.LogicalView.TableName};
                dataSet = this.SqliteDataSetGet(command, tablMappings);
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }

            return dataSet;
        }
        
        DataSet LogicalViewPopulateSqlServer()
        {
            DataSet dataSet = null;

            SqlConnection connection = null;

            try
            {
                connection = this.SqlServerConnectionOpen(ConnectionString);
                // Built directly as plain SQL text with no parameters, not through
                // SqlServerCommandCreate.
                var command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = "Select * from LogicalView";
                var tablMappings = new[] { "Table", _dataStore.LogicalView.TableName};
                dataSet = this.SqlServerDataSetGet(command, tablMappings);
            }
            finally
            {
                this.SqlServerConnectionClose(connection);
            }

            return dataSet;
        }

        DataSet LogicalViewPopulateRemote()
        {
            return _clientWebService.LogicalViewPopulate();
        }

        /// <summary>
        /// Inserts a logical view through the current backend, writes the new id into
        /// row.LogicalViewId and returns it. LastActivityUpdateLogicalView runs after the switch
        /// even when no backend matched, in which case 0 is returned. If the insert throws, the
        /// activity update is skipped.
        /// </summary>
        public int LogicalViewAdd(DataStore.LogicalViewRow row)
        {
            int viewId = 0;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    viewId = LogicalViewAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    viewId = LogicalViewAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    viewId = LogicalViewAddRemote(row);
                    break;
            }

            this.LastActivityUpdateLogicalView();
            return viewId;
        }

        /// <summary>
        /// Only the folder, title and user name are taken from the row; SQLite sets _RlmDateTime at
        /// insert time. As in LeaseTransferRequestAddSqlite, last_insert_rowid() in the same
        /// command yields this insert's id.
        /// </summary>
        int LogicalViewAddSqlite(DataStore.LogicalViewRow row)
        {
            int id = -1;

            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);
                command.CommandText = "Insert into LogicalView(LogicalViewFolderId , Title, _RlmUserName, _RlmDateTime) Values (@LogicalViewFolderId, @Title, @RlmUserName, DATETIME('now', 'localtime'));Select last_insert_rowid() AS [LogicalViewId]";

                command.Parameters.Add(new SQLiteParameter("@LogicalViewFolderId"));
                command.Parameters[@"@LogicalViewFolderId"].Value = row.LogicalViewFolderId;
                command.Parameters.Add(new SQLiteParameter("@Title"));
                command.Parameters[@"@Title"].Value = row.Title;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters[@"@RlmUserName"].Value = row._RlmUserName;

                var viewIdObj = command.ExecuteScalar();

                // The row gets its new id only when one came back. Otherwise it keeps its old id
                // and -1 is returned.
                if (viewIdObj != null)
                {
                    id = Convert.ToInt32(viewIdObj);
                    row.LogicalViewId = id;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }

            return id;
        }

        /// <summary>
        /// Inserts with SQL text and reads SCOPE_IDENTITY() back in the same command, which gives
        /// the identity created by this insert in this scope. Unlike the SQLite path, the timestamp
        /// comes from row._RlmDateTime, so the row must have it set.
        /// </summary>
        int LogicalViewAddSqlServer(DataStore.LogicalViewRow row)
        {
            SqlConnection connection = null;

            try
            {
                int viewId = 0;
                connection = this.SqlServerConnectionOpen(ConnectionString);
                // SCOPE_IDENTITY() returns a decimal, so it is cast to int in SQL; without that,
                // the (int) unbox after ExecuteScalar would fail.
                var command = new SqlCommand(@"Insert into LogicalView(LogicalViewFolderId, Title, _RlmUserName, _RlmDateTime) Values (@LogicalViewFolderId, @Title, @RlmUserName, @RlmDateTime); Select cast(scope_identity() AS int);", connection);
                this.SqlServerParameterAdd(command, "@LogicalViewFolderId", SqlDbType.Int, row.LogicalViewFolderId);
                this.SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(command, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                viewId = (int)command.ExecuteScalar();
                row.LogicalViewId = viewId;
                return viewId;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(connection);
            }
        }
        
        /// <summary>
        /// Sends a standalone copy of the row to the web service and stores the returned id in the
        /// caller's row. Any exception raised while building the copy or calling the service is
        /// reported as DuplicateTitleException, whatever its cause.
        /// </summary>
        int LogicalViewAddRemote(DataStore.LogicalViewRow row)
        {
            try
            {
                var viewDataTable = _dataStore.LogicalView.Clone() as DataStore.LogicalViewDataTable;
                var viewRow = (DataStore.LogicalViewRow)viewDataTable.NewRow();
                viewRow.ItemArray = row.ItemArray;
                viewDataTable.Rows.Add(viewRow);

                var viewDataSet = new DataSet();
                viewDataSet.Tables.Add(viewDataTable);

                row.LogicalViewId = _clientWebService.LogicalViewAdd(viewDataSet);
            }
            catch (Exception)
            {
                throw new DuplicateTitleException();
            }

            return row.LogicalViewId;
        }

        /// <summary>
        /// Writes the folder, title and audit user of an existing view through the current backend,
        /// then records logical view activity. The activity update runs even if no backend matched.
        /// </summary>
        public void LogicalViewUpdate(DataStore.LogicalViewRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    LogicalViewUpdateRemote(row);
                    break;
            }

            this.LastActivityUpdateLogicalView();
        }

        /// <summary>
        /// Updates by LogicalViewId; an id that matches no row is not reported. SQLite refreshes
        /// _RlmDateTime instead of taking it from the row.
        /// </summary>
        void LogicalViewUpdateSqlite(DataStore.LogicalViewRow row)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);
                command.CommandText = "Update LogicalView Set LogicalViewFolderId=@FolderId, Title=@Title, _RlmUserName=@RlmUserName, _RlmDateTime= DATETIME('now', 'localtime') Where LogicalViewId=@ViewId";

                command.Parameters.Add(new SQLiteParameter("@FolderId"));
                // A null folder in the typed row is sent as DBNull. Reading LogicalViewFolderId
                // directly on a null column would throw a typed-row exception.
                command.Parameters[@"@FolderId"].Value = row.IsLogicalViewFolderIdNull() == true ? DBNull.Value : (object)row.LogicalViewFolderId;
                command.Parameters.Add(new SQLiteParameter("@Title"));
                command.Parameters[@"@Title"].Value = row.Title;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters[@"@RlmUserName"].Value = row._RlmUserName;
                command.Parameters.Add(new SQLiteParameter("@ViewId"));
                command.Parameters[@"@ViewId"].Value = row.LogicalViewId;

                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// SQL Server version of the update, using SQL text. Here the folder id and _RlmDateTime
        /// are both read straight from the row, so both must be set. ExecuteScalar runs the UPDATE,
        /// which produces no result set.
        /// </summary>
        void LogicalViewUpdateSqlServer(DataStore.LogicalViewRow row)
        {
            SqlConnection connection = null;

            try
            {
                connection = this.SqlServerConnectionOpen(ConnectionString);
                var command = new SqlCommand(@"Update LogicalView Set LogicalViewFolderId=@FolderId, Title=@Title, _RlmUserName=@RlmUserName, _RlmDateTime= @RlmDateTime Where LogicalViewId=@ViewId", connection);
                this.SqlServerParameterAdd(command, "@FolderId", SqlDbType.Int, row.LogicalViewFolderId);
                this.SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(command, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                this.SqlServerParameterAdd(command, "@ViewId", SqlDbType.Int, row.LogicalViewId);
                command.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// Uses the same clone, copy and wrap steps as LogicalViewAddRemote. Service errors
        /// propagate as thrown, and nothing is written back to the row.
        /// </summary>
        void LogicalViewUpdateRemote(DataStore.LogicalViewRow row)
        {
            var viewDataTable = _dataStore.LogicalView.Clone() as DataStore.LogicalViewDataTable;
            var viewRow = (DataStore.LogicalViewRow)viewDataTable.NewRow();
            viewRow.ItemArray = row.ItemArray;
            viewDataTable.Rows.Add(viewRow);

            var viewDataSet = new DataSet();
            viewDataSet.Tables.Add(viewDataTable);
            _clientWebService.LogicalViewUpdate(viewDataSet);
        }





        /// <summary>
        /// Deletes a view by id through the current backend, then records logical view activity,
        /// which runs even when no backend matched.
        /// </summary>
        public void LogicalViewDelete(int viewId)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewDeleteSqlite(viewId);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewDeleteSqlServer(viewId);
                    break;
                case DatabaseType.Remote:
                    LogicalViewDeleteRemote(viewId);
                    break;
            }

            this.LastActivityUpdateLogicalView();
        }

        void LogicalViewDeleteSqlite(int viewId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                // The command comes straight from the connection, not from SqliteCommandCreate,
                // and is still passed to SqliteCommandDispose in the finally block.
                command = connection.CreateCommand();
                command.CommandText = "Delete from LogicalView Where LogicalViewId = @ViewId;";
                command.Parameters.Add(new SQLiteParameter("@ViewId"));
                command.Parameters[@"@ViewId"].Value = viewId;

                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Deletes with SQL text. A SqlException is rewrapped as a plain Exception carrying its
        /// full text, as in the other SQL Server logical view methods.
        /// </summary>
        void LogicalViewDeleteSqlServer(int viewId)
        {
            SqlConnection connection = null;

            try
            {
                connection = this.SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = new SqlCommand(@"Delete from LogicalView Where LogicalViewId = @ViewId;", connection);
                this.SqlServerParameterAdd(command, "@ViewId", SqlDbType.Int, viewId);
                command.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// Only the id is sent; the delete itself happens in the web service.
        /// </summary>
        void LogicalViewDeleteRemote(int viewId)
        {
            _clientWebService.LogicalViewDelete(viewId);
        }

        #endregion


        #endregion Methods
    }
}
