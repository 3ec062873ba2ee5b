/*
 * Shape kinds; Shape.InitializeShape picks circle, square or triangle as eShapeCircle (4) plus 0
 * to 2.
 */
namespace RalleNix
{
    enum eShape
    {
        eShapeNone = -1,
        eShapeNumber,
        eShapeLetter,
        eShapeAlphaNumeric,
        eShapePolygon,
        eShapeCircle,
        eShapeSquare,
        eShapeTriangle,
        eShapeRectangle,
        eShapeStar,
        eShapeMax
    }
}
