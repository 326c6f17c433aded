namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// A saved tile layout. Id -1 means not yet stored, and Settings is never null on a new
    /// instance.
    /// </summary>
    public class CustomView
    {
        public int Id = -1;
        public string Title = string.Empty;
        public bool IsPublic;
        public CustomViewSettings Settings = new CustomViewSettings();
    }
}
