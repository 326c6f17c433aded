/*
 * Creates the coordinator server's shared components and publishes them through static fields that
 * other classes read; CoordinatorServer, for example, reads the data store, settings and
 * permissions from here. Both Build overloads pass a data store to BuildSystem. BuildSystem takes
 * settings and permissions from the store and points its data adapter at the configured database.
 * For SQL Server it then blocks until a connection opens, and only after that creates the server,
 * email and licensing objects. The parameterless Build also refreshes users, sets the current
 * user, and starts status monitoring and last-activity polling.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Server
{
    /// <summary>
    /// This class creates all the major components that are needed for the TruNav coordinator server.
    /// </summary>
    public class Builder
    {
        /// <summary>
        /// Null until BuildSystem assigns them. CoordinatorServer's constructor reads
        /// CoordinatorDataStore, so that field is assigned before the server is created.
        /// </summary>
        public static CoordinatorServer CoordinatorServer = null;
        public static CoordinatorDataStore CoordinatorDataStore = null;
        public static CoordinatorSettings CoordinatorSettings = null;
        public static CoordinatorPermissions CoordinatorPermissions = null;
        public static CoordinatorEmail CoordinatorEmail = null;
        public static CoordinatorLicensing CoordinatorLicensing = null;

        public static void Build()
        {
            CoordinatorDataStore coordinatorDataStore = new CoordinatorDataStore();
            BuildSystem(coordinatorDataStore);
            CoordinatorDataStore.RefreshUsers();
            // Makes the user with id 2 the current user; CoordinatorServer's startup throws if
            // CurrentUser is null.
            CoordinatorDataStore.CurrentUser = coordinatorDataStore.GetUserById(2);
            CoordinatorDataStore.MonitorUserStatus(true);
            CoordinatorDataStore.LastActivityPollingStart();
        }

        /// <summary>
        /// Only builds the components; unlike the parameterless overload, it leaves users, the
        /// current user and polling to the caller.
        /// </summary>
        public static void Build(CoordinatorDataStore coordinatorDataStore)
        {
            BuildSystem(coordinatorDataStore);
        }

        private static void BuildSystem(CoordinatorDataStore coordinatorDataStore)
        {
            CoordinatorDataStore = coordinatorDataStore;

            CoordinatorSettings = coordinatorDataStore.Settings;
            CoordinatorDataStore.DataAdapter.DatabaseType = CoordinatorSettings.Machine.DatabaseTypeServer;
            CoordinatorDataStore.DataAdapter.ConnectionString = CoordinatorSettings.Machine.DatabaseConnectionString;

            CoordinatorPermissions = CoordinatorDataStore.CoordinatorPermissions;

            if (CoordinatorSettings.Machine.DatabaseTypeServer == DatabaseType.SqlServer)
            {
                CoordinatorLogging.LogInfo("TruNavService is using SQLServer.");
                // Retries with no limit, so startup waits here until SQL Server accepts a
                // connection; other database types skip the check.
                while (true)
                {
                    CoordinatorLogging.LogInfo("TruNavService checking database connection.");
                    if (IsSqlServerRunning()) break;

                    // With a one-second connect timeout plus this pause, failed attempts come
                    // roughly every three to four seconds.
                    Thread.Sleep(3000); 
                }
            }

            CoordinatorLogging.LogInfo("TruNavService connected to database");
            
            CoordinatorServer = new CoordinatorServer();
            CoordinatorEmail = new CoordinatorEmail(CoordinatorDataStore);
            CoordinatorLicensing = new CoordinatorLicensing();
        }

        private static bool IsSqlServerRunning()
        {
            // The connection-string builder runs outside the try, so a malformed connection string
            // throws out of this method instead of returning false. ConnectTimeout is in seconds.
            using (SqlConnection connection = new SqlConnection(new SqlConnectionStringBuilder(CoordinatorSettings.Machine.DatabaseConnectionString) { ConnectTimeout = 1 }.ToString()))
            {
                try
                {
                    connection.Open();
                    connection.Close();
                    return true;
                }
                catch (SqlException ex)
                {
                    string logDir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Lorreria\TruVision Navigator\Logs");
                    CoordinatorLogging.Initialize(LogLevel.Info, logDir);

                    //Log if sql server is running but connection failed.
                    CoordinatorLogging.LogError("Sql server connection error:", ex);
                    return false;
                }
            }
        }
    }
}
