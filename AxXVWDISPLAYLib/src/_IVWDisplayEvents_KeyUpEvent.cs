/*
 * Carries the KeyUp callback's nChar and nFlags as public fields, and declares the matching
 * handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_KeyUpEvent
	{
		public int nChar;
		public int nFlags;

		public _IVWDisplayEvents_KeyUpEvent(int nChar, int nFlags)
		{
			this.nChar = nChar;
			this.nFlags = nFlags;
		}
	}

	public delegate void _IVWDisplayEvents_KeyUpEventHandler(object sender, _IVWDisplayEvents_KeyUpEvent e);
}
