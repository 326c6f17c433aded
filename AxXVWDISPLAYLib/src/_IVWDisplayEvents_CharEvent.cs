/*
 * Carries the Char callback's nChar and nFlags to handlers, plus the delegate type those handlers
 * must match.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_CharEvent
	{
		public int nChar;
		public int nFlags;

		public _IVWDisplayEvents_CharEvent(int nChar, int nFlags)
		{
			this.nChar = nChar;
			this.nFlags = nFlags;
		}
	}

	public delegate void _IVWDisplayEvents_CharEventHandler(object sender, _IVWDisplayEvents_CharEvent e);
}
