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
            Builder.FormLogin = new FormLogin();
            var login = new CoordinatorLogin();

            login.FormLogin_LoginClicked("admin", "wrong");
            // A refused login leaves the result None, so the dialog stays open and no user is set.
            Assert.Equal(DialogResult.None, Builder.FormLogin.DialogResult);
            Assert.Null(dataStore.CurrentUser);

            // The seeded administrator's password is admin.
            login.FormLogin_LoginClicked("admin", "admin");
            Assert.Equal(DialogResult.OK, Builder.FormLogin.DialogResult);
            Assert.Equal("admin", login.User.Name);
        }
    }
}
