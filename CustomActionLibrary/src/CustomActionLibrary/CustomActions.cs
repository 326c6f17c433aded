using System;
using Microsoft.Deployment.WindowsInstaller;

namespace CustomActionLibrary
{
    /// <summary>
    /// The custom actions Windows Installer runs. They carry out the choices the setup UI saved in
    /// TruNav.settings (UserProperties) with the workers, in the installer's order. A client-only
    /// setup is told by its ClientOnlySetupFilePath.
    /// </summary>
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult Install(Session session)
        {
            return Run(session, properties =>
            {
                var settingsFile = new SettingsFile { StatusMessage = session.Log };
                if (!string.IsNullOrEmpty(properties.ClientOnlySetupFilePath))
                {
                    // The server named by an earlier installation's settings, else the one the setup
                    // was run from (\\server\share\ or http://server/), else this machine.
                    var serverName = SettingsFile.Load().WebServerName;
                    Uri setupSource;
                    if (serverName == "" && Uri.TryCreate(properties.ClientOnlySetupFilePath, UriKind.Absolute, out setupSource) && setupSource.Host != "")
                        serverName = setupSource.Host;
                    settingsFile.CreateClientOnly(serverName == "" ? "localhost" : serverName, properties.WebServicePort);
                    RegistryInfo.AddIERegistryEntry();
                    return;
                }

                settingsFile.Create(properties.IsStandAloneMode, properties.UseInternalDatabase, properties.SqlServerInstanceName,
                    Environment.MachineName, properties.WebServicePort, properties.RegionId);
                if (properties.UseInternalDatabase && properties.UseExistingDatabase)
                    new Sqlite { StatusMessage = session.Log }.UpgradeDatabase(properties.OldTrunavVersion);
                else if (properties.UseInternalDatabase)
                    new Sqlite { StatusMessage = session.Log }.CreateBlankDatabase();
                else
                    new SqlServer { StatusMessage = session.Log }.SetupDatabase(properties.InstallationFolder, properties.SqlServerInstanceName, properties.OldTrunavVersion);

                // Only a server is reached through the web service port; standalone uses none.
                if (!properties.IsStandAloneMode)
                    new Firewall().OpenPort(properties.WebServicePort);
                RegistryInfo.AddIERegistryEntry();
            });
        }

        /// <summary>
        /// A server's port is closed; the data (database, settings folder, leftovers in the
        /// installation folder) goes only when the user chose to delete it.
        /// </summary>
        [CustomAction]
        public static ActionResult Uninstall(Session session)
        {
            return Run(session, properties =>
            {
                if (!SettingsFile.IsStandalone)
                    new Firewall().ClosePort(SettingsFile.WebServicePort);

                if (properties.DeleteAllDataOnUninstall)
                {
                    if (SettingsFile.IsSqlDatabase)
                        new SqlServer { StatusMessage = session.Log }.DeleteInstalledTruNavDatabase(properties.SqlServerInstanceName);
                    new Sqlite { StatusMessage = session.Log }.DeleteFile();
                    var settingsFile = new SettingsFile { StatusMessage = session.Log };
                    settingsFile.DeleteSettingFolder();
                    if (!string.IsNullOrEmpty(properties.InstallationFolder))
                        settingsFile.DeleteFolders(properties.InstallationFolder);
                }

                UserProperties.DeleteAll();
            });
        }

        static ActionResult Run(Session session, Action<UserProperties> action)
        {
            try
            {
                var properties = new UserProperties();
                properties.Load();
                action(properties);
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                session.Log(ex.ToString());
                return ActionResult.Failure;
            }
        }
    }
}
