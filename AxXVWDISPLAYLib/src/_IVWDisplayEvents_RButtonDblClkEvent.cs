/*
 * Carries the RButtonDblClk callback's nFlags and x, y position in the callback's own order, plus
 * its handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_RButtonDblClkEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_RButtonDblClkEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_RButtonDblClkEventHandler(object sender, _IVWDisplayEvents_RButtonDblClkEvent e);
}
