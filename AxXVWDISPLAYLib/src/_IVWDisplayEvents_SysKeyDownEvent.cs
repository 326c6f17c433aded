/*
 * Carries the SysKeyDown callback's nChar and nFlags as public fields, and declares the matching
 * handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_SysKeyDownEvent
	{
		public int nChar;
		public int nFlags;

		public _IVWDisplayEvents_SysKeyDownEvent(int nChar, int nFlags)
		{
			this.nChar = nChar;
			this.nFlags = nFlags;
		}
	}

	public delegate void _IVWDisplayEvents_SysKeyDownEventHandler(object sender, _IVWDisplayEvents_SysKeyDownEvent e);
}
