/*
 * Website entry placed in a folder tree through Parent, with an Id of -1 until one is assigned.
 */
namespace FenvoBex.TruNav.Common
{
    public class Website
    {
        public WebsiteFolder Parent;
        public int Id = -1;
        public string Url;
        public string Title;
        public bool IsOpen;
        public bool HasPermission;
    }
}
