/*
 * Carries the EOF callback's single sType value, and declares the delegate its handlers use.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_EOFEvent
	{
		public short sType;

		public _IVWDisplayEvents_EOFEvent(short sType)
		{
			this.sType = sType;
		}
	}

	public delegate void _IVWDisplayEvents_EOFEventHandler(object sender, _IVWDisplayEvents_EOFEvent e);
}
