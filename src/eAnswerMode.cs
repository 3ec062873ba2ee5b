/*
 * Answer modes, bracketed by a None value (-1) and a Max count.
 */
namespace RalleNix
{
    enum eAnswerMode
    {
        eAnswerModeNone = -1,
        eAnswerModeSingle,
        eAnswerModeFull,
        eAnswerModeMax
    }
}
