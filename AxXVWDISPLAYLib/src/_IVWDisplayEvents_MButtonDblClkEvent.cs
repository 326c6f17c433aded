/*
 * Carries the MButtonDblClk callback's nFlags and x, y position in the callback's own order, plus
 * its handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_MButtonDblClkEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_MButtonDblClkEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_MButtonDblClkEventHandler(object sender, _IVWDisplayEvents_MButtonDblClkEvent e);
}
