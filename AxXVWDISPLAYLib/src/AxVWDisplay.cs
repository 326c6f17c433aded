/*
 * Hosts a COM ActiveX display control in Windows Forms by deriving from AxHost and forwarding
 * properties, methods and events to the control's IVWDisplay interface. AxHost creates the
 * instance from the class id passed to the base constructor. AttachInterfaces then stores the
 * IVWDisplay reference in ocx, and CreateSink connects an event multicaster, built around this
 * wrapper, to the _IVWDisplayEvents connection point; the internal RaiseOn methods fire the
 * matching public events. Until ocx is set, every property accessor and forwarding method throws
 * InvalidActiveXStateException. Once it is set, calls go straight to COM, results are cast to the
 * wrapper's types, and any COM error reaches the caller. DetachSink releases the event connection
 * through the stored cookie.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxXVWDISPLAYLib
{
	/// <summary>
	/// Wrapper class for the OCX.  This class contains the designer support and calls thru
	/// to the actual OCX exposed through the "GetOCX()" method.
	/// </summary>
	[DefaultEvent("ConnectEvent")]
	[DesignTimeVisible(true)]
	[AxHost.ClsidAttribute("{6d1ee803-0cd7-4b74-bcf2-d101ece3e790}")]
	public  class AxVWDisplay
		: AxHost
    {
        /// <summary>
        /// Interface reference to the live ActiveX instance, set only by AttachInterfaces. While it
        /// is null, every member that reads it throws InvalidActiveXStateException, so it doubles
        /// as the "control is ready" flag.
        /// </summary>
        private XVWDISPLAYLib.IVWDisplay  ocx = null;


        /// <summary>
        /// Event sink object created in CreateSink and handed this wrapper. Holding it in a field
        /// keeps it referenced for as long as the connection point may call it.
        /// </summary>
        private AxVWDisplayEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Connection returned when the sink is attached. DetachSink needs it to disconnect, and it
        /// stays unset if CreateSink failed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

		
		/// <summary>Creates a new instance of the <see cref="AxVWDisplay"/>.</summary>
        public AxVWDisplay()
            : base("6d1ee803-0cd7-4b74-bcf2-d101ece3e790")
        {
        }
		
			
		
		#region Propeties
		/// <summary>
		/// Hidden from designer serialization because reading the value needs a live ocx. Without
		/// this, generated InitializeComponent code could read or write it before the control
		/// exists and hit the exception below.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(1)]
		public virtual int AcceptDragAndDrop
		{
			// The getter and setter check ocx separately, so reads and writes each fail with their
			// own ActiveXInvokeKind.
			get {  
				// Null here means AttachInterfaces has not run yet, or its cast failed and the
				// exception was swallowed.
				if(ocx == null)
				{
					// The exception carries the property name and PropertyGet, so the caller can
					// tell which access happened too early.
					throw new AxHost.InvalidActiveXStateException("AcceptDragAndDrop", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				// The value comes straight from the COM property, and any COMException it raises
				// reaches the caller unchanged.
				return (int) ocx.AcceptDragAndDrop;
				
            }
			// Writes are forwarded without range checks, so the ActiveX control alone decides
			// which values it accepts.
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AcceptDragAndDrop", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				// Assigning the COM property may raise a COMException, which is not caught here.
				ocx.AcceptDragAndDrop = (int)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Read-only in this wrapper: no setter is declared, so the value can only be observed
		/// through ocx.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(2)]
		public virtual int VideoMode
		{
			// Same ocx guard as the other getters, using PropertyGet.
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("VideoMode", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.VideoMode;
				
            }
            
		}
		
		 		
		/// <summary>
		/// Another read-only property, hidden from serialization for the same reason as the others.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(3)]
		public virtual int GDIMode
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("GDIMode", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.GDIMode;
				
            }
            
		}
		
		 		
		/// <summary>
		/// The four Zoom properties are separate floats, each read and written independently.
		/// Setting one after another means the control sees intermediate combinations between the
		/// calls.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(4)]
		public virtual float ZoomLeft
		{
			// Returns the control's current value as a float, and throws while ocx is null.
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomLeft", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				// The cast to float fixes the wrapper's public type regardless of how the interop
				// property is declared.
				return (float) ocx.ZoomLeft;
				
            }
			// Values are passed through unchanged; no check that left stays below right is done
			// here.
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomLeft", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.ZoomLeft = (float)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Read and written just like ZoomLeft, with its own name reported in the exception.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(5)]
		public virtual float ZoomTop
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomTop", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (float) ocx.ZoomTop;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomTop", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.ZoomTop = (float)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Read and written just like ZoomLeft, with its own name reported in the exception.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(6)]
		public virtual float ZoomRight
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomRight", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (float) ocx.ZoomRight;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomRight", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.ZoomRight = (float)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Read and written just like ZoomLeft, with its own name reported in the exception.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(7)]
		public virtual float ZoomBottom
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomBottom", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (float) ocx.ZoomBottom;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ZoomBottom", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.ZoomBottom = (float)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Exposed as an int rather than a bool; the wrapper passes any integer through unchanged.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(8)]
		public virtual int Fullscreen
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Fullscreen", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.Fullscreen;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Fullscreen", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.Fullscreen = (int)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// A plain int passthrough, so any value the control rejects surfaces only as a COM error.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(9)]
		public virtual int AspectRatio
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AspectRatio", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.AspectRatio;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AspectRatio", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.AspectRatio = (int)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Read-only, and like every property here it needs a live ocx.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(10)]
		public virtual int PixelShaderVersion
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("PixelShaderVersion", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.PixelShaderVersion;
				
            }
            
		}
		
		 		
		/// <summary>
		/// Read-only, and like every property here it needs a live ocx.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(11)]
		public virtual int DeinterlacingMode
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("DeinterlacingMode", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.DeinterlacingMode;
				
            }
            
		}
		
		 		
		 		
				
		/// <summary>
		/// Carries DispId 13 and maps the control's unsigned OLE color to System.Drawing.Color. The
		/// separate name keeps it distinct from the BackColor inherited from Control, which belongs
		/// to the host window.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ComAliasName("System.UInt32")]
		[DispId(13)]
		public virtual System.Drawing.Color CtlBackColor
		{
			// The getter converts the COM color value to a Color using AxHost's built-in
			// translator.
			get {
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CtlBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}

				// GetColorFromOleColor turns the OLE color value into a Color, so callers never
				// handle the raw unsigned number.
				return GetColorFromOleColor(ocx.BackColor);
            }
			// The setter performs the reverse conversion before assigning.
			set {
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CtlBackColor", AxHost.ActiveXInvokeKind.PropertySet);
				}

				// GetOleColorFromColor packs the Color back into the OLE format the ActiveX
				// property expects.
				ocx.BackColor = GetOleColorFromColor(value);
            }
		}

				
		/// <summary>
		/// An int passthrough with both get and set; the designer does not persist it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(14)]
		public virtual int AutoDecoderSize
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AutoDecoderSize", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.AutoDecoderSize;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("AutoDecoderSize", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.AutoDecoderSize = (int)value;
				
            }
			
		}
		
		 		
		/// <summary>
		/// Same pattern as AutoDecoderSize: a guarded int get and set.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(15)]
		public virtual int DecoderSize
		{
			get {  
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("DecoderSize", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				
				return (int) ocx.DecoderSize;
				
            }
			set {    
				if(ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("DecoderSize", AxHost.ActiveXInvokeKind.PropertySet);
				}
				
				ocx.DecoderSize = (int)value;
				
            }
			
        }
		#endregion
		
		#region Events
		// Control event:  ConnectEvent
		public event _IVWDisplayEvents_ConnectEventHandler ConnectEvent;
		/// <summary>
		/// Internal, so only code in this assembly can fire ConnectEvent. Every RaiseOn method
		/// below follows this same shape.
		/// </summary>
		internal void RaiseOnConnectEvent(object sender, _IVWDisplayEvents_ConnectEvent e)
		{
			// Skips the call when nothing is subscribed, because invoking a null delegate would
			// throw NullReferenceException.
			if(ConnectEvent != null)
				ConnectEvent(sender, e);
		}
		// Control event:  Error
		public event _IVWDisplayEvents_ErrorEventHandler Error;
		/// <summary>
		/// Passes the error event arguments through unchanged to subscribers.
		/// </summary>
		internal void RaiseOnError(object sender, _IVWDisplayEvents_ErrorEvent e)
		{
			if(Error != null)
				Error(sender, e);
		}
		// Control event:  Char
		public event _IVWDisplayEvents_CharEventHandler Char;
		internal void RaiseOnChar(object sender, _IVWDisplayEvents_CharEvent e)
		{
			if(Char != null)
				Char(sender, e);
		}
		// Control event:  KeyDownEvent
		public event _IVWDisplayEvents_KeyDownEventHandler KeyDownEvent;
		/// <summary>
		/// The "Event" suffix keeps this name apart from the KeyDown event inherited from Control,
		/// which the host window raises on its own.
		/// </summary>
		internal void RaiseOnKeyDownEvent(object sender, _IVWDisplayEvents_KeyDownEvent e)
		{
			if(KeyDownEvent != null)
				KeyDownEvent(sender, e);
		}
		// Control event:  KeyUpEvent
		public event _IVWDisplayEvents_KeyUpEventHandler KeyUpEvent;
		internal void RaiseOnKeyUpEvent(object sender, _IVWDisplayEvents_KeyUpEvent e)
		{
			if(KeyUpEvent != null)
				KeyUpEvent(sender, e);
		}
		// Control event:  LButtonDblClk
		public event _IVWDisplayEvents_LButtonDblClkEventHandler LButtonDblClk;
		/// <summary>
		/// The left, middle and right button events below share this exact pattern, one event and
		/// raiser per button action.
		/// </summary>
		internal void RaiseOnLButtonDblClk(object sender, _IVWDisplayEvents_LButtonDblClkEvent e)
		{
			if(LButtonDblClk != null)
				LButtonDblClk(sender, e);
		}
		// Control event:  LButtonDown
		public event _IVWDisplayEvents_LButtonDownEventHandler LButtonDown;
		internal void RaiseOnLButtonDown(object sender, _IVWDisplayEvents_LButtonDownEvent e)
		{
			if(LButtonDown != null)
				LButtonDown(sender, e);
		}
		// Control event:  LButtonUp
		public event _IVWDisplayEvents_LButtonUpEventHandler LButtonUp;
		internal void RaiseOnLButtonUp(object sender, _IVWDisplayEvents_LButtonUpEvent e)
		{
			if(LButtonUp != null)
				LButtonUp(sender, e);
		}
		// Control event:  MButtonDblClk
		public event _IVWDisplayEvents_MButtonDblClkEventHandler MButtonDblClk;
		internal void RaiseOnMButtonDblClk(object sender, _IVWDisplayEvents_MButtonDblClkEvent e)
		{
			if(MButtonDblClk != null)
				MButtonDblClk(sender, e);
		}
		// Control event:  MButtonDown
		public event _IVWDisplayEvents_MButtonDownEventHandler MButtonDown;
		internal void RaiseOnMButtonDown(object sender, _IVWDisplayEvents_MButtonDownEvent e)
		{
			if(MButtonDown != null)
				MButtonDown(sender, e);
		}
		// Control event:  MButtonUp
		public event _IVWDisplayEvents_MButtonUpEventHandler MButtonUp;
		internal void RaiseOnMButtonUp(object sender, _IVWDisplayEvents_MButtonUpEvent e)
		{
			if(MButtonUp != null)
				MButtonUp(sender, e);
		}
		// Control event:  RButtonDblClk
		public event _IVWDisplayEvents_RButtonDblClkEventHandler RButtonDblClk;
		internal void RaiseOnRButtonDblClk(object sender, _IVWDisplayEvents_RButtonDblClkEvent e)
		{
			if(RButtonDblClk != null)
				RButtonDblClk(sender, e);
		}
		// Control event:  RButtonDown
		public event _IVWDisplayEvents_RButtonDownEventHandler RButtonDown;
		internal void RaiseOnRButtonDown(object sender, _IVWDisplayEvents_RButtonDownEvent e)
		{
			if(RButtonDown != null)
				RButtonDown(sender, e);
		}
		// Control event:  RButtonUp
		public event _IVWDisplayEvents_RButtonUpEventHandler RButtonUp;
		internal void RaiseOnRButtonUp(object sender, _IVWDisplayEvents_RButtonUpEvent e)
		{
			if(RButtonUp != null)
				RButtonUp(sender, e);
		}
		// Control event:  MouseWheelEvent
		public event _IVWDisplayEvents_MouseWheelEventHandler MouseWheelEvent;
		/// <summary>
		/// Named MouseWheelEvent so it does not hide Control.MouseWheel.
		/// </summary>
		internal void RaiseOnMouseWheelEvent(object sender, _IVWDisplayEvents_MouseWheelEvent e)
		{
			if(MouseWheelEvent != null)
				MouseWheelEvent(sender, e);
		}
		// Control event:  MouseMoveEvent
		public event _IVWDisplayEvents_MouseMoveEventHandler MouseMoveEvent;
		/// <summary>
		/// Named MouseMoveEvent so it does not hide Control.MouseMove.
		/// </summary>
		internal void RaiseOnMouseMoveEvent(object sender, _IVWDisplayEvents_MouseMoveEvent e)
		{
			if(MouseMoveEvent != null)
				MouseMoveEvent(sender, e);
		}
		// Control event:  DropFiles
		public event _IVWDisplayEvents_DropFilesEventHandler DropFiles;
		/// <summary>
		/// Forwards the DropFiles arguments unchanged to subscribers.
		/// </summary>
		internal void RaiseOnDropFiles(object sender, _IVWDisplayEvents_DropFilesEvent e)
		{
			if(DropFiles != null)
				DropFiles(sender, e);
		}
		// Control event:  SysKeyDown
		public event _IVWDisplayEvents_SysKeyDownEventHandler SysKeyDown;
		internal void RaiseOnSysKeyDown(object sender, _IVWDisplayEvents_SysKeyDownEvent e)
		{
			if(SysKeyDown != null)
				SysKeyDown(sender, e);
		}
		// Control event:  SysKeyUp
		public event _IVWDisplayEvents_SysKeyUpEventHandler SysKeyUp;
		internal void RaiseOnSysKeyUp(object sender, _IVWDisplayEvents_SysKeyUpEvent e)
		{
			if(SysKeyUp != null)
				SysKeyUp(sender, e);
		}
		// Control event:  FirstFrame
		public event _IVWDisplayEvents_FirstFrameEventHandler FirstFrame;
		internal void RaiseOnFirstFrame(object sender, _IVWDisplayEvents_FirstFrameEvent e)
		{
			if(FirstFrame != null)
				FirstFrame(sender, e);
		}
		// Control event:  Frame
		public event _IVWDisplayEvents_FrameEventHandler Frame;
		internal void RaiseOnFrame(object sender, _IVWDisplayEvents_FrameEvent e)
		{
			if(Frame != null)
				Frame(sender, e);
		}
		// Control event:  EOF
		public event _IVWDisplayEvents_EOFEventHandler EOF;
		/// <summary>
		/// Subscribers receive the argument object as given, with no extra processing in the
		/// wrapper.
		/// </summary>
		internal void RaiseOnEOF(object sender, _IVWDisplayEvents_EOFEvent e)
		{
			if(EOF != null)
				EOF(sender, e);
		}
		// Control event:  EraseBkgnd
		public event EventHandler EraseBkgnd;
		/// <summary>
		/// The only event here that uses the plain EventHandler and EventArgs, so it carries no
		/// control-specific data.
		/// </summary>
		internal void RaiseOnEraseBkgnd(object sender, EventArgs e)
		{
			if(EraseBkgnd != null)
				EraseBkgnd(sender, e);
		}
		// Control event:  SynchroState
		public event _IVWDisplayEvents_SynchroStateEventHandler SynchroState;
		/// <summary>
		/// Same null-checked forwarding as the other raisers.
		/// </summary>
		internal void RaiseOnSynchroState(object sender, _IVWDisplayEvents_SynchroStateEvent e)
		{
			if(SynchroState != null)
				SynchroState(sender, e);
		}
		// Control event:  StreamUp
		public event _IVWDisplayEvents_StreamUpEventHandler StreamUp;
		internal void RaiseOnStreamUp(object sender, _IVWDisplayEvents_StreamUpEvent e)
		{
			if(StreamUp != null)
				StreamUp(sender, e);
		}
		// Control event:  StreamDown
		public event _IVWDisplayEvents_StreamDownEventHandler StreamDown;
		/// <summary>
		/// Same null-checked forwarding as the other raisers.
		/// </summary>
		internal void RaiseOnStreamDown(object sender, _IVWDisplayEvents_StreamDownEvent e)
		{
			if(StreamDown != null)
				StreamDown(sender, e);
		}
		#endregion
		#region Methods
		/// <summary>
		/// Invokes method ExtractBoolean on the ocx.
		/// </summary>
        public virtual int ExtractBoolean( string bstrParameter,  string bstrParams)
        {
			// Every forwarding method starts with this guard and reports MethodInvoke along with
			// its own name.
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ExtractBoolean", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Arguments go through as given. Null or empty strings are marshalled to COM as they
			// are, and the control decides how to treat them.
			ret = ocx.ExtractBoolean(bstrParameter, bstrParams);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method ExtractNumber on the ocx.
		/// </summary>
        public virtual float ExtractNumber( string bstrParameter,  string bstrParams)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ExtractNumber", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			// The result is cast to float so the wrapper's signature stays fixed whatever the
			// interop return type is.
			ret = (float)ocx.ExtractNumber(bstrParameter, bstrParams);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method Diagnose on the ocx.
		/// </summary>
        public virtual string Diagnose( string bstrInput)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Diagnose", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			// The string returned by COM is handed back without any copy or check.
			ret = ocx.Diagnose(bstrInput);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetLastError on the ocx.
		/// </summary>
        public virtual int GetLastError()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetLastError", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Returns the control's own error code. It is not the Win32 GetLastError, because the
			// call goes to ocx.
			ret = ocx.GetLastError();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetErrorText on the ocx.
		/// </summary>
        public virtual string GetErrorText( int lErrorCode)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetErrorText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			// Takes a code, for example one returned by GetLastError, and returns the control's
			// text for it.
			ret = ocx.GetErrorText(lErrorCode);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method FreezeEvents on the ocx.
		/// </summary>
        public virtual int FreezeEvents( int bFreeze)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("FreezeEvents", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The int result of FreezeEvents is returned to the caller as is.
			ret = ocx.FreezeEvents(bFreeze);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method FreezeEventId on the ocx.
		/// </summary>
        public virtual void FreezeEventId( int lEventId,  int bFreeze)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("FreezeEventId", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
						
			// The only void method here, so a failure shows up only as an exception from the COM
			// call.
			ocx.FreezeEventId(lEventId, bFreeze);
				
        }
				
		/// <summary>
		/// Invokes method GetURLType on the ocx.
		/// </summary>
        public virtual short GetURLType( string bstrURL)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetURLType", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			// The short result comes back unconverted.
			ret = ocx.GetURLType(bstrURL);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SetURL on the ocx.
		/// </summary>
        public virtual int SetURL( short sType,  string bstrURL)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetURL", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The int result is the control's own return code; the wrapper does not inspect it or
			// turn it into an exception.
			ret = ocx.SetURL(sType, bstrURL);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetURL on the ocx.
		/// </summary>
        public virtual string GetURL( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetURL", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			// Takes the same short selector type used by SetURL and returns the control's string.
			ret = ocx.GetURL(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetCategory on the ocx.
		/// </summary>
        public virtual short GetCategory( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetCategory", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			ret = ocx.GetCategory(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetProtocol on the ocx.
		/// </summary>
        public virtual short GetProtocol( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetProtocol", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			ret = ocx.GetProtocol(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetQueue on the ocx.
		/// </summary>
        public virtual int GetQueue( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetQueue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetQueue(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SetQueue on the ocx.
		/// </summary>
        public virtual int SetQueue( short sType,  int lQueue)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetQueue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.SetQueue(sType, lQueue);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method Connect on the ocx.
		/// </summary>
        public virtual int Connect( short sType,  int bBlocking,  int lTimeOut)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Connect", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Blocking, timeout and type are passed straight through. How long this call takes
			// depends entirely on the ActiveX side.
			ret = ocx.Connect(sType, bBlocking, lTimeOut);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method Disconnect on the ocx.
		/// </summary>
        public virtual int Disconnect( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Disconnect", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The result is returned without interpretation, so callers must check it themselves.
			ret = ocx.Disconnect(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetConnectionStatus on the ocx.
		/// </summary>
        public virtual short GetConnectionStatus( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetConnectionStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			ret = ocx.GetConnectionStatus(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetBitrate on the ocx.
		/// </summary>
        public virtual int GetBitrate( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetBitrate", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetBitrate(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetPropertyBag on the ocx.
		/// </summary>
        public virtual string GetPropertyBag( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetPropertyBag", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			ret = ocx.GetPropertyBag(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetTotalFrames on the ocx.
		/// </summary>
        public virtual int GetTotalFrames( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTotalFrames", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetTotalFrames(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetTotalTime on the ocx.
		/// </summary>
        public virtual float GetTotalTime( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTotalTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			// A float cast, the same as the other time and rate getters.
			ret = (float)ocx.GetTotalTime(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetFrame on the ocx.
		/// </summary>
        public virtual int GetFrame( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetFrame", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetFrame(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetTime on the ocx.
		/// </summary>
        public virtual float GetTime( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			ret = (float)ocx.GetTime(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetHost on the ocx.
		/// </summary>
        public virtual string GetHost( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetHost", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			ret = ocx.GetHost(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetPort on the ocx.
		/// </summary>
        public virtual int GetPort( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetPort", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetPort(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetTunnelPort on the ocx.
		/// </summary>
        public virtual int GetTunnelPort( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTunnelPort", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetTunnelPort(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetWidth on the ocx.
		/// </summary>
        public virtual int GetWidth()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Takes no selector, unlike most getters above, and simply returns the control's
			// value.
			ret = ocx.GetWidth();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetHeight on the ocx.
		/// </summary>
        public virtual int GetHeight()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetHeight();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetFPS on the ocx.
		/// </summary>
        public virtual float GetFPS()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetFPS", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			// The cast to float fixes the public return type.
			ret = (float)ocx.GetFPS();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetPAR on the ocx.
		/// </summary>
        public virtual float GetPAR()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetPAR", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			// The cast to float fixes the public return type.
			ret = (float)ocx.GetPAR();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetMIMEType on the ocx.
		/// </summary>
        public virtual string GetMIMEType()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetMIMEType", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			ret = ocx.GetMIMEType();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetSamplesPerSecond on the ocx.
		/// </summary>
        public virtual int GetSamplesPerSecond()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSamplesPerSecond", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetSamplesPerSecond();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetSamplesPerFrame on the ocx.
		/// </summary>
        public virtual int GetSamplesPerFrame()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetSamplesPerFrame", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetSamplesPerFrame();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetBitsPerSample on the ocx.
		/// </summary>
        public virtual short GetBitsPerSample()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetBitsPerSample", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			// The short result comes back unconverted.
			ret = ocx.GetBitsPerSample();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetChannels on the ocx.
		/// </summary>
        public virtual short GetChannels()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetChannels", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			ret = ocx.GetChannels();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SeekIntraFrame on the ocx.
		/// </summary>
        public virtual int SeekIntraFrame( short sType,  int lFrame)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SeekIntraFrame", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The frame number is forwarded unvalidated; any out-of-range handling belongs to the
			// control.
			ret = ocx.SeekIntraFrame(sType, lFrame);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SeekTime on the ocx.
		/// </summary>
        public virtual int SeekTime( short sType,  float fTime)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SeekTime", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The float time is forwarded unvalidated.
			ret = ocx.SeekTime(sType, fTime);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetLoopingMode on the ocx.
		/// </summary>
        public virtual int GetLoopingMode( short nType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetLoopingMode", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.GetLoopingMode(nType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SetLoopingMode on the ocx.
		/// </summary>
        public virtual int SetLoopingMode( short nType,  int bLoopingMode)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetLoopingMode", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The looping flag is an int, passed through unchanged.
			ret = ocx.SetLoopingMode(nType, bLoopingMode);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetPlayBackRate on the ocx.
		/// </summary>
        public virtual float GetPlayBackRate( short nType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetPlayBackRate", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			ret = (float)ocx.GetPlayBackRate(nType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SetPlayBackRate on the ocx.
		/// </summary>
        public virtual int SetPlayBackRate( short nType,  float fPlayBackRate)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetPlayBackRate", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The rate is forwarded as given, so zero or negative values reach the control.
			ret = ocx.SetPlayBackRate(nType, fPlayBackRate);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method IsPaused on the ocx.
		/// </summary>
        public virtual int IsPaused( short nType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("IsPaused", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.IsPaused(nType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method Resume on the ocx.
		/// </summary>
        public virtual int Resume( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Resume", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = ocx.Resume(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method Pause on the ocx.
		/// </summary>
        public virtual int Pause( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Pause", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Same guarded passthrough as Resume and Step.
			ret = ocx.Pause(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method Step on the ocx.
		/// </summary>
        public virtual int Step( short sType)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Step", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The int result of Step is returned without interpretation.
			ret = ocx.Step(sType);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetFields on the ocx.
		/// </summary>
        public virtual short GetFields()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetFields", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			short ret;
			// The short result comes back unconverted.
			ret = ocx.GetFields();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetTextWidth on the ocx.
		/// </summary>
        public virtual float GetTextWidth( string bstrText)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTextWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			// Another method with the same name (this method has optional params).

			object[] _p = new object[] { bstrText, "", 10f,  0 ,0, 0, 0};
			// This short overload reaches the interface method by reflection instead of a direct
			// call. The argument array above fills the font name with "", the size with 10f and
			// all four style flags with 0. So GetTextWidth("abc") behaves like the seven-argument
			// overload called with "abc", "", 10, 0, 0, 0, 0.
			Type type = typeof(XVWDISPLAYLib.IVWDisplay);
			// Looking up by name alone only works while IVWDisplay declares a single public method
			// named GetTextWidth; a second one makes GetMethod throw AmbiguousMatchException.
			System.Reflection.MethodInfo mi = type.GetMethod("GetTextWidth");
			// Invoke returns the result boxed, and the cast unboxes it. If the COM call fails, its
			// exception arrives wrapped in TargetInvocationException rather than directly.
			float ret = (float) mi.Invoke(ocx, _p);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method GetTextWidth on the ocx.
		/// </summary>
        public virtual float GetTextWidth( string bstrText,  string bstrFontName,  float fFontSize,  int bBold,  int bItalic,  int bUnderline,  int bStrikeOut)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetTextWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			float ret;
			// Direct call with every argument supplied, so no reflection is involved and COM
			// errors arrive unwrapped.
			ret = (float)ocx.GetTextWidth(bstrText, bstrFontName, fFontSize, bBold, bItalic, bUnderline, bStrikeOut);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method AddText on the ocx.
		/// </summary>
        public virtual int AddText(string bstrText, float fX, float fY, short sTransparency, uint colBack, uint colText)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AddText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			// Another method with the same name (this method has optional params).

			object[] _p = new object[] { bstrText, fX, fY, sTransparency, colBack, colText, "", 10f,  0 ,0, 0, 0};
			// Same reflection pattern as the short GetTextWidth. The twelve-element array adds "",
			// 10f and four zeros after the six arguments given; the literals 10f and 0 box as
			// float and int.
			Type type = typeof(XVWDISPLAYLib.IVWDisplay);
			// As with GetTextWidth, this lookup needs a single method of this name on IVWDisplay.
			System.Reflection.MethodInfo mi = type.GetMethod("AddText");
			// Unboxes the boxed int result of the invoked method.
			int ret = (int) mi.Invoke(ocx, _p);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method AddText on the ocx.
		/// </summary>
        public virtual int AddText(string bstrText, float fX, float fY, short sTransparency, uint colBack, uint colText,  string bstrFontName,  float fFontSize,  int bBold,  int bItalic,  int bUnderline,  int bStrikeOut)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AddText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The full overload calls the interface directly with every argument, bypassing the
			// defaults the short form fills in.
			ret = (int)ocx.AddText(bstrText, fX, fY, sTransparency, colBack, colText, bstrFontName, fFontSize, bBold, bItalic, bUnderline, bStrikeOut);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method UpdateText on the ocx.
		/// </summary>
        public virtual int UpdateText( int lOsdId,  string bstrText,  float fX,  float fY,  short sTransparency,  uint colBack,  uint colText)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("UpdateText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			// Another method with the same name (this method has optional params).

			object[] _p = new object[] { lOsdId, bstrText, fX, fY, sTransparency, colBack, colText, "", 10f,  0 ,0, 0, 0};
			// Builds thirteen arguments, the id plus the six given followed by the same defaults
			// used by AddText, and invokes UpdateText by reflection.
			Type type = typeof(XVWDISPLAYLib.IVWDisplay);
			System.Reflection.MethodInfo mi = type.GetMethod("UpdateText");
			// Unboxes the int result. Exceptions thrown inside the call surface wrapped in
			// TargetInvocationException.
			int ret = (int) mi.Invoke(ocx, _p);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method UpdateText on the ocx.
		/// </summary>
        public virtual int UpdateText( int lOsdId,  string bstrText,  float fX,  float fY,  short sTransparency,  uint colBack,  uint colText,  string bstrFontName,  float fFontSize,  int bBold,  int bItalic,  int bUnderline,  int bStrikeOut)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("UpdateText", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Direct interface call with every argument supplied.
			ret = (int)ocx.UpdateText(lOsdId, bstrText, fX, fY, sTransparency, colBack, colText, bstrFontName, fFontSize, bBold, bItalic, bUnderline, bStrikeOut);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method AddPolygon on the ocx.
		/// </summary>
        public virtual int AddPolygon( int lCount, ref float pFloatArray,  uint col,  int bFillInside,  short sTransparency)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AddPolygon", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// pFloatArray is passed by reference, so the COM call receives a pointer to the
			// caller's float and any change it makes is visible after return. The count goes
			// alongside it unchecked.
			ret = (int)ocx.AddPolygon(lCount, ref pFloatArray, col, bFillInside, sTransparency);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method UpdatePolygon on the ocx.
		/// </summary>
        public virtual int UpdatePolygon( int lOsdId,  int lCount, ref float pFloatArray,  uint col,  int bFillInside,  short sTransparency)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("UpdatePolygon", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Same by-reference float passing as AddPolygon, plus the id of the element being
			// updated.
			ret = (int)ocx.UpdatePolygon(lOsdId, lCount, ref pFloatArray, col, bFillInside, sTransparency);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method RemoveOsd on the ocx.
		/// </summary>
        public virtual int RemoveOsd( int lOsdId)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RemoveOsd", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The id is forwarded unchecked; the control decides what an unknown id means.
			ret = (int)ocx.RemoveOsd(lOsdId);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method AddBitmap on the ocx.
		/// </summary>
        public virtual int AddBitmap( string bstrPath,  float fX,  float fY,  short sTransparency,  short sBitmapTransparencyType,  uint colorTransp)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("AddBitmap", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The path string and colors go to the control as given.
			ret = (int)ocx.AddBitmap(bstrPath, fX, fY, sTransparency, sBitmapTransparencyType, colorTransp);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method UpdateBitmap on the ocx.
		/// </summary>
        public virtual int UpdateBitmap( int lOsdId,  string bstrPath,  float fX,  float fY,  short sTransparency,  short sBitmapTransparencyType,  uint colorTransp)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("UpdateBitmap", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = (int)ocx.UpdateBitmap(lOsdId, bstrPath, fX, fY, sTransparency, sBitmapTransparencyType, colorTransp);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method LoadPicture on the ocx.
		/// </summary>
        public virtual int LoadPicture( int lPictureType,  string bstrURL)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("LoadPicture", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The picture type and URL are forwarded together unchanged.
			ret = (int)ocx.LoadPicture(lPictureType, bstrURL);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method CaptureScreen on the ocx.
		/// </summary>
        public virtual int CaptureScreen( string bstrPath,  string bstrName,  string bstrFormat,  short sBitsPerPel)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("CaptureScreen", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// All four capture arguments are forwarded unchanged, and the int result is returned.
			ret = (int)ocx.CaptureScreen(bstrPath, bstrName, bstrFormat, sBitsPerPel);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method PrintScreen on the ocx.
		/// </summary>
        public virtual int PrintScreen( int lDisplaySetup,  string bstrDocName)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("PrintScreen", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = (int)ocx.PrintScreen(lDisplaySetup, bstrDocName);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method SetMaster on the ocx.
		/// </summary>
        public virtual int SetMaster()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetMaster", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Takes no arguments; the int result comes straight from the control.
			ret = (int)ocx.SetMaster();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method RemoveMaster on the ocx.
		/// </summary>
        public virtual int RemoveMaster()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("RemoveMaster", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			ret = (int)ocx.RemoveMaster();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method IsMaster on the ocx.
		/// </summary>
        public virtual int IsMaster()
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("IsMaster", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Returns an int, not a bool, so callers compare it themselves.
			ret = (int)ocx.IsMaster();
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method IsSynchronized on the ocx.
		/// </summary>
        public virtual int IsSynchronized(out int plDeltaMs)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("IsSynchronized", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// The out parameter is filled by the COM call before this method returns, along with
			// the int result.
			ret = (int)ocx.IsSynchronized(out plDeltaMs);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method ExtractInteger on the ocx.
		/// </summary>
        public virtual int ExtractInteger( string bstrParameter,  string bstrParams)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ExtractInteger", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			int ret;
			// Same parameter pair as ExtractBoolean and ExtractNumber, returning an int.
			ret = ocx.ExtractInteger(bstrParameter, bstrParams);
				
			return ret;
        }
				
		/// <summary>
		/// Invokes method ExtractString on the ocx.
		/// </summary>
        public virtual string ExtractString( string bstrParameter,  string bstrParams)
        {
			if(ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ExtractString", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			
			string ret;
			// Same parameter pair as the other Extract methods, returning the string unchanged.
			ret = ocx.ExtractString(bstrParameter, bstrParams);
				
			return ret;
        }
				

		#endregion
		
		#region Consumption support methods
		/// <summary>
		/// AxHost override that sets up event delivery. It passes ocx, so it relies on
		/// AttachInterfaces having already set that field.
		/// </summary>
		protected override void CreateSink()
		{
			// Any failure, such as a null ocx or an object without the _IVWDisplayEvents
			// connection point, is swallowed. The control still works for calls, but none of the
			// events above ever fire.
			try
			{
				//Create an instance of the event multicaster class.
				eventMulticaster = new AxVWDisplayEventMulticaster(this);

				//Add a listener for the "_IVWDisplayEvents" interface.
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(XVWDISPLAYLib._IVWDisplayEvents));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// AxHost override that tears down the event connection made in CreateSink.
		/// </summary>
		protected override void DetachSink()
		{
			// If CreateSink failed, cookie is still unset and Disconnect throws; the catch absorbs
			// this so teardown continues quietly.
			try
			{
				//Remove the listener for the "_IVWDisplayEvents" interface.
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// AxHost override that binds ocx once the ActiveX instance exists. Everything else in this
		/// class depends on it succeeding.
		/// </summary>
		protected override void AttachInterfaces()
		{
			// If GetOcx returns an object that does not implement IVWDisplay, the cast throws and
			// the exception is swallowed. ocx then stays null, so every later property or method
			// call throws InvalidActiveXStateException instead.
			try
			{
				//Attach the "IVWDisplay" interface to the ocx.
				ocx = (XVWDISPLAYLib.IVWDisplay)GetOcx();
			}
			catch (Exception)
			{
			}
		}
		#endregion

	}//end of root class
}//end of namespace AxXVWDISPLAYLib
