// Stand-in for the device layer FenvoBex.Hal's VideoFileTag: the bookmarks kept with an exported video
// file, in "<file>.bookmarks.xml" beside it.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FenvoBex.Hal
{
    public class VideoFileTag
    {
        private string _path;
        private List<BookmarkInfo> _bookmarks = new List<BookmarkInfo>();

        public void LoadFromFile(string videoFilePath)
        {
            _path = videoFilePath + ".bookmarks.xml";
            _bookmarks = new List<BookmarkInfo>();
            if (File.Exists(_path))
            {
                using (FileStream stream = File.OpenRead(_path))
                {
                    _bookmarks = (List<BookmarkInfo>)new XmlSerializer(typeof(List<BookmarkInfo>)).Deserialize(stream);
                }
            }
        }

        public List<BookmarkInfo> GetBookmarks()
        {
            return _bookmarks;
        }

        public void SaveBookmarks(List<BookmarkInfo> bookmarks)
        {
            _bookmarks = bookmarks;
            using (FileStream stream = File.Create(_path))
            {
                new XmlSerializer(typeof(List<BookmarkInfo>)).Serialize(stream, bookmarks);
            }
        }
    }
}
