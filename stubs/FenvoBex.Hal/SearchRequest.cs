// Stand-in for the device layer FenvoBex.Hal's SearchRequest: what to look for on a device's disks.
using System;
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class SearchRequest
    {
        public SearchRequest()
        {
            CameraNumbers = new List<int>();
            EventTypes = new List<SearchRequestType>();
        }

        public List<int> CameraNumbers { get; private set; }
        public List<SearchRequestType> EventTypes { get; private set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool UseCachedData { get; set; }
    }
}
