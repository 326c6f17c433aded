/*
 * Feeds a Frame event through AxVWDisplayEventMulticaster and checks that subscribers get the
 * display as sender with both arguments, then that GetFrame on a display whose ActiveX control was
 * never created throws.
 */
using System.Windows.Forms;
using Xunit;

namespace AxXVWDISPLAYLib.Tests
{
	public class AxVWDisplayTests
	{
		[Fact]
		public void ControlEventsReachSubscribersAndCallsWithoutControlThrow()
		{
			using (AxVWDisplay display = new AxVWDisplay())
			{
				object sender = null;
				_IVWDisplayEvents_FrameEvent args = null;
				display.Frame += (s, e) => { sender = s; args = e; };

				new AxVWDisplayEventMulticaster(display).Frame(1, 42);

				Assert.Same(display, sender);
				Assert.Equal(1, args.sType);
				Assert.Equal(42, args.lFrame);
				Assert.Throws<AxHost.InvalidActiveXStateException>(() => display.GetFrame(1));
			}
		}
	}
}
