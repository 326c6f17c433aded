// Stand-in for the device layer FenvoBex.Hal's VideoState (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum VideoState
    {
        Blank,
        Closed,
        Connected,
        Failed,
        FastForward,
        Fatal,
        Live,
        LiveVideo,
        LiveVideoPause,
        LocalFileRecording,
        LocalRecordingInProgress,
        NoVideo,
        None,
        Playback,
        PlaybackFastForward,
        PlaybackFrameStep,
        PlaybackPause,
        PlaybackRewind,
        PlaybackStopped,
        Playing,
        RecordingLocally,
        Rendering,
        Resumed,
        Rewind,
        Started,
        Stopped,
    }
}
