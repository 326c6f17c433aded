/*
 * Carries the LButtonDblClk callback's nFlags and x, y position in the callback's own order, plus
 * its handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_LButtonDblClkEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_LButtonDblClkEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_LButtonDblClkEventHandler(object sender, _IVWDisplayEvents_LButtonDblClkEvent e);
}
