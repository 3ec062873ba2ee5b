/*
 * Game progress modes, manual or automatic, bracketed by None and Max values.
 */
namespace RalleNix
{
    enum eGameMode
    {
        eGameModeNone = -1,
        eGameModeManualProgress,
        eGameModeAutoProgress,
        eGameModeMax
    }
}
