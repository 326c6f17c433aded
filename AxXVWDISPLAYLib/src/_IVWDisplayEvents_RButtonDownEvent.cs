/*
 * Carries the RButtonDown callback's nFlags and x, y position in the callback's own order, plus
 * its handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_RButtonDownEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_RButtonDownEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_RButtonDownEventHandler(object sender, _IVWDisplayEvents_RButtonDownEvent e);
}
