/*
 * Carries the Connect callback's sType and lStatus unchanged to handlers, and declares the
 * matching handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_ConnectEvent
	{
		public short sType;
		public int lStatus;

		public _IVWDisplayEvents_ConnectEvent(short sType, int lStatus)
		{
			this.sType = sType;
			this.lStatus = lStatus;
		}
	}

	public delegate void _IVWDisplayEvents_ConnectEventHandler(object sender, _IVWDisplayEvents_ConnectEvent e);
}
