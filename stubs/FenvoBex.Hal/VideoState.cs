// Stand-in for the device layer FenvoBex.Hal's VideoState (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum VideoState
    {
        Blank,
        Closed,
        Connected,
        Failed,
        Fatal,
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
        RecordingLocally,
        Stopped,

        // The test fixture's names for the same states, paired as its Play button and the
        // client's controller treat them: Live is paused live video that Play shows again.
        Live = LiveVideoPause,
        Playing = Playback,
        Rewind = PlaybackRewind,
        FastForward = PlaybackFastForward,
        Started = PlaybackPause,
        Resumed = PlaybackStopped,
        Rendering = PlaybackFrameStep,
    }
}
