using System.IO;
using System;
using System.Text;

using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client {
    /// <summary>
    /// Exports account information to a csv file
    /// </summary>
    public class UserListExport : AddressBook {

        /// <summary>
        /// Constructor #?
        /// </summary>
        /// <param name="filePath"></param>
        public UserListExport(string filePath)
            : base(filePath) {
        }

        /// <summary>
        /// Opens the csv file to export account information to
        /// </summary>
        public void ExportToFile() {

            // Users without the ManageAccounts permission leave silently, and no file is written.
            if (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.None, 0, PermissionCodeEnum.ManageAccounts) == false) {
                return;
            }

            // Users are reloaded first so the export reflects the current store.
            Builder.CoordinatorDataStore.GroupsAndUsersPopulate();

            StringBuilder stringBuilderUsers = new StringBuilder();

            AddExportColumnHeaders(stringBuilderUsers);

            foreach (User user in Builder.CoordinatorDataStore.Users.Values) {
                ExportUser(stringBuilderUsers, user);
            }

            // Any existing file at the path is overwritten.
            using (StreamWriter writer = new StreamWriter(FilePath)) {
                writer.Write(stringBuilderUsers.ToString());
            }
        }

        /// <summary>
        /// Exports the input user to the selected document
        /// </summary>
        /// <param name="stringBuilderUsers"></param>
        /// <param name="user"></param>
        private void ExportUser(StringBuilder stringBuilderUsers, User user) {
            // The column order must match the headers. An unset LastSeen (DateTime.MinValue) is
            // written as an empty field.
            stringBuilderUsers.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}{10}",
                CsvField(user.Name), CsvField(user.FirstName), CsvField(user.LastName), CsvField(user.IsActive), CsvField(user.IsLoggedIn), CsvField(user.LastSeen == DateTime.MinValue ? string.Empty : user.LastSeen.ToString()), CsvField(user.Email), CsvField(user.Phone), CsvField(user.PhoneExtension), CsvField(user.Comments), Environment.NewLine);
        }

        /// <summary>
        /// Returns the value as a csv field, quoted when it contains a comma, quote or line break
        /// </summary>
        /// <param name="value"></param>
        private static string CsvField(object value) {
            string text = value == null ? string.Empty : value.ToString();
            if (text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) {
                return text;
            }
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Sets up the column headers on the selected .csv document
        /// </summary>
        /// <param name="stringBuilderUsers"></param>
        private void AddExportColumnHeaders(StringBuilder stringBuilderUsers) {
            // Header texts come from CoordinatorText, so the header row follows the client
            // language.
            stringBuilderUsers.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}{10}",
                CoordinatorText.GetText(TextId.UserName), CoordinatorText.GetText(TextId.FirstName), CoordinatorText.GetText(TextId.LastName), CoordinatorText.GetText(TextId.Active), CoordinatorText.GetText(TextId.LoggedIn), CoordinatorText.GetText(TextId.LastSeen), CoordinatorText.GetText(TextId.Email), CoordinatorText.GetText(TextId.Phone), CoordinatorText.GetText(TextId.PhoneExtension), CoordinatorText.GetText(TextId.Comments), Environment.NewLine);
        }
    }
}
