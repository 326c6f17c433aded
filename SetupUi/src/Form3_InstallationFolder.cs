/*
 * Wizard page that collects the installation folder, starting from the Program Files path; the
 * InstallationFolder property is the single way the chosen value goes in or out, and Browse
 * replaces it with a picked folder.
 */
using System;
using System.Windows.Forms;
using CustomActionLibrary;

namespace SetupUi
{
    public partial class Form3_InstallationFolder : FormWithNavigationButtons
    {
        public Form3_InstallationFolder()
        {
            // Must run first, because the designer creates the controls written to below.
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form3_InstallationFolderBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form3_InstallationFolderDescription);
            this.labelInstallationFolder.Text = CoordinatorText.GetText(TextId.Form3_InstallationFolderInstallationFolder);
            this.buttonBrowse.Text = CoordinatorText.GetText(TextId.Common_ButtonBrowse);
            this.InstallationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }

        public string InstallationFolder
        {
            // Reads the text box live, so a hand-typed path counts the same as a browsed one.
            get { return this.textBoxInstallationFolder.Text; }
            set { this.textBoxInstallationFolder.Text = value; }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = this.InstallationFolder;
                // The dialog opens at the current path, and cancelling leaves the text unchanged.
                if (dialog.ShowDialog() == DialogResult.OK) this.InstallationFolder = dialog.SelectedPath;
            }
        }
    }
}
