/*
 * Fixed limits; Shape.Clone sizes its copied vertex array with eVerticesMax (20).
 */
namespace RalleNix
{
    enum eMaximums
    {
        eSpritesCreatedMax = 10,
        eSpritesChosenMax = 15,
        eSpritesDisplayedMax = 15,
        eVerticesMax = 20,
        eCircleVerticesMax = 50,
        eShapeTypeMax = 4
    }
}
