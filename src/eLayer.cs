/*
 * Z-order values for child nodes; Shape draws outlines on eLayerItem and its labels and cross on
 * eLayerItemLabel.
 */
namespace RalleNix
{
    enum eLayer
    {
        eLayerNone = -1,
        eLayerBackground,
        eLayerScreenTitle,
        eLayerEmitter,
        eLayerItem,
        eLayerItemLabel,
        eLayerScreenLabel,
        eLayerLevelButton,
        eLayerMax
    }
}
