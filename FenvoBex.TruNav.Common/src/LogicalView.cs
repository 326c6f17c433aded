/*
 * Named view of cameras inside a logical view folder, with a helper that writes the camera ids as
 * a small XML fragment.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class LogicalView
    {
        public List<Camera> CameraList;
        public string Title;
        public LogicalViewFolder Parent;
        public int Id = -1;

        public LogicalView()
        {
            CameraList = new List<Camera>();
        }

        /// <summary>
        /// Constructor to only copy fields needed for a reference
        /// </summary>
        public LogicalView(LogicalViewFolder viewFolder)
        {
            // Only the parent folder's FolderId is copied into a new folder object; CameraList is
            // not created in this form and stays null, and Id stays -1.
            Parent = new LogicalViewFolder();
            Parent.FolderId = viewFolder.FolderId;
        }

        /// <summary>
        /// Returns xml representation of camera list
        /// </summary>
        public string CameraListToXml()
        {
            // An empty list gives an empty string rather than an empty Cameras element; cameras
            // with ids 3 and 7 give <Cameras><Camera>3</Camera><Camera>7</Camera></Cameras>.
            if (CameraList.Count == 0)
            {
                return String.Empty;
            }
            else
            {
                var strBuilder = new StringBuilder();
                strBuilder.Append("<Cameras>");
                foreach (var camera in CameraList)
                {
                    strBuilder.AppendFormat("<Camera>{0}</Camera>",camera.Id);
                }
                strBuilder.Append("</Cameras>");
                return strBuilder.ToString();
            }
        }
    }
}
