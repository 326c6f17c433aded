/*
 * Plain classes that XmlSerializer maps to and from XML: frame rates and resolution maps with bit
 * rates, recorders with models and encoding types, quality types, and camera models with their
 * maximum resolution and frame rate. StorageInfo also gives a cached view of the resolution maps
 * that support a sub-stream.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DeviceManager
{
	public class StorageInfo
	{
		private List<ResolutionMap> _supportedSubStreamsMappingList = new List<ResolutionMap>();

		/// <summary>
		/// Serialized inside a wrapper element, with each entry as a FrameRate child element.
		/// </summary>
		[XmlArrayItem("FrameRate")]
		public List<string> FrameRates = new List<string>();

		/// <summary>
		/// Serialized as repeated ResolutionMap elements with no wrapper element.
		/// </summary>
		[XmlElement("ResolutionMap")]
		public List<ResolutionMap> ResolutionMaps = new List<ResolutionMap>();

		public List<ResolutionMap> SupportedSubStreams
		{
			get
			{
				// The filtered list is built on first use and reused afterwards, so maps added to
				// ResolutionMaps later are not picked up. If no map supports a sub-stream, the
				// list is rebuilt on every read.
				if (_supportedSubStreamsMappingList.Count > 0)
					return _supportedSubStreamsMappingList;

				// Fill the list and return it.
				foreach (ResolutionMap map in ResolutionMaps)
				{
					if (map.SupportsSubStream)
						_supportedSubStreamsMappingList.Add(map);
				}
				return _supportedSubStreamsMappingList;
			}
		}
	}

	public class ResolutionMap
	{
		public string Resolution { get; set; }

		public bool SupportsSubStream;
		
		[XmlArrayItem("BitRate")]
		public List<int> BitRates = new List<int>();
	}

    public class RecordersData
    {
        /// <summary>
        /// XmlElement makes Recorder entries repeat directly under RecordersData, without a
        /// wrapper.
        /// </summary>
        [XmlElement("Recorder")]
        public List<Recorder> Recorders = new List<Recorder>();

        [XmlElement("Quality")]
        public Quality Quality = new Quality();
    }

    public class Recorder
    {
        public string Title { get; set; }

        [XmlElement("Model")]
        public List<Model> Models = new List<Model>();

        [XmlElement("VideoEncodingType")]
        public List<string> VideoEncodingTypes = new List<string>();

        public RecorderType Type;
        public bool SupportsSubStream;
        public int MaxMbpsPerChannel;
        public bool Raid;
    }

    public class Model
    {
        public int ChannelsCount;
        public int MaxMbpsSupported;
    }

    public class Quality
    {
        [XmlElement("QualityType")]
        public List<string> QualityTypes = new List<string>();
    }

    public class CamerasData
    {
        [XmlElement("Camera")]
        public List<Camera> Cameras = new List<Camera>();
    }

    public class Camera
    {
        [XmlElement("Model")]
        public List<string> Model = new List<string>();

        public string MaxResolution;
        public string MaxFrameRate;
    }
}
