// Stand-in for the interop type of the VWDisplay ActiveX video display control (a COM renderer
// that Mono cannot host): the control's dispatch interface, with the members AxVWDisplay calls.
// Declarations only; nothing here implements it.
namespace XVWDISPLAYLib
{
	/// <summary>
	/// Carries no ComImport, Guid or DispId attributes, which the type-library import of this
	/// dispatch interface has.
	/// </summary>
	public interface IVWDisplay
	{
		int AcceptDragAndDrop { get; set; }
		int VideoMode { get; }
		int GDIMode { get; }
		float ZoomLeft { get; set; }
		float ZoomTop { get; set; }
		float ZoomRight { get; set; }
		float ZoomBottom { get; set; }
		int Fullscreen { get; set; }
		int AspectRatio { get; set; }
		int PixelShaderVersion { get; }
		int DeinterlacingMode { get; }
		uint BackColor { get; set; }
		int AutoDecoderSize { get; set; }
		int DecoderSize { get; set; }

		int ExtractBoolean(string bstrParameter, string bstrParams);
		float ExtractNumber(string bstrParameter, string bstrParams);
		int ExtractInteger(string bstrParameter, string bstrParams);
		string ExtractString(string bstrParameter, string bstrParams);
		string Diagnose(string bstrInput);
		int GetLastError();
		string GetErrorText(int lErrorCode);
		int FreezeEvents(int bFreeze);
		void FreezeEventId(int lEventId, int bFreeze);
		short GetURLType(string bstrURL);
		int SetURL(short sType, string bstrURL);
		string GetURL(short sType);
		short GetCategory(short sType);
		short GetProtocol(short sType);
		int GetQueue(short sType);
		int SetQueue(short sType, int lQueue);
		int Connect(short sType, int bBlocking, int lTimeOut);
		int Disconnect(short sType);
		short GetConnectionStatus(short sType);
		int GetBitrate(short sType);
		string GetPropertyBag(short sType);
		int GetTotalFrames(short sType);
		float GetTotalTime(short sType);
		int GetFrame(short sType);
		float GetTime(short sType);
		string GetHost(short sType);
		int GetPort(short sType);
		int GetTunnelPort(short sType);
		int GetWidth();
		int GetHeight();
		float GetFPS();
		float GetPAR();
		string GetMIMEType();
		int GetSamplesPerSecond();
		int GetSamplesPerFrame();
		short GetBitsPerSample();
		short GetChannels();
		int SeekIntraFrame(short sType, int lFrame);
		int SeekTime(short sType, float fTime);
		int GetLoopingMode(short nType);
		int SetLoopingMode(short nType, int bLoopingMode);
		float GetPlayBackRate(short nType);
		int SetPlayBackRate(short nType, float fPlayBackRate);
		int IsPaused(short nType);
		int Resume(short sType);
		int Pause(short sType);
		int Step(short sType);
		short GetFields();
		float GetTextWidth(string bstrText, string bstrFontName, float fFontSize, int bBold, int bItalic, int bUnderline, int bStrikeOut);
		int AddText(string bstrText, float fX, float fY, short sTransparency, uint colBack, uint colText, string bstrFontName, float fFontSize, int bBold, int bItalic, int bUnderline, int bStrikeOut);
		int UpdateText(int lOsdId, string bstrText, float fX, float fY, short sTransparency, uint colBack, uint colText, string bstrFontName, float fFontSize, int bBold, int bItalic, int bUnderline, int bStrikeOut);
		int AddPolygon(int lCount, ref float pFloatArray, uint col, int bFillInside, short sTransparency);
		int UpdatePolygon(int lOsdId, int lCount, ref float pFloatArray, uint col, int bFillInside, short sTransparency);
		int RemoveOsd(int lOsdId);
		int AddBitmap(string bstrPath, float fX, float fY, short sTransparency, short sBitmapTransparencyType, uint colorTransp);
		int UpdateBitmap(int lOsdId, string bstrPath, float fX, float fY, short sTransparency, short sBitmapTransparencyType, uint colorTransp);
		int LoadPicture(int lPictureType, string bstrURL);
		int CaptureScreen(string bstrPath, string bstrName, string bstrFormat, short sBitsPerPel);
		int PrintScreen(int lDisplaySetup, string bstrDocName);
		int SetMaster();
		int RemoveMaster();
		int IsMaster();
		int IsSynchronized(out int plDeltaMs);
	}
}
