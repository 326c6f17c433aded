/*
 * Carries the MButtonUp callback's nFlags and x, y position as given, plus the matching handler
 * delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_MButtonUpEvent
	{
		public int nFlags;
		public int x;
		public int y;

		public _IVWDisplayEvents_MButtonUpEvent(int nFlags, int x, int y)
		{
			this.nFlags = nFlags;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_MButtonUpEventHandler(object sender, _IVWDisplayEvents_MButtonUpEvent e);
}
