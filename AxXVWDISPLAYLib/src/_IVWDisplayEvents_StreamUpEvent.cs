/*
 * Carries the StreamUp callback's single sType value, and declares the delegate its handlers use.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_StreamUpEvent
	{
		public short sType;

		public _IVWDisplayEvents_StreamUpEvent(short sType)
		{
			this.sType = sType;
		}
	}

	public delegate void _IVWDisplayEvents_StreamUpEventHandler(object sender, _IVWDisplayEvents_StreamUpEvent e);
}
