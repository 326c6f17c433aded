// Stand-in for the interop type of the VWDisplay ActiveX control's event source: the sink
// interface that AxVWDisplayEventMulticaster implements. Declarations only.
namespace XVWDISPLAYLib
{
	/// <summary>
	/// Carries no ComImport, Guid or DispId attributes, which the imported event sink interface
	/// has.
	/// </summary>
	public interface _IVWDisplayEvents
	{
		void Connect(short sType, int lStatus);
		void Error(short sType, int lErrorCode);
		void Char(int nChar, int nFlags);
		void KeyDown(int nChar, int nFlags);
		void KeyUp(int nChar, int nFlags);
		void LButtonDblClk(int nFlags, int x, int y);
		void LButtonDown(int nFlags, int x, int y);
		void LButtonUp(int nFlags, int x, int y);
		void MButtonDblClk(int nFlags, int x, int y);
		void MButtonDown(int nFlags, int x, int y);
		void MButtonUp(int nFlags, int x, int y);
		void RButtonDblClk(int nFlags, int x, int y);
		void RButtonDown(int nFlags, int x, int y);
		void RButtonUp(int nFlags, int x, int y);
		void MouseWheel(int nFlags, short zDelta, int x, int y);
		void MouseMove(int nFlags, int x, int y);
		void DropFiles(string bstrFiles);
		void SysKeyDown(int nChar, int nFlags);
		void SysKeyUp(int nChar, int nFlags);
		void FirstFrame(short sType);
		void Frame(short sType, int lFrame);
		void EOF(short sType);
		void EraseBkgnd();
		void SynchroState(int bSynchronized, int lDeltaMs);
		void StreamUp(short sType);
		void StreamDown(short sType);
	}
}
