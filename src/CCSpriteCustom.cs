using System;
using System.Collections.Generic;
using CocosSharp;

namespace RalleNix
{
    /// <summary>
    /// One item on screen: a sprite around a Shape. The sprites that Create makes for the game's list
    /// are the choices, and a tap on one is the player's pick; clones show the answers and the picks
    /// and take no taps.
    /// </summary>
    class CCSpriteCustom : SpriteBase, ICloneable
    {
        private Shape mShape;
        private List<CCSpriteCustom> mItems;
        private CCEventListenerTouchAllAtOnce mTouchListener;

        public Shape GetShape { get { return mShape; } }

        public static CCSpriteCustom Create(List<CCSpriteCustom> items, CCLayer layer)
        {
            CCSpriteCustom sprite = new CCSpriteCustom();
            sprite.mLayer = layer;
            sprite.mItems = items;
            sprite.mTouchListener = new CCEventListenerTouchAllAtOnce();
            sprite.mTouchListener.OnTouchesBegan = sprite.OnTouchesBegan;
            sprite.AddEventListener(sprite.mTouchListener, sprite);
            return sprite;
        }

        public void Initialize(eShape shapeType)
        {
            mShape = Shape.Create(shapeType);
            AddChild(mShape);
        }

        /// <summary>
        /// A new sprite around a clone of the shape, which keeps the Id.
        /// </summary>
        public object Clone()
        {
            CCSpriteCustom sprite = new CCSpriteCustom();
            sprite.mLayer = mLayer;
            sprite.mShape = (Shape)mShape.Clone();
            sprite.AddChild(sprite.mShape);
            return sprite;
        }

        /// <summary>
        /// A tap inside the shape's Size box around the sprite picks it, while it is on screen and
        /// one of the game's items.
        /// </summary>
        void OnTouchesBegan(List<CCTouch> touches, CCEvent touchEvent)
        {
            if (Position == Settings.OffScreen || !mItems.Contains(this)) { return; }

            CCSize size = mShape.Size;
            foreach (CCTouch touch in touches)
            {
                if (Math.Abs(touch.Location.X - PositionX) <= size.Width / 2f && Math.Abs(touch.Location.Y - PositionY) <= size.Height / 2f)
                {
                    TheGame.Instance.AddSpriteChosen(this);
                    return;
                }
            }
        }

        /// <summary>
        /// Also disposes the shape and drops the touch listener. It may be called twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mShape.Dispose();
                RemoveEventListener(mTouchListener);
            }

            base.Dispose(disposing);
        }
    }
}
