/*
 * Carries the RButtonUp callback's nFlags and x, y position as given, plus the matching handler
 * delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_RButtonUpEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_RButtonUpEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_RButtonUpEventHandler(object sender, _IVWDisplayEvents_RButtonUpEvent e);
}
