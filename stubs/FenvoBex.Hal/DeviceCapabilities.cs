// Stand-in for the device layer FenvoBex.Hal's DeviceCapabilities: what a device type can do. The
// simulated recorder types (HalFacade.SupportedDeviceTypes) can do what the simulator answers; any
// other type gets the empty set.
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class DeviceCapabilities
    {
        public DeviceCapabilities()
        {
            ConfigurationFileExtension = new List<string>();
            ExportedVideoFileExtensions = new string[0];
            LiveBandwidthsKbps = new int[0];
            PlaybackBandwidthsKbps = new int[0];
            PlaybackPlaySpeeds = new float[] { 1f };
            PlaybackFastForwardSpeeds = new float[0];
            PlaybackRewindSpeeds = new float[0];
            PlaybackFastForwardSpeedsFromFile = new float[0];
            PlaybackRewindSpeedsFromFile = new float[0];
            MaxTitleLength = 32;
            MaxUserNameLength = 32;
            MaxPasswordLength = 16;
        }

        public bool IsDvr { get; set; }
        public bool IsNvr { get; set; }
        public bool IsHybrid { get; set; }
        public bool IsEncoder { get; set; }
        public bool VStream { get; set; }
        public decimal DefaultPort { get; set; }
        public bool PasswordIsOptional { get; set; }
        public bool UsernameIsOptional { get; set; }
        public int MaxTitleLength { get; set; }
        public int MaxUserNameLength { get; set; }
        public int MaxPasswordLength { get; set; }
        public int MaxCommandControlConnections { get; set; }
        public int MaxLiveConnectionsPerDevice { get; set; }
        public int MaxPlaybackConnectionsPerDevice { get; set; }
        public int MaxVideoConnectionsPerCamera { get; set; }
        public int MaxVideoConnectionsPerDevice { get; set; }
        public int AudioInputs { get; set; }
        public int AudioOutputs { get; set; }
        public int LiveStreams { get; set; }
        public int PlaybackStreams { get; set; }
        public int[] LiveBandwidthsKbps { get; set; }
        public int[] PlaybackBandwidthsKbps { get; set; }
        public bool LiveLocalRecording { get; set; }
        public bool SupportsMultiStream { get; set; }
        public bool PlaybackSynchronous { get; set; }
        public bool PlaybackPlay { get; set; }
        public bool PlaybackPause { get; set; }
        public bool PlaybackSeek { get; set; }
        public bool PlaybackFastForward { get; set; }
        public bool PlaybackFastForwardFromFile { get; set; }
        public bool PlaybackRewind { get; set; }
        public bool PlaybackRewindFromFile { get; set; }
        public bool PlaybackFrameNext { get; set; }
        public bool PlaybackFrameNextFromFile { get; set; }
        public bool PlaybackFramePrevious { get; set; }
        public bool PlaybackFramePreviousFromFile { get; set; }
        public float[] PlaybackPlaySpeeds { get; set; }
        public int PlaybackPlaySpeedsDefaultIndex { get; set; }
        public float[] PlaybackFastForwardSpeeds { get; set; }
        public int PlaybackFastForwardSpeedsDefaultIndex { get; set; }
        public float[] PlaybackFastForwardSpeedsFromFile { get; set; }
        public int PlaybackFastForwardSpeedsFromFileDefaultIndex { get; set; }
        public float[] PlaybackRewindSpeeds { get; set; }
        public int PlaybackRewindSpeedsDefaultIndex { get; set; }
        public float[] PlaybackRewindSpeedsFromFile { get; set; }
        public int PlaybackRewindSpeedsFromFileDefaultIndex { get; set; }
        public bool CameraAnalysis { get; set; }
        public bool DiskAnalysis { get; set; }
        public bool Search { get; set; }
        public bool Diagnostics { get; set; }
        public bool Reboot { get; set; }
        public bool FirmwareUpgrade { get; set; }
        public bool ConfigurationGet { get; set; }
        public bool ConfigurationSet { get; set; }
        public bool ConfigurationFactoryDefaults { get; set; }
        public bool ConfigurationFileDownload { get; set; }
        public bool ConfigurationFileUpload { get; set; }
        public List<string> ConfigurationFileExtension { get; set; }
        public bool ConfigurationByWebPageOnly { get; set; }
        public bool LosesVideoAfterConfigurationChanged { get; set; }
        public bool SupportsConfiguration { get; set; }
        public bool SupportsEncoder { get; set; }
        public bool SupportNetworkStatistics { get; set; }
        public bool RequiresNotificationPolling { get; set; }
        public bool ExportVideo { get; set; }
        public bool ExportVideoFromDevice { get; set; }
        public bool ExportSnapshot { get; set; }
        public bool ExportSnapshotLive { get; set; }
        public bool ExportSnapshotsFromDevice { get; set; }
        public bool ExportSnapshotsFromFile { get; set; }
        public string[] ExportedVideoFileExtensions { get; set; }
        public PosMode PosMode { get; set; }
        public bool PtzPan { get; set; }
        public int PtzPresets { get; set; }
        public int PtzSpeedDefault { get; set; }
        public int PtzSpeedMax { get; set; }
        public bool SupportsPtz { get; set; }
        public bool SupportsQuality { get; set; }
        public bool SupportsRotation { get; set; }
        public bool SupportsMotionDetectionEvent { get; set; }
        public bool VideoFormatH264 { get; set; }
        public bool VideoFormatMotionJpeg { get; set; }
        public bool VideoFormatMpeg4Part2 { get; set; }
        public bool VideoResolutionMegaPixel { get; set; }
        public bool VideoResolutionNtsc { get; set; }
        public bool VideoResolutionPal { get; set; }

        /// <summary>
        /// The capabilities of a device type: the simulated recorder types answer everything the
        /// simulator does, any other type nothing.
        /// </summary>
        public static DeviceCapabilities ForType(DeviceType type)
        {
            DeviceCapabilities c = new DeviceCapabilities();
            bool camera = type == DeviceType.HikCamera || type == DeviceType.HikEncoder;
            bool recorder = type == DeviceType.HikNvr || type == DeviceType.HikDvr;
            if (!camera && !recorder)
            {
                return c;
            }

            c.IsNvr = type == DeviceType.HikNvr;
            c.IsDvr = type == DeviceType.HikDvr;
            c.IsEncoder = type == DeviceType.HikEncoder;
            // Encoders are attached to a network recorder.
            c.SupportsEncoder = c.IsNvr;
            c.DefaultPort = 8000;
            c.MaxCommandControlConnections = 4;
            c.MaxLiveConnectionsPerDevice = 64;
            // The simulated DVR serves few playbacks at once, so its connections are leased.
            c.MaxPlaybackConnectionsPerDevice = c.IsDvr ? 2 : 16;
            c.MaxVideoConnectionsPerCamera = 8;
            c.MaxVideoConnectionsPerDevice = 64;
            c.LiveStreams = 2;
            // Every simulated camera sends sound.
            c.AudioInputs = 1;
            c.PlaybackStreams = 1;
            c.SupportsMultiStream = true;
            c.LiveBandwidthsKbps = new int[] { 256, 2048 };
            c.PlaybackBandwidthsKbps = new int[] { 256, 2048 };
            c.LiveLocalRecording = true;
            c.PlaybackPlay = c.PlaybackPause = c.PlaybackSeek = true;
            c.PlaybackFastForward = c.PlaybackRewind = c.PlaybackFrameNext = c.PlaybackFramePrevious = true;
            c.PlaybackFastForwardFromFile = c.PlaybackRewindFromFile = true;
            c.PlaybackFrameNextFromFile = c.PlaybackFramePreviousFromFile = true;
            c.PlaybackPlaySpeeds = new float[] { 0.25f, 0.5f, 1f, 2f, 4f };
            c.PlaybackPlaySpeedsDefaultIndex = 2;
            c.PlaybackFastForwardSpeeds = c.PlaybackFastForwardSpeedsFromFile = new float[] { 2f, 4f, 8f, 16f };
            c.PlaybackRewindSpeeds = c.PlaybackRewindSpeedsFromFile = new float[] { 2f, 4f, 8f, 16f };
            c.CameraAnalysis = c.Search = c.Diagnostics = c.Reboot = c.FirmwareUpgrade = true;
            c.SupportNetworkStatistics = true;
            c.DiskAnalysis = recorder;
            c.ConfigurationGet = c.ConfigurationSet = c.ConfigurationFactoryDefaults = true;
            c.ConfigurationFileDownload = c.ConfigurationFileUpload = true;
            c.ConfigurationFileExtension = new List<string> { "xml" };
            c.SupportsConfiguration = true;
            c.ExportVideo = c.ExportVideoFromDevice = true;
            c.ExportSnapshot = c.ExportSnapshotLive = c.ExportSnapshotsFromDevice = c.ExportSnapshotsFromFile = true;
            c.ExportedVideoFileExtensions = new string[] { "simv" };
            c.PtzPan = c.SupportsPtz = true;
            c.PtzPresets = 16;
            c.PtzSpeedDefault = 4;
            c.PtzSpeedMax = 7;
            c.VideoFormatMotionJpeg = true;
            c.VideoResolutionNtsc = c.VideoResolutionPal = true;
            return c;
        }
    }
}
