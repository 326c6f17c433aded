/*
 * Carries the MButtonDown callback's nFlags and x, y position in the callback's own order, plus
 * its handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_MButtonDownEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_MButtonDownEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_MButtonDownEventHandler(object sender, _IVWDisplayEvents_MButtonDownEvent e);
}
