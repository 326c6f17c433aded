/*
 * Carries the Frame callback's sType and lFrame unchanged, and declares the handler delegate that
 * receives them together.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_FrameEvent
	{
		public short sType;
		public int lFrame;

		public _IVWDisplayEvents_FrameEvent(short sType, int lFrame)
		{
			this.sType = sType;
			this.lFrame = lFrame;
		}
	}

	public delegate void _IVWDisplayEvents_FrameEventHandler(object sender, _IVWDisplayEvents_FrameEvent e);
}
