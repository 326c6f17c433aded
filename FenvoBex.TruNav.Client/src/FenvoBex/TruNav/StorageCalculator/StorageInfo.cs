/*
 * XML-serialized frame-rate and resolution data; SupportedSubStreams gives only the resolution
 * maps that allow a sub-stream.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.StorageCalculator
{
    public class StorageInfo
    {
        public StorageInfo()
        {
            _supportedSubStreamsMappingList = new List<ResolutionMap>();
        }

        /// <summary>
        /// XmlArrayItem keeps a wrapping element, so the frame rates appear as FrameRate items
        /// inside a single FrameRates element.
        /// </summary>
        [XmlArrayItem("FrameRate")]
        public List<string> FrameRates = new List<string>();

        [XmlElement("ResolutionMap")]
        public List<ResolutionMap> ResolutionMaps = new List<ResolutionMap>();

        private List<ResolutionMap> _supportedSubStreamsMappingList;

        /// <summary>
        /// The list is filled from ResolutionMaps on first read and then cached. While no map
        /// supports a sub-stream the cache stays empty and every read rescans. Once it is filled,
        /// later changes to ResolutionMaps are not seen.
        /// </summary>
        public List<ResolutionMap> SupportedSubStreams
        {
            get
            {
                if (_supportedSubStreamsMappingList.Count > 0)
                {
                    return _supportedSubStreamsMappingList;
                }

                foreach (var map in ResolutionMaps)
                {
                    if (map.SupportsSubStream)
                    {
                        _supportedSubStreamsMappingList.Add(map);
                    }

                }
                return _supportedSubStreamsMappingList;
            }
        }
    }

    public class ResolutionMap
    {
        public string Resolution { set; get; }

        [XmlArrayItem("BitRate")]
        public List<int> BitRates = new List<int>();
        public bool SupportsSubStream;
    }
}
