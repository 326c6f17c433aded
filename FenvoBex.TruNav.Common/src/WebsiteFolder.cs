/*
 * Website folder node in a tree, linked upward through Parent, with a permission flag.
 */
namespace FenvoBex.TruNav.Common
{
    public class WebsiteFolder
    {
        public WebsiteFolder Parent;
        public int Id = -1;
        public string Title;
        public bool HasPermissions;

        public WebsiteFolder()
        {
        }

        /// <summary>
        /// Copies Id and Title but replaces Parent with a stub holding only the parent's Id, or -1
        /// if there is none. HasPermissions is not copied and stays false.
        /// </summary>
        public WebsiteFolder(WebsiteFolder websiteFolder)
        {
            Id = websiteFolder.Id;
            Title = websiteFolder.Title;
            Parent = new WebsiteFolder();
            Parent.Id = websiteFolder.Parent != null ? websiteFolder.Parent.Id : -1;
        }
    }
}
