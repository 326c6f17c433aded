/*
 * Carries the MouseWheel callback's nFlags, zDelta and x, y position, keeping zDelta as a short,
 * plus the matching handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_MouseWheelEvent
	{
		public int nFlags;
		public short zDelta;
		public int x;
		public int y;

		public _IVWDisplayEvents_MouseWheelEvent(int nFlags, short zDelta, int x, int y)
		{
			this.nFlags = nFlags;
			this.zDelta = zDelta;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _IVWDisplayEvents_MouseWheelEventHandler(object sender, _IVWDisplayEvents_MouseWheelEvent e);
}
