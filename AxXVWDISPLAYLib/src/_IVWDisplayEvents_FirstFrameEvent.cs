/*
 * Carries the FirstFrame callback's sType to handlers, and declares the delegate they are attached
 * with.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_FirstFrameEvent
	{
		public short sType;

		public _IVWDisplayEvents_FirstFrameEvent(short sType)
		{
			this.sType = sType;
		}
	}

	public delegate void _IVWDisplayEvents_FirstFrameEventHandler(object sender, _IVWDisplayEvents_FirstFrameEvent e);
}
