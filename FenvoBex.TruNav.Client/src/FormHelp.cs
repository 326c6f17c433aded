/*
 * Shows an about-and-help window with the product, build and HAL versions, the license region and
 * an optional theme. Each link click goes out through a parameterless event, so the owner decides
 * what happens. Clicking the logo or the hidden log label opens or restores one shared message-log
 * window, then closes this form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ProductKeys = CustomActionLibrary.ProductKeys;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows useful information about the application.
    /// </summary>
    public partial class FormHelp : Form
    {
        private FormMessageLog formMessageLog;

        public FormHelp()
        {
            // Must run first, because each call below sets properties on controls that this call
            // creates.
            InitializeComponent();
            LocalizeControls();
            ShowProductVersion();
            ApplyTheme();
            // Whitespace-only titles count as blank, so a title of "  " trims to length 0 and
            // hides the link. LocalizeControls has already put the untrimmed title on the link.
            linkLabelCustomHelp.Visible = Builder.CoordinatorDataStore.Settings.Server.Business.CustomHelpTitle.Trim().Length > 0;
        }

        private void ApplyTheme()
        {
            if (!Builder.CoordinatorTheme.HasTheme)
            {
                return;
            }

            // Clears the splash image so the themed background colour shows through.
            BackgroundImage = null;
            BackColor = Builder.CoordinatorTheme.Theme.LoginBackgroundColor.Color;

            labelAppName.Visible = true;
            labelAppName.Text = Builder.CoordinatorTheme.Theme.ApplicationName;

            pictureBoxAppLogo.Visible = true;
            pictureBoxAppLogo.BackgroundImage = Builder.CoordinatorTheme.Theme.LoginLogo;
        }

        private void ShowProductVersion()
        {
            labelClientOnly.Visible = Builder.CoordinatorDataStore.Settings.Machine.IsClientOnlyMode;

            // The build numbers come from this client assembly's file version; the HAL numbers
            // come from the file of the assembly that defines Device.
            FileVersionInfo trunavVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            FileVersionInfo halVersion = FileVersionInfo.GetVersionInfo(typeof (Device).Assembly.Location);
            string productVersion = ProductKeys.LatestProductInfo.FullProductVersion;

            labelAbout.Text = string.Format("Version {0} (Build {1}.{2}.{3}.{4})", productVersion, trunavVersion.FileMajorPart, trunavVersion.FileMinorPart, trunavVersion.FileBuildPart, trunavVersion.FilePrivatePart);
            labelHalVersion.Text = string.Format("HAL Version {0}.{1}.{2}.{3}", halVersion.FileMajorPart, halVersion.FileMinorPart, halVersion.FileBuildPart, halVersion.FilePrivatePart);
            License license = Builder.CoordinatorLicensingUi.License;
            // A false IsLicenseRegion shows "N.A.V." in place of "Americas".
            labelAmericas.Text = license.IsLicenseRegion ? "Americas" : "N.A.V.";
        }

        /// <summary>
        /// Sets text on the controls depending on the current culture.
        /// </summary>
        private void LocalizeControls()
        {
            Text = CoordinatorText.GetText(TextId.FORM_ABOUT_TITLE);
            linkLabelEula.Text = CoordinatorText.GetText(TextId.FORM_ABOUT_EULA);
            linkLabelLaunchHelp.Text = CoordinatorText.GetText(TextId.FORM_ABOUT_OPEN);
            labelHelpInstructions.Text = CoordinatorText.GetText(TextId.FORM_ABOUT_INSTRUCTIONS);
            linkLabelCustomHelp.Text = Builder.CoordinatorDataStore.Settings.Server.Business.CustomHelpTitle;
            linkLabelLicensing.Text = CoordinatorText.GetText(TextId.FORM_ABOUT_LICENSE);
        }

        #region events

        private void linkLabelLaunchHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FireShowHelp();
        }

        private void linkLabelCustomHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FireShowCustomHelp();
        }

        private void linkLabelEula_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FireShowEula();
        }

        private void linkLabelLicensing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FireLicensing();
        }

        /// <summary>
        /// Both the message-log label and the logo picture box use this handler. The formMessageLog
        /// field keeps at most one log window open; a second click only restores it if it is
        /// minimized.
        /// </summary>
        private void labelMessageLog_Click(object sender, EventArgs e)
        {
            if (formMessageLog == null)
            {
                formMessageLog = new FormMessageLog();
                formMessageLog.FormClosed += FormMessageLog_FormClosed;
                // The owner is the main form, not this one, so the log window stays open after
                // this form closes.
                formMessageLog.Owner = Builder.FormMain;
                formMessageLog.Show();
            }
            else
            {
                if (formMessageLog.WindowState == FormWindowState.Minimized)
                {
                    formMessageLog.WindowState = FormWindowState.Normal;
                }
            }

            Close();
            // Runs after Close; the field still holds the log window, which was created or
            // restored above.
            formMessageLog.MonitorLogFile(CoordinatorLogging.LogFilePath);
        }

        private void FormMessageLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the field so the next click creates a new log window instead of using a
            // closed one.
            formMessageLog = null;
        }

        /// <summary>
        /// Parameterless, so subscribers get no sender or arguments and only learn which link was
        /// clicked.
        /// </summary>
        public delegate void UniversalHandler();

        public event UniversalHandler ShowHelp;

        private void FireShowHelp()
        {
            // With no subscriber the click does nothing; the other Fire methods below do the same.
            if (ShowHelp == null)
            {
                return;
            }

            ShowHelp();
        }

        public event UniversalHandler ShowCustomHelp;

        private void FireShowCustomHelp()
        {
            if (ShowCustomHelp == null)
            {
                return;
            }

            ShowCustomHelp();
        }

        public event UniversalHandler ShowEula;

        private void FireShowEula()
        {
            if (ShowEula == null)
            {
                return;
            }

            ShowEula();
        }

        public event UniversalHandler Licensing;

        private void FireLicensing()
        {
            if (Licensing == null)
            {
                return;
            }

            Licensing();
        }

        #endregion events
    }
}
