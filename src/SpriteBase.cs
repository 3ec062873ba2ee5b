/*
 * Base sprite type that adds a protected layer reference for subclasses.
 */
using CocosSharp;
using MonoUtilities;
using SimpleCocos;

namespace RalleNix {
  class SpriteBase : CCSprite {
    protected CCLayer mLayer;
  }


}
