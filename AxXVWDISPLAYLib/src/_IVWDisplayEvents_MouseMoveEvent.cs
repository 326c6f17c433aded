/*
 * Carries the MouseMove callback's nFlags and x, y position as given, plus the matching handler
 * delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_MouseMoveEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_MouseMoveEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_MouseMoveEventHandler(object sender, _IVWDisplayEvents_MouseMoveEvent e);
}
