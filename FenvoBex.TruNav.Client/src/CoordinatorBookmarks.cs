/*
 * Keeps bookmarks in memory, per camera id, for this session. They are fed by the controller and
 * viewer bookmark events that the constructor subscribes to. Adding and editing ask for the title
 * through FormEditText and change nothing if the dialog is cancelled. Every change then pushes the
 * camera's whole list back to the timeline through TimelineBookmarkUpdate. BookmarksGet returns a
 * filtered, sorted list for a time range, and the delete overloads drop one camera's list or those
 * of every camera on a device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Bookmarks of the cameras for this session: added, edited and deleted from the timeline and
    /// the video players, shown on the timeline and stored with exported clips.
    /// </summary>
    public class CoordinatorBookmarks
    {
        /// <summary>
        /// Keyed by Camera.Id. Lists are created on demand by Get, so a missing key simply means
        /// that camera has no bookmarks yet.
        /// </summary>
        private readonly Dictionary<int, List<BookmarkInfo>> _bookmarks = new Dictionary<int, List<BookmarkInfo>>();

        public CoordinatorBookmarks()
        {
            Builder.CoordinatorController.BookmarkAdd += CoordinatorController_BookmarkAdd;
            Builder.CoordinatorController.BookmarkEdit += CoordinatorController_BookmarkEdit;
            Builder.CoordinatorController.BookmarkDelete += CoordinatorController_BookmarkDelete;
            Builder.CoordinatorController.BookmarkPlay += CoordinatorController_BookmarkPlay;
            // Bookmarks added from a video player go through the same handler as those added from
            // the timeline.
            Builder.CoordinatorViewer.VideoPlayerBookmarkAdd += CoordinatorController_BookmarkAdd;
        }

        /// <summary>
        /// For a camera not seen before, Get stores a new empty list. Callers can therefore add to
        /// or remove from the returned list directly, and the change is kept.
        /// </summary>
        private List<BookmarkInfo> Get(Camera camera)
        {
            List<BookmarkInfo> bookmarks;
            if (!_bookmarks.TryGetValue(camera.Id, out bookmarks))
            {
                bookmarks = new List<BookmarkInfo>();
                _bookmarks[camera.Id] = bookmarks;
            }
            return bookmarks;
        }

        public List<BookmarkInfo> BookmarksGet(Camera camera, DateTime startTime, DateTime endTime)
        {
            // Both ends of the range are inclusive and the result is sorted by ascending time. It
            // is a new list holding the same BookmarkInfo objects, and calling it for an unknown
            // camera leaves an empty entry stored.
            return Get(camera).Where(b => b.Timestamp >= startTime && b.Timestamp <= endTime).OrderBy(b => b.Timestamp).ToList();
        }

        public void BookmarksDelete(Camera camera)
        {
            _bookmarks.Remove(camera.Id);
        }

        public void BookmarksDelete(Device device)
        {
            foreach (Camera camera in device.Cameras)
                BookmarksDelete(camera);
        }

        public void TimelineBookmarkUpdate(Camera camera)
        {
            Builder.CoordinatorController.TimelineBookmarkAdd(camera, Get(camera), false);
        }

        private void CoordinatorController_BookmarkAdd(Video video, DateTime bookmarkTime)
        {
            // The proposed title is the camera's title followed by the bookmark time.
            FormEditText form = new FormEditText { TextToEdit = string.Format("{0} {1}", video.Camera.Title, bookmarkTime) };
            if (form.ShowDialog(Builder.FormMain) != System.Windows.Forms.DialogResult.OK)
                return;
            Get(video.Camera).Add(new BookmarkInfo { Title = form.TextToEdit, Timestamp = bookmarkTime, Notes = string.Empty });
            TimelineBookmarkUpdate(video.Camera);
        }

        private void CoordinatorController_BookmarkEdit(Video video, BookmarkInfo bookmark)
        {
            FormEditText form = new FormEditText { TextToEdit = bookmark.Title };
            if (form.ShowDialog(Builder.FormMain) != System.Windows.Forms.DialogResult.OK)
                return;
            bookmark.Title = form.TextToEdit;
            TimelineBookmarkUpdate(video.Camera);
        }

        /// <summary>
        /// Plays the selected tile's camera from the bookmark's time.
        /// </summary>
        private void CoordinatorController_BookmarkPlay(Camera camera, DateTime bookmarkTime)
        {
            Builder.CoordinatorController.Playback(bookmarkTime);
        }

        private void CoordinatorController_BookmarkDelete(Camera camera, BookmarkInfo bookmark)
        {
            // If the bookmark is not in the list nothing is removed, but the timeline is refreshed
            // anyway.
            Get(camera).Remove(bookmark);
            TimelineBookmarkUpdate(camera);
        }
    }
}
