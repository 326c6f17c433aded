/*
 * Authenticates users, records their login state, and adds and updates user rows against whichever
 * backend DatabaseType selects: local SQLite, SQL Server stored procedures, a remote web service,
 * or the in-memory DataStore when remote and offline. Each public method only dispatches on
 * DatabaseType to a private per-backend method. The SQLite login path keeps a per-user
 * FailedLoginCount and sets AccountStatusCode to 'Locked' itself, while the SQL Server path gets
 * the same outcome from a stored procedure's result code. The add and update entry points call
 * LastActivityUpdateUser after the backend call returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Linq;
using System.Data.SQLite;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        #region USER Commands

        public void UserAuthenticate(string userName, string passwordHash)
        {
            // Starts as LoginError so that a DatabaseType with no case below also ends in an
            // AuthenticationException rather than a silent success.
            AuthenticationResult result = AuthenticationResult.LoginError;
            switch (DatabaseType)
            {
                case Common.DatabaseType.SqLite:
                    result = UserAuthenticateSqlite(userName, passwordHash, UserAuthenticateMaxAttempts);
                    break;
                case Common.DatabaseType.SqlServer:
                    result = UserAuthenticateSqlServer(userName, passwordHash, UserAuthenticateMaxAttempts);
                    break;
                case Common.DatabaseType.Remote:
                    result = UserAuthenticateRemote(userName, passwordHash);
                    break;
				case Common.DatabaseType.RemoteOffline:
					result = UserAuthenticateRemoteOffline(userName, passwordHash);
					break;
            }

            // Callers learn about any failure only through this exception, which carries the
            // specific result such as AccountLocked or PasswordExpired; a normal return means
            // success.
            if (result != AuthenticationResult.LoginSuccess)
            {
                throw new AuthenticationException(result);
            }
        }

        /// <summary>
        /// Returns the outcome instead of throwing. Any miss on the first query counts as a failed
        /// attempt, including a correct password on an expired account. After the counter is
        /// raised, expiry is checked before lockout, so an expired account reports PasswordExpired
        /// even when it has also run out of attempts.
        /// </summary>
        private AuthenticationResult UserAuthenticateSqlite(string userName, string passwordHash, int maxNumberOfAttempts)
		{
			var result = AuthenticationResult.LoginError;
            int userId;
			SQLiteConnection sqliteConnection = null;
			SQLiteCommand sqliteCommand = null;
			
			try
			{
				sqliteConnection = SqliteConnectionOpen();
				sqliteCommand = SqliteCommandCreate(sqliteConnection);

				// A row comes back only when every condition holds: matching hash, Active status,
				// fewer failed attempts than the limit, not a system account, and no expiry date
				// or one still in the future by the database's local clock.
				sqliteCommand.CommandText = "Select userId from user where UserName=@UserName AND PasswordHash =  @Password AND AccountStatusCode = 'Active' AND _Active =1 AND FailedLoginCount <  @MaxNumberOfAttempts AND SystemAccount = 0 AND (ExpiryDate IS NULL OR ExpiryDate > DATETIME('now', 'localtime'))";
				sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
				sqliteCommand.Parameters["@UserName"].Value = userName;
				sqliteCommand.Parameters.Add(new SQLiteParameter("@Password"));
				sqliteCommand.Parameters["@Password"].Value = passwordHash;
				sqliteCommand.Parameters.Add(new SQLiteParameter("@MaxNumberOfAttempts"));
				sqliteCommand.Parameters["@MaxNumberOfAttempts"].Value = maxNumberOfAttempts;
				
				var commandResult = sqliteCommand.ExecuteScalar();
				if (commandResult != null)
				{
					int.TryParse(commandResult.ToString(), out userId);
					
					// No lock or expiration found
					sqliteCommand.Parameters.Clear();
					// A successful login resets the failure counter, so the limit applies to
					// consecutive failures only.
					sqliteCommand.CommandText = "Update User set FailedloginCount = 0 where UserName = @UserName AND PasswordHash =  @Password AND _Active =1 AND SystemAccount = 0";
					sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
					sqliteCommand.Parameters["@UserName"].Value = userName;
					sqliteCommand.Parameters.Add(new SQLiteParameter("@Password"));
					sqliteCommand.Parameters["@Password"].Value = passwordHash;
					sqliteCommand.ExecuteNonQuery();
					result = AuthenticationResult.LoginSuccess;
				}
				else //Authentication failed. Check for user lockout
				{
					userId = 0;
                    // Reads the stored count on the connection that is already open. An unknown
                    // user gives 0, and the UPDATE below then matches no row.
                    int currentNumberOfAttempts = GetCurrentNumberOfAttempts(sqliteConnection, userName);
                    currentNumberOfAttempts++;
                    sqliteCommand.Parameters.Clear();
                    // Example with a limit of 3 and a stored count of 2: the count becomes 3, and
                    // the lockout query further down then matches because 3 >= 3.
                    sqliteCommand.CommandText = "Update User set FailedloginCount = @FailedloginCount where UserName = @UserName AND _Active =1 AND SystemAccount = 0";
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@FailedloginCount"));
                    sqliteCommand.Parameters["@FailedloginCount"].Value = currentNumberOfAttempts;
                    sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
                    sqliteCommand.Parameters["@UserName"].Value = userName;
                    sqliteCommand.ExecuteNonQuery();

					sqliteCommand.Parameters.Clear();
					// Finds accounts whose expiry date has passed by local time. The earlier query
					// could also have failed because of a wrong password, so this check does not
					// depend on the hash.
					sqliteCommand.CommandText = "Select userId from user where UserName=@UserName AND (ExpiryDate IS NOT NULL AND ExpiryDate <= DATETIME('now', 'localtime')) AND SystemAccount = 0 AND _Active =1 ";
					sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
					sqliteCommand.Parameters["@UserName"].Value = userName;
					commandResult = sqliteCommand.ExecuteScalar();
					if (commandResult != null)
					{
						int.TryParse(commandResult.ToString(), out userId);
						
						// Set authentication result
						result = AuthenticationResult.PasswordExpired;
						
						// Lock the account
						sqliteCommand.CommandText = "Update User set AccountStatusCode = 'Locked' where UserName = @UserName AND SystemAccount = 0";
						sqliteCommand.ExecuteNonQuery();
					}
					else
					{
						sqliteCommand.Parameters.Clear();
						// Runs only when the account has not expired. It uses the counter as just
						// incremented, so the attempt that reaches the limit is the one that locks
						// the account.
						sqliteCommand.CommandText = "Select userId from user where UserName=@UserName AND FailedloginCount >= @maxNumberOfAttempts AND SystemAccount = 0 AND _Active = 1 ";
						sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
						sqliteCommand.Parameters["@UserName"].Value = userName;
						sqliteCommand.Parameters.Add(new SQLiteParameter("@maxNumberOfAttempts"));
						sqliteCommand.Parameters["@maxNumberOfAttempts"].Value = maxNumberOfAttempts;
						commandResult = sqliteCommand.ExecuteScalar();
						if (commandResult != null)
						{
							int.TryParse(commandResult.ToString(), out userId);

							// Set authentication result
							result = AuthenticationResult.AccountLocked;
							
							// Lock the account
							sqliteCommand.CommandText = "Update User set AccountStatusCode = 'Locked' where UserName = @UserName AND SystemAccount = 0";
							sqliteCommand.ExecuteNonQuery();
						}
					}
				}
			}
			finally
			{
				SqliteCommandDispose(sqliteCommand);
				SqliteConnectionClose(sqliteConnection);
			}
			// If the account is neither expired nor over the limit, this is still LoginError,
			// covering a wrong password, an unknown user and an inactive account alike.
			return result;
		}

        /// <summary>
        /// Disposes only its own command. The caller owns the connection and must keep it open.
        /// </summary>
        private int GetCurrentNumberOfAttempts(SQLiteConnection connection, string userName)
        {
            int numberOfAttempts = 0;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteCommand = SqliteCommandCreate(connection);
                sqliteCommand.CommandText = "Select FailedloginCount from user where UserName = @UserName AND _Active = 1 AND SystemAccount = 0";
                sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
                sqliteCommand.Parameters["@UserName"].Value = userName;
                var commandResult = sqliteCommand.ExecuteScalar();
                if (commandResult == null)
                {
                    return 0;
                }
                // A value that cannot be parsed leaves numberOfAttempts at 0, because TryParse
                // sets its out argument to 0 on failure.
                int.TryParse(commandResult.ToString(), out numberOfAttempts);
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
            }
            return numberOfAttempts;
        }

        /// <summary>
        /// The stored procedure handles the attempt counting and locking. This method only passes
        /// the limit and translates the procedure's result code.
        /// </summary>
        private AuthenticationResult UserAuthenticateSqlServer(string userName, string passwordHash, int maxNumberOfAttempts)
        {
            SqlConnection sqlServerConnection = null;
			try
			{
                int result = 0;
                sqlServerConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(sqlServerConnection, "SN2_SP_User_AuthenticateUser");
                SqlServerParameterAdd(command, "@UserName", SqlDbType.VarChar, userName);
                SqlServerParameterAdd(command, "@Password", SqlDbType.VarChar, passwordHash);
                SqlServerParameterAdd(command, "@MaxNumberOfAttempts", SqlDbType.Int, maxNumberOfAttempts);

                // These are InputOutput parameters with starting values, so the procedure can
                // overwrite them and their values can be read back after ExecuteNonQuery.
                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                SqlServerParameterAdd(command, "@CurentNumberOfAttempts", SqlDbType.Int, 4, ParameterDirection.InputOutput, 0);
                SqlServerParameterAdd(command, "@AuthenticationResult", SqlDbType.Int, 4, ParameterDirection.InputOutput, 0);

                command.ExecuteNonQuery();
                int userId;
                int currentNumberOfAttempts;
                int.TryParse(command.Parameters["@UserId"].Value.ToString(), out userId);
                int.TryParse(command.Parameters["@CurentNumberOfAttempts"].Value.ToString(), out currentNumberOfAttempts);
                int.TryParse(command.Parameters["@AuthenticationResult"].Value.ToString(), out result);

                // Code 0 means success, -2 means locked and -3 means expired. Any other code, for
                // example -1, becomes LoginError.
                switch (result)
                {
                    case 0:
                        return AuthenticationResult.LoginSuccess;
                    case -2:
                        return AuthenticationResult.AccountLocked;
                    case -3:
                        return AuthenticationResult.PasswordExpired;
                    default:
                        return AuthenticationResult.LoginError;
                }
			}
			finally
			{
				SqlServerConnectionClose(sqlServerConnection);
			}
		}

        /// <summary>
        /// The web service reports a failed login by throwing AuthenticationException, and its
        /// Result is returned unchanged. Exceptions of any other type pass through to the caller.
        /// </summary>
        private AuthenticationResult UserAuthenticateRemote(string userName, string passwordHash)
        {
            try
            {
                _clientWebService.UserAuthenticate(userName, passwordHash);
                return AuthenticationResult.LoginSuccess;
            }
            catch (AuthenticationException authenticationException)
            {
                return authenticationException.Result;
            }
        }

		/// <summary>
		/// Checks only the cached User table: the hash must match and the account must be Active
		/// and active. Expiry and failed-attempt counts are not checked here, and nothing is
		/// written.
		/// </summary>
		private AuthenticationResult UserAuthenticateRemoteOffline(string userName, string passwordHash)
		{
			// Quotes in the values are doubled before they go into the DataTable.Select filter, so
			// a name such as a'b becomes 'a''b' and still parses as a single literal.
			string filter = string.Format("UserName='{0}' AND PasswordHash='{1}' AND AccountStatusCode='Active' AND _Active=1", EscapeFilterValue(userName), EscapeFilterValue(passwordHash));
			if (_dataStore.User.Select(filter).Length == 0)
			{
				return AuthenticationResult.LoginError;
			}

			return AuthenticationResult.LoginSuccess;
		}

		private static string EscapeFilterValue(string value)
		{
			// Null passes through unchanged. string.Format then renders it as an empty string
			// inside the quotes.
			return value == null ? null : value.Replace("'", "''");
		}

		public void UserLoggedIn(int userId, bool isLoggedIn)
		{
			// There is no RemoteOffline case here, so that mode records nothing.
			switch (DatabaseType)
			{
				case Common.DatabaseType.SqLite:
					UserLoggedInSqlite(userId, isLoggedIn);
					break;
				case Common.DatabaseType.SqlServer:
					UserLoggedInSqlServer(userId, isLoggedIn);
					break;
				case Common.DatabaseType.Remote:
					UserLoggedInRemote(userId, isLoggedIn);
					break;
			}            
		}

		private void UserLoggedInSqlite(int userId, bool isLoggedIn)
		{
			SQLiteConnection sqliteConnection = null;
			SQLiteCommand sqlCommand = null;

			try
			{
				sqliteConnection = SqliteConnectionOpen();
				sqlCommand = SqliteCommandCreate(sqliteConnection);
				
				// LastSeen is updated only on login, which leaves it as the time of the last login
				// once the user logs out.
				if (isLoggedIn)
				{
					// Both values come from an int and a bool, so the formatted SQL contains only
					// numbers. LastSeen uses the database's local clock.
					sqlCommand.CommandText = string.Format("Update [User] Set IsLoggedIn={0}, LastSeen=DATETIME('now', 'localtime') WHERE UserId={1}", (isLoggedIn ? 1 : 0), userId);
				}
				else
				{
					sqlCommand.CommandText = string.Format("Update [User] Set IsLoggedIn={0} WHERE UserId={1}", (isLoggedIn ? 1 : 0), userId);
				}
				
				sqlCommand.ExecuteNonQuery();
			}
			finally
			{
				SqliteCommandDispose(sqlCommand);
				SqliteConnectionClose(sqliteConnection);
			}
		}
		private void UserLoggedInSqlServer(int userId, bool isLoggedIn)
		{
			SqlConnection sqlServerConnection = null;
			
			try
			{
				sqlServerConnection = SqlServerConnectionOpen(ConnectionString);
				SqlCommand sqlCommand = sqlServerConnection.CreateCommand();


				if (isLoggedIn)
				{
					// Unlike the SQLite path, LastSeen here comes from this machine's clock,
					// formatted as yyyy-MM-dd HH:mm:ss.
					sqlCommand.CommandText = string.Format("Update dbo.[User] Set IsLoggedIn={0}, LastSeen='{1}' WHERE UserId={2}", (isLoggedIn ? 1 : 0), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), userId);
				}
				else
				{
					sqlCommand.CommandText = string.Format("Update dbo.[User] Set IsLoggedIn={0} WHERE UserId={1}", (isLoggedIn ? 1 : 0), userId);
				}

				sqlCommand.ExecuteNonQuery();
			}
			finally
			{
				SqlServerConnectionClose(sqlServerConnection);
			}
		}
        private void UserLoggedInRemote(int userId, bool isLoggedIn)
        {
            _clientWebService.UserLoggedIn(userId, isLoggedIn);
        }

        /// <summary>
        /// Returns the new UserId. RemoteOffline has no case and returns 0. LastActivityUpdateUser
        /// runs only when the backend call does not throw.
        /// </summary>
        public int UserAdd(DataStore.UserRow row)
		{
			int result = 0;

			switch (DatabaseType)
			{
				case Common.DatabaseType.SqLite:
					result = UserAddSqlite(row);
					break;
				case Common.DatabaseType.SqlServer:
					result = UserAddSqlServer(row);
					break;
				case Common.DatabaseType.Remote:
					result = UserAddRemote(row);
					break;
			}
            LastActivityUpdateUser();
			return result;
		}

		private int UserAddSqlite(DataStore.UserRow row)
		{
			SQLiteConnection sqliteConnection = null;
			SQLiteCommand sqliteCommand = null;
			
			try
			{
				sqliteConnection = SqliteConnectionOpen();
				sqliteCommand = SqliteCommandCreate(sqliteConnection);

				// A single batch inserts the user and then selects last_insert_rowid(), so
				// ExecuteScalar returns the new key. Both statements must run on the same
				// connection for that value to refer to this insert.
				sqliteCommand.CommandText = "INSERT INTO " +
											" User(UserName," +
											"PasswordHash ," +
											"ChallengeQuestionId," +
											"ChallengeAnswer," +
											"IsTempUserName," +
											"IsTempPassword," +
											"AccountStatusCode, " +
											"FirstName, " +
											"LastName, " +
											"Email," +
											"Phone," +
											"PhoneExt," +
											"ConnectionPriority," +
											"FailedLoginCount," +
											"PreviousPasswordHash," +
											"ExpiryDate," +
											"IsLoggedIn," +
											"SystemAccount," +
											"_Active," +
											"_RlmUserName, " +
											"_RlmDateTime)" +
										"VALUES (" +
											"@UserName," +
											"@PasswordHash, " +
											"@ChallengeQuestionId," +
											"@ChallengeAnswer," +
											"@IsTempUser," +
											"@IsTempPassword," +
											"@AccountStatus, " +
											"@FirstName,@LastName, " +
											"@Email,@Phone," +
											"@PhoneExt," +
											"@ConnectionPriority," +
											"0," +
											"@PasswordHash, " +
											"@PasswordExpirationDate, " +
											"@IsLoggedIn, " +
											"0, " +
											"@Active, " +
											"@RlmUserName," +
											"DATETIME('now', 'localtime'));" +
										"SELECT last_insert_rowid() AS [UserId]"; 

				sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
				sqliteCommand.Parameters["@UserName"].Value = row.UserName;
                
				sqliteCommand.Parameters.Add(new SQLiteParameter("@PasswordHash"));
				sqliteCommand.Parameters["@PasswordHash"].Value = row.PasswordHash;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@ChallengeQuestionId"));
				sqliteCommand.Parameters["@ChallengeQuestionId"].Value = Convert.DBNull;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@ChallengeAnswer"));
				sqliteCommand.Parameters["@ChallengeAnswer"].Value = Convert.DBNull;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@IsTempUser"));
				sqliteCommand.Parameters["@IsTempUser"].Value = row.IsTempUserName;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@IsTempPassword"));
				sqliteCommand.Parameters["@IsTempPassword"].Value = row.IsTempPassword;

				// Status is always Active on insert, so the new account can log in right away
				// under the first authentication query.
				sqliteCommand.Parameters.Add(new SQLiteParameter("@AccountStatus"));
				sqliteCommand.Parameters["@AccountStatus"].Value = "Active";
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@FirstName"));
				sqliteCommand.Parameters["@FirstName"].Value = row.FirstName;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@LastName"));
				sqliteCommand.Parameters["@LastName"].Value = row.LastName;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@Email"));
				sqliteCommand.Parameters["@Email"].Value = row.Email;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@Phone"));
				sqliteCommand.Parameters["@Phone"].Value = Convert.DBNull;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@PhoneExt"));
				sqliteCommand.Parameters["@PhoneExt"].Value = Convert.DBNull;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@ConnectionPriority"));
				sqliteCommand.Parameters["@ConnectionPriority"].Value = row.ConnectionPriority;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@PasswordExpirationDate"));
				// Zero days stores NULL, which the authentication query treats as never expiring.
				// Otherwise, for example, 90 days stores the current local time plus 90 days.
				if (row.PasswordExpirationDays == 0)
				{
					sqliteCommand.Parameters["@PasswordExpirationDate"].Value = Convert.DBNull;
				}
				else
				{
					sqliteCommand.Parameters["@PasswordExpirationDate"].Value = DateTime.Now.AddDays(row.PasswordExpirationDays);
				}

                sqliteCommand.Parameters.Add(new SQLiteParameter("@IsLoggedIn"));
                sqliteCommand.Parameters["@IsLoggedIn"].Value = row.IsLoggedIn;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
				sqliteCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;
				
				sqliteCommand.Parameters.Add(new SQLiteParameter("@Active"));
				sqliteCommand.Parameters["@Active"].Value = 1;

				var result = sqliteCommand.ExecuteScalar();
				// -1 signals that no id came back. Convert.ToInt32 is needed because SQLite
				// returns the rowid as a 64-bit value.
				if (result == null)
				{
					return -1;
				}
				
				return Convert.ToInt32(result);
			}
			finally
			{
				SqliteCommandDispose(sqliteCommand);
				SqliteConnectionClose(sqliteConnection);
			}
		}
        private int UserAddSqlServer(DataStore.UserRow row)
        {
            SqlConnection sqlServerConnection = null;
            try
            {
                sqlServerConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlServerConnection, "SN2_SP_User_AddUser");

                SqlServerParameterAdd(sqlCommand, "@UserName", SqlDbType.VarChar, row.UserName); 
                SqlServerParameterAdd(sqlCommand, "@PasswordHash", SqlDbType.VarChar, row.PasswordHash);
                SqlServerParameterAdd(sqlCommand, "@ChallengeQuestionId", SqlDbType.Int, Convert.DBNull); 
                SqlServerParameterAdd(sqlCommand, "@ChallengeAnswer", SqlDbType.NVarChar, Convert.DBNull);
                SqlServerParameterAdd(sqlCommand, "@IsTempUser", SqlDbType.TinyInt, row.IsTempUserName); 
                SqlServerParameterAdd(sqlCommand, "@IsTempPassword", SqlDbType.TinyInt, row.IsTempPassword); 
                SqlServerParameterAdd(sqlCommand, "@AccountStatus", SqlDbType.VarChar, "Active");
                SqlServerParameterAdd(sqlCommand, "@FirstName", SqlDbType.NVarChar, row.FirstName);
                SqlServerParameterAdd(sqlCommand, "@LastName", SqlDbType.NVarChar, row.LastName);
                SqlServerParameterAdd(sqlCommand, "@Email", SqlDbType.VarChar, row.Email);
                SqlServerParameterAdd(sqlCommand, "@Phone", SqlDbType.VarChar, Convert.DBNull);
                SqlServerParameterAdd(sqlCommand, "@PhoneExt", SqlDbType.VarChar, Convert.DBNull);
                // The procedure receives the number of days rather than a date, so it computes the
                // expiry itself. Zero is sent as NULL, as on SQLite.
                SqlServerParameterAdd(sqlCommand, "@PasswordExpirationDays", SqlDbType.TinyInt, row.PasswordExpirationDays == 0 ? Convert.DBNull : row.PasswordExpirationDays); 
                SqlServerParameterAdd(sqlCommand, "@ConnectionPriority", SqlDbType.Int, row.ConnectionPriority);
                SqlServerParameterAdd(sqlCommand, "@Active", SqlDbType.TinyInt, 1);
				SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);

                // Starts at -1. The code below reads a -1 left by the procedure as a duplicate
                // user name.
                SqlServerParameterAdd(sqlCommand, "@UserId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1); 
                sqlCommand.ExecuteNonQuery();

            	// The direct cast expects the procedure to leave an int in this parameter.
            	int userId = (int)sqlCommand.Parameters["@UserId"].Value;
				if (userId == -1)
				{
					throw new Exception("Username not unique");
				}
            	return userId;
            }
            finally
            {
                SqlServerConnectionClose(sqlServerConnection);
            }
        }

    	/// <summary>
    	/// Returns the id assigned by the service and also writes it back into the caller's row.
    	/// </summary>
    	private int UserAddRemote(DataStore.UserRow row)
        {
            try
            {
            	// Clone copies only the schema of the cached User table. The new table therefore
            	// holds just the copied row, and the service receives a DataSet with one table and
            	// one row.
            	var data = _dataStore.User.Clone() as DataStore.UserDataTable;
            	var newRow = data.NewUserRow();
				newRow.ItemArray = row.ItemArray;
				data.Rows.Add(newRow);

				var userDataSet = new DataSet();
            	userDataSet.Tables.Add(data);
            	row.UserId = _clientWebService.UserAdd(userDataSet);
            }
            catch (Exception)
            {
                throw new DuplicateTitleException();
            }
			return row.UserId;
        }

        /// <summary>
        /// Persists the user rows in the DataSet through the selected backend. As in UserLoggedIn,
        /// RemoteOffline has no case and nothing is saved.
        /// </summary>
        public void UserUpdate(DataSet dataSet)
        {
            switch (DatabaseType)
            {
                case Common.DatabaseType.SqLite:
                    UserUpdateSqlite(dataSet);
                    break;
                case Common.DatabaseType.SqlServer:
                    UserUpdateSqlServer(dataSet);
                    break;
                case Common.DatabaseType.Remote:
                    UserUpdateRemote(dataSet);
                    break;
            }
            LastActivityUpdateUser();
        }
		#endregion
    }
}
