/*
 * Each callback builds a new argument object of the matching _IVWDisplayEvents_*Event class,
 * copies its parameters into it in the order they arrive, and hands it to the parent wrapper's
 * RaiseOn* method, passing that same wrapper as sender. The only state is the parent reference
 * fixed at construction, so one instance works for one wrapper and keeps nothing between calls.
 * Callbacks without data, such as EraseBkgnd, pass a plain EventArgs instead. Every method is
 * virtual, so a subclass can step in before a call reaches the wrapper.
 */
using System;

namespace AxXVWDISPLAYLib
{
	/// <summary>
	/// Receives the control's _IVWDisplayEvents calls through the connection point that
	/// AxVWDisplay.CreateSink registers, and raises each one as the wrapper's event, with the
	/// wrapper as sender.
	/// </summary>
	public class AxVWDisplayEventMulticaster : XVWDISPLAYLib._IVWDisplayEvents
	{
		/// <summary>
		/// Set once by the constructor and used both as the target of every RaiseOn* call and as
		/// the sender. If it is null, the first callback throws NullReferenceException.
		/// </summary>
		private AxVWDisplay parent;

		public AxVWDisplayEventMulticaster(AxVWDisplay parent)
		{
			this.parent = parent;
		}

		public virtual void Connect(short sType, int lStatus)
		{
			// A new argument object is made per callback, so a handler that keeps e never sees it
			// overwritten by a later callback.
			_IVWDisplayEvents_ConnectEvent e = new _IVWDisplayEvents_ConnectEvent(sType, lStatus);
			parent.RaiseOnConnectEvent(parent, e);
		}

		public virtual void Error(short sType, int lErrorCode)
		{
			_IVWDisplayEvents_ErrorEvent e = new _IVWDisplayEvents_ErrorEvent(sType, lErrorCode);
			parent.RaiseOnError(parent, e);
		}

		public virtual void Char(int nChar, int nFlags)
		{
			_IVWDisplayEvents_CharEvent e = new _IVWDisplayEvents_CharEvent(nChar, nFlags);
			parent.RaiseOnChar(parent, e);
		}

		public virtual void KeyDown(int nChar, int nFlags)
		{
			_IVWDisplayEvents_KeyDownEvent e = new _IVWDisplayEvents_KeyDownEvent(nChar, nFlags);
			parent.RaiseOnKeyDownEvent(parent, e);
		}

		public virtual void KeyUp(int nChar, int nFlags)
		{
			_IVWDisplayEvents_KeyUpEvent e = new _IVWDisplayEvents_KeyUpEvent(nChar, nFlags);
			parent.RaiseOnKeyUpEvent(parent, e);
		}

		/// <summary>
		/// Mouse callbacks arrive as nFlags, x, y, and the argument classes keep that order and
		/// those int types.
		/// </summary>
		public virtual void LButtonDblClk(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_LButtonDblClkEvent e = new _IVWDisplayEvents_LButtonDblClkEvent(nFlags, x, y);
			parent.RaiseOnLButtonDblClk(parent, e);
		}

		public virtual void LButtonDown(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_LButtonDownEvent e = new _IVWDisplayEvents_LButtonDownEvent(nFlags, x, y);
			parent.RaiseOnLButtonDown(parent, e);
		}

		public virtual void LButtonUp(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_LButtonUpEvent e = new _IVWDisplayEvents_LButtonUpEvent(nFlags, x, y);
			parent.RaiseOnLButtonUp(parent, e);
		}

		public virtual void MButtonDblClk(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_MButtonDblClkEvent e = new _IVWDisplayEvents_MButtonDblClkEvent(nFlags, x, y);
			parent.RaiseOnMButtonDblClk(parent, e);
		}

		public virtual void MButtonDown(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_MButtonDownEvent e = new _IVWDisplayEvents_MButtonDownEvent(nFlags, x, y);
			parent.RaiseOnMButtonDown(parent, e);
		}

		public virtual void MButtonUp(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_MButtonUpEvent e = new _IVWDisplayEvents_MButtonUpEvent(nFlags, x, y);
			parent.RaiseOnMButtonUp(parent, e);
		}

		public virtual void RButtonDblClk(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_RButtonDblClkEvent e = new _IVWDisplayEvents_RButtonDblClkEvent(nFlags, x, y);
			parent.RaiseOnRButtonDblClk(parent, e);
		}

		public virtual void RButtonDown(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_RButtonDownEvent e = new _IVWDisplayEvents_RButtonDownEvent(nFlags, x, y);
			parent.RaiseOnRButtonDown(parent, e);
		}

		public virtual void RButtonUp(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_RButtonUpEvent e = new _IVWDisplayEvents_RButtonUpEvent(nFlags, x, y);
			parent.RaiseOnRButtonUp(parent, e);
		}

		/// <summary>
		/// zDelta arrives as a short while x and y are int, and the argument class stores the same
		/// types, so nothing is converted here.
		/// </summary>
		public virtual void MouseWheel(int nFlags, short zDelta, int x, int y)
		{
			_IVWDisplayEvents_MouseWheelEvent e = new _IVWDisplayEvents_MouseWheelEvent(nFlags, zDelta, x, y);
			parent.RaiseOnMouseWheelEvent(parent, e);
		}

		public virtual void MouseMove(int nFlags, int x, int y)
		{
			_IVWDisplayEvents_MouseMoveEvent e = new _IVWDisplayEvents_MouseMoveEvent(nFlags, x, y);
			parent.RaiseOnMouseMoveEvent(parent, e);
		}

		/// <summary>
		/// The file list is passed on as the single string it arrives as, and nothing here splits
		/// it.
		/// </summary>
		public virtual void DropFiles(string bstrFiles)
		{
			_IVWDisplayEvents_DropFilesEvent e = new _IVWDisplayEvents_DropFilesEvent(bstrFiles);
			parent.RaiseOnDropFiles(parent, e);
		}

		public virtual void SysKeyDown(int nChar, int nFlags)
		{
			_IVWDisplayEvents_SysKeyDownEvent e = new _IVWDisplayEvents_SysKeyDownEvent(nChar, nFlags);
			parent.RaiseOnSysKeyDown(parent, e);
		}

		public virtual void SysKeyUp(int nChar, int nFlags)
		{
			_IVWDisplayEvents_SysKeyUpEvent e = new _IVWDisplayEvents_SysKeyUpEvent(nChar, nFlags);
			parent.RaiseOnSysKeyUp(parent, e);
		}

		public virtual void FirstFrame(short sType)
		{
			_IVWDisplayEvents_FirstFrameEvent e = new _IVWDisplayEvents_FirstFrameEvent(sType);
			parent.RaiseOnFirstFrame(parent, e);
		}

		public virtual void Frame(short sType, int lFrame)
		{
			_IVWDisplayEvents_FrameEvent e = new _IVWDisplayEvents_FrameEvent(sType, lFrame);
			parent.RaiseOnFrame(parent, e);
		}

		public virtual void EOF(short sType)
		{
			_IVWDisplayEvents_EOFEvent e = new _IVWDisplayEvents_EOFEvent(sType);
			parent.RaiseOnEOF(parent, e);
		}

		public virtual void EraseBkgnd()
		{
			// EraseBkgnd has no parameters, so no dedicated argument class exists for it and a
			// plain EventArgs goes to RaiseOnEraseBkgnd.
			EventArgs e = new EventArgs();
			parent.RaiseOnEraseBkgnd(parent, e);
		}

		public virtual void SynchroState(int bSynchronized, int lDeltaMs)
		{
			// bSynchronized is passed on as the raw int, not turned into a bool, so handlers must
			// test it themselves.
			_IVWDisplayEvents_SynchroStateEvent e = new _IVWDisplayEvents_SynchroStateEvent(bSynchronized, lDeltaMs);
			parent.RaiseOnSynchroState(parent, e);
		}

		public virtual void StreamUp(short sType)
		{
			_IVWDisplayEvents_StreamUpEvent e = new _IVWDisplayEvents_StreamUpEvent(sType);
			parent.RaiseOnStreamUp(parent, e);
		}

		public virtual void StreamDown(short sType)
		{
			_IVWDisplayEvents_StreamDownEvent e = new _IVWDisplayEvents_StreamDownEvent(sType);
			parent.RaiseOnStreamDown(parent, e);
		}
	}
}
