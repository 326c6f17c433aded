/*
 * Carries the Error callback's sType and lErrorCode as given, and declares the matching handler
 * delegate type.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_ErrorEvent
	{
		public short sType;
		public int lErrorCode;

		public _IVWDisplayEvents_ErrorEvent(short sType, int lErrorCode)
		{
			this.sType = sType;
			this.lErrorCode = lErrorCode;
		}
	}

	public delegate void _IVWDisplayEvents_ErrorEventHandler(object sender, _IVWDisplayEvents_ErrorEvent e);
}
