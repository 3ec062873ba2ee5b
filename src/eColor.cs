/*
 * Colour choices from Blue (0) to White (4), bracketed by None and Max.
 */
namespace RalleNix
{
    enum eColor
    {
        eColorNone = -1,
        eColorBlue,
        eColorGreen,
        eColorRed,
        eColorPink,
        eColorWhite,
        eColorMax
    }
}
