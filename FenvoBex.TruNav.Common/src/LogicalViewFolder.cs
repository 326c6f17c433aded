namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// View folder; a FolderId of -1 means unsaved or root.
    /// </summary>
    public class LogicalViewFolder
    {
        public int FolderId = -1;
        public string Title;
        public LogicalViewFolder Parent;

        public LogicalViewFolder()
        { }

        /// <summary>
        /// Constructor to only copy fields needed for a reference - because of LogicalViewFolder () has circular references we cannot serialize it across the LAN.
        /// </summary>
        public LogicalViewFolder(LogicalViewFolder viewFolder)
        {
            FolderId = viewFolder.FolderId;
            Title = viewFolder.Title;
            // The copy holds only the parent's id, and -1 stands for a root folder.
            Parent = new LogicalViewFolder();
            Parent.FolderId = viewFolder.Parent != null ? viewFolder.Parent.FolderId : -1;
        }
    }
}
