/*
 * Audio states, enabled or muted, bracketed by None and Max values.
 */
namespace RalleNix
{
    enum eAudioState
    {
        eAudioStateNone = -1,
        eAudioStateEnabled,
        eAudioStateMute,
        eAudioStateMax
    }
}
