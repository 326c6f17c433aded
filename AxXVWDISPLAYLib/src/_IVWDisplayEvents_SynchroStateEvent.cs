/*
 * Carries the SynchroState callback's bSynchronized, kept as an int rather than a bool, and
 * lDeltaMs, plus the matching handler delegate.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_SynchroStateEvent
	{
		public int bSynchronized;
		public int lDeltaMs;

		public _IVWDisplayEvents_SynchroStateEvent(int bSynchronized, int lDeltaMs)
		{
			this.bSynchronized = bSynchronized;
			this.lDeltaMs = lDeltaMs;
		}
	}

	public delegate void _IVWDisplayEvents_SynchroStateEventHandler(object sender, _IVWDisplayEvents_SynchroStateEvent e);
}
