/*
 * Deletes a website row through the backend chosen by DatabaseType, which is SQLite, SQL Server or
 * the remote client web service, and then calls LastActivityUpdateWebSite. It also declares the
 * per-client request record, with a session id, process name, last response version, last-seen
 * time and wait handle, and two private parameterless delegate types.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Threading;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        public void WebSiteDelete(int webSiteId)
        {
            // A DatabaseType that matches no case deletes nothing, yet the activity update below
            // still runs.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    WebSiteDeleteSqlite(webSiteId);
                    break;

                case DatabaseType.SqlServer:
                    WebSiteDeleteSqlServer(webSiteId);
                    break;

                case DatabaseType.Remote:
                    WebSiteDeleteRemote(webSiteId);
                    break;
            }

            // Reached only when the chosen delete returns without throwing, including when no row
            // had that id.
            LastActivityUpdateWebSite();
        }

        private void WebSiteDeleteSqlite(int webSiteId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();

                const string queryString = "Delete from WebSite Where WebSiteId = @WebSiteId;";

                command = connection.CreateCommand();
                command.CommandText = queryString;
                command.Parameters.Add(new SQLiteParameter("@WebSiteId"));
                command.Parameters["@WebSiteId"].Value = webSiteId;
                command.ExecuteNonQuery();
            }
            finally
            {
                // In finally so a failed query still releases the command and connection; both are
                // still null here if opening the connection threw.
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        private void WebSiteDeleteSqlServer(int webSiteId)
        {
            var queryString = "Delete from WebSite Where WebSiteId = @WebSiteId;";

            System.Data.SqlClient.SqlConnection sqlConnection = null;

            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);

                var dbCommand = new System.Data.SqlClient.SqlCommand(queryString, sqlConnection);

                SqlServerParameterAdd(dbCommand, "@WebSiteId", System.Data.SqlDbType.Int, webSiteId);

                dbCommand.ExecuteScalar();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // The original is not kept as inner exception; its full text, stack trace
                // included, becomes the new message.
                throw new Exception(ex.ToString());
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        private void WebSiteDeleteRemote(int webSiteId)
        {
            _clientWebService.WebSiteDelete(webSiteId);
        }

        public class ClientRequest
        {
            /// <summary>
            /// Starts unsignalled; each Set releases one waiting thread and then the event resets
            /// itself.
            /// </summary>
            public AutoResetEvent Semaphore = new AutoResetEvent(false);
            public string ProcessName;
            public ulong LastResponseVersion;
            public DateTime LastSeen;
            public Guid SessionId = Guid.Empty;

            public ClientRequest(Guid sessionId, string processName)
            {
                SessionId = sessionId;
                ProcessName = processName;
            }
        }

        private delegate DataStore DataStoreFetcher();

        private delegate void UniversalHandler();
    }
}
