/*
 * Carries the DropFiles callback's bstrFiles string as one field, and declares the handler
 * delegate taking it.
 */
namespace AxXVWDISPLAYLib
{
	public class _IVWDisplayEvents_DropFilesEvent
	{
		public string bstrFiles;

		public _IVWDisplayEvents_DropFilesEvent(string bstrFiles)
		{
			this.bstrFiles = bstrFiles;
		}
	}

	public delegate void _IVWDisplayEvents_DropFilesEventHandler(object sender, _IVWDisplayEvents_DropFilesEvent e);
}
