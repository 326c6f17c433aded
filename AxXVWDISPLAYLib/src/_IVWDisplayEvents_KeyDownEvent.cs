/*
 * Carries the KeyDown callback's nChar and nFlags as public fields, and declares the matching
 * handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_KeyDownEvent
	{
		public int nChar;
		public int nFlags;

		public _IVWDisplayEvents_KeyDownEvent(int nChar, int nFlags)
		{
			this.nChar = nChar;
			this.nFlags = nFlags;
		}
	}

	public delegate void _IVWDisplayEvents_KeyDownEventHandler(object sender, _IVWDisplayEvents_KeyDownEvent e);
}
