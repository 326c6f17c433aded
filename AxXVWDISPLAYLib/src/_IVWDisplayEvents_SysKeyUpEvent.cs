/*
 * Carries the SysKeyUp callback's nChar and nFlags as public fields, and declares the matching
 * handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_SysKeyUpEvent
	{
		public int nChar;
		public int nFlags;

		public _IVWDisplayEvents_SysKeyUpEvent(int nChar, int nFlags)
		{
			this.nChar = nChar;
			this.nFlags = nFlags;
		}
	}

	public delegate void _IVWDisplayEvents_SysKeyUpEventHandler(object sender, _IVWDisplayEvents_SysKeyUpEvent e);
}
