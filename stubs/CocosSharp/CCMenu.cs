// Stand-in for the CocosSharp engine, which no registry here serves: the touch screen's taps, their
// listeners, and menus with their items.
using System;
using System.Collections.Generic;

namespace CocosSharp
{
    public class CCTouch
    {
        internal CCTouch(CCPoint location)
        {
            Location = location;
        }

        /// <summary>
        /// Where the tap fell, in window coordinates.
        /// </summary>
        public CCPoint Location { get; }
    }

    public class CCEvent
    {
    }

    public class CCEventListenerTouchAllAtOnce
    {
        public Action<List<CCTouch>, CCEvent> OnTouchesBegan { get; set; }
    }

    public class CCMenuItem : CCNode
    {
        readonly CCNode mImage;
        readonly Action<object> mTarget;

        internal CCMenuItem(CCNode image, Action<object> target)
        {
            mImage = image;
            mTarget = target;
            AddChild(image);
        }

        internal override CCSize ContentSize => mImage.ContentSize;

        /// <summary>
        /// Calls the target with this item when the tap falls inside the item's box: its label's or
        /// its sprite's size, centred on the item's place.
        /// </summary>
        internal bool Activate(CCTouch touch)
        {
            CCPoint place = Place;
            if (Math.Abs(touch.Location.X - place.X) > ContentSize.Width / 2f || Math.Abs(touch.Location.Y - place.Y) > ContentSize.Height / 2f)
            {
                return false;
            }
            mTarget(this);
            return true;
        }
    }

    public class CCMenuItemLabel : CCMenuItem
    {
        public CCMenuItemLabel(CCLabel label, Action<object> target) : base(label, target)
        {
        }
    }

    /// <summary>
    /// Shows its normal sprite; the selected one is kept for a touch that nothing here draws.
    /// </summary>
    public class CCMenuItemImage : CCMenuItem
    {
        public CCMenuItemImage(CCSprite normalSprite, CCSprite selectedSprite, Action<object> target) : base(normalSprite, target)
        {
        }

        public bool ZoomBehaviorOnTouch { get; set; }
    }

    public class CCMenu : CCNode
    {
        public CCMenu(params CCMenuItem[] items)
        {
            foreach (CCMenuItem item in items)
            {
                AddChild(item);
            }
        }

        internal override bool Tap(CCTouch touch)
        {
            foreach (CCNode child in Children.ToArray())
            {
                if (child is CCMenuItem item && item.Activate(touch)) { return true; }
            }
            return base.Tap(touch);
        }
    }
}
