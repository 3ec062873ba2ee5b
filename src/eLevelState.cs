/*
 * Level outcomes, correct, incorrect or waiting, bracketed by None and Max.
 */
namespace RalleNix
{
    enum eLevelState
    {
        eLevelStateNone = -1,
        eLevelStateCorrect,
        eLevelStateIncorrect,
        eLevelStateWait,
        eLevelStateMax
    }
}
