/*
 * Collects the backup file to restore, plus user name and password, and shows read-only notes. A
 * Now button is added beside Cancel for the caller to handle. IsValid requires a non-blank file
 * name and an existing file, resolving a relative name against DatabaseFolder when that is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the database backup file to restore, with the server credentials.
    /// </summary>
    public partial class FormTaskDatabaseRestore : Form
    {
        public FormTaskDatabaseRestore()
        {
            InitializeComponent();
            textBoxNotes.ReadOnly = true;
            buttonNow = new Button { Text = "Now" };
            panelButtons.Controls.Add(buttonNow);
        }

        public string Notes
        {
            get { return textBoxNotes.Text; }
            set { textBoxNotes.Text = value; }
        }
        public string DatabaseFilename
        {
            get { return textBoxDatabaseFilename.Text; }
            set { textBoxDatabaseFilename.Text = value; }
        }
        public string Username
        {
            get { return textBoxUsername.Text; }
            set { textBoxUsername.Text = value; }
        }
        public string Password
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }
        public Button buttonNow;

        /// <summary>
        /// Base folder for relative file names; when null, a relative name is checked against the
        /// process's current directory.
        /// </summary>
        public string DatabaseFolder { get; set; }

        public bool IsValid
        {
            get
            {
                // With DatabaseFolder "Backups" and name "db.bak" the path is Backups\db.bak; a
                // rooted name, or a null folder, is used as typed.
                string path = Path.IsPathRooted(DatabaseFilename) || DatabaseFolder == null ? DatabaseFilename : Path.Combine(DatabaseFolder, DatabaseFilename);
                // A blank or whitespace-only name fails before the file-existence check runs.
                return DatabaseFilename.Trim().Length > 0 && File.Exists(path);
            }
        }

        /// <summary>
        /// SQLite needs no credentials.
        /// </summary>
        public void DisableControlForSqlite()
        {
            // Disabled boxes keep any text they hold; only editing is blocked.
            textBoxUsername.Enabled = false;
            textBoxPassword.Enabled = false;
        }
    }
}
