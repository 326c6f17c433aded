/*
 * These tests check CoordinatorLogin.FormLogin_LoginClicked against the user store. A wrong
 * password leaves the login form's DialogResult at None with no current user, and the right
 * password sets it to OK. Each test takes a store from ClientMachine.Use and puts a new FormLogin
 * on Builder before it builds the CoordinatorLogin. The second test first rewrites a stored
 * PasswordHash in the SQLite file as Base64 MD5 text.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using FenvoBex.TruNav.Client;
using Xunit;

namespace Client.Tests
{
    public class LoginTests
    {
        [Fact]
        public void SeededAdministrator_LogsIn_AndAWrongPasswordIsRefused()
        {
            var dataStore = ClientMachine.Use();
            // Each click's result is read from this form's DialogResult.
            Builder.FormLogin = new FormLogin();
            var login = new CoordinatorLogin();

            login.FormLogin_LoginClicked("admin", "wrong");
            Assert.Equal(DialogResult.None, Builder.FormLogin.DialogResult);
            Assert.Null(dataStore.CurrentUser);

            login.FormLogin_LoginClicked("admin", "admin");
            Assert.Equal(DialogResult.OK, Builder.FormLogin.DialogResult);
            Assert.Equal("admin", login.User.Name);
        }

        [Fact]
        public void UserWhosePasswordIsStoredAsAnOlderMd5Hash_LogsIn()
        {
            var dataStore = ClientMachine.Use();
            // The adapter's ConnectionString is used as the file part of a SQLite connection
            // string.
            using (var connection = new SQLiteConnection("Data Source=" + dataStore.DataAdapter.ConnectionString))
            {
                connection.Open();
                var command = new SQLiteCommand("update User set PasswordHash = @hash where UserId = 2", connection);
                // GetMd5Hash returns bytes, which are stored as Base64 text. The parameter keeps
                // that text out of the SQL.
                command.Parameters.AddWithValue("@hash", Convert.ToBase64String(dataStore.GetMd5Hash("admin")));
                command.ExecuteNonQuery();
            }
            Builder.FormLogin = new FormLogin();
            var login = new CoordinatorLogin();

            // The same credentials must succeed against the MD5-stored hash.
            login.FormLogin_LoginClicked("admin", "admin");
            Assert.Equal(DialogResult.OK, Builder.FormLogin.DialogResult);
        }
    }
}
