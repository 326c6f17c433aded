/*
 * Carries the StreamDown callback's single sType value, and declares the delegate its handlers
 * use.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_StreamDownEvent
	{
		public short sType;

		public _IVWDisplayEvents_StreamDownEvent(short sType)
		{
			this.sType = sType;
		}
	}

	public delegate void _IVWDisplayEvents_StreamDownEventHandler(object sender, _IVWDisplayEvents_StreamDownEvent e);
}
