/*
 * Carries the LButtonDown callback's nFlags and x, y position in the callback's own order, plus
 * its handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_LButtonDownEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_LButtonDownEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_LButtonDownEventHandler(object sender, _IVWDisplayEvents_LButtonDownEvent e);
}
