/*
 * Exception for a failed panel connection. Its message names the panel's Title, Address and Port,
 * or an unknown device when the panel is null, and the panel is kept in Panel.
 */
using System;

namespace FenvoBex.TruNav.Common
{
	public class CouldntConnectAccessControlPanelException : ApplicationException
	{
		public AccessControlPanel Panel;

        public CouldntConnectAccessControlPanelException(AccessControlPanel panel, Exception innerException) :
			base(
			(panel == null ? 
			"Couldn't connect to unknown device" :
            string.Format("Couldn't connect to device ({0} at {1}:{2})", panel.Title, panel.Address, panel.Port)), innerException)
		{
			Panel = panel;
		}
	}
}
