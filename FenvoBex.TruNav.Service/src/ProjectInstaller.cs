/*
 * Registers the service with Windows at install time: a process installer sets the account it runs
 * under and a service installer sets its name, description and automatic start, both added to
 * Installers so the install applies them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace FenvoBex.TruNav.Service
{
    /// <summary>
    /// RunInstaller(true) lets the install tool find and run this installer from the assembly.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
		private System.ComponentModel.IContainer components;

		public ProjectInstaller()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			    if(components != null)
			    {
				    components.Dispose();
			    }
            }
			base.Dispose( disposing );
		}


        /// <summary>
        /// With Account set to LocalSystem, no username or password is needed, so both are left
        /// null.
        /// </summary>
        private ServiceProcessInstaller serviceProcessInstaller;
        private ServiceInstaller serviceInstaller;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.serviceProcessInstaller = new ServiceProcessInstaller();
            this.serviceInstaller = new ServiceInstaller();

            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            
            this.serviceInstaller.Description = "Provides centralized support for diagnostics polling and notification handling";
            this.serviceInstaller.DisplayName = "TruVision Navigator";
            this.serviceInstaller.ServiceName = "TruNavService";
            this.serviceInstaller.StartType = ServiceStartMode.Automatic;

            this.Installers.AddRange(new Installer[]
                               {
                                   this.serviceProcessInstaller,
                                   this.serviceInstaller
                               });
        }
		#endregion
	}
}
