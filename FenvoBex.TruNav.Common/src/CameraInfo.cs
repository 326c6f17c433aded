/*
 * Per-camera metadata: who changed it and when, permission, licence and hot-tile flags, settings,
 * and analysis search results kept per day with the list of days covered.
 */
using System;
using System.Collections.Generic;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class CameraInfo
    {
        public string ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public bool HasPermissions { get; set; }
        public bool IsLicensed { get; set; }
        public bool IsHotTile { get; set; }
        public DateTime CameraAnalysisRequestedDay; // the day we are requesting in this moment
        public DateTime CameraAnalysisRequesteTimeStamp; // timestamp of the last request
        public CameraSettings Settings;

        /// <summary>
        /// Keyed by day and created empty with the object, as is the days list below.
        /// </summary>
        public Dictionary<DateTime, List<SearchResult>> CameraAnalysisData = new Dictionary<DateTime, List<SearchResult>>();
        public List<DateTime> CameraAnalysisDaysRange = new List<DateTime>();
    }
}
