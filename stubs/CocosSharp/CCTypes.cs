// Stand-in for the CocosSharp engine, which no registry here serves: its points, sizes and colours,
// with only the members that the game calls.
using System;

namespace CocosSharp
{
    public struct CCPoint
    {
        public float X;
        public float Y;

        public CCPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static CCPoint operator +(CCPoint a, CCPoint b) => new CCPoint(a.X + b.X, a.Y + b.Y);
        public static bool operator ==(CCPoint a, CCPoint b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(CCPoint a, CCPoint b) => !(a == b);
        public override bool Equals(object obj) => obj is CCPoint point && point == this;
        public override int GetHashCode() => HashCode.Combine(X, Y);
    }

    public struct CCSize
    {
        public float Width;
        public float Height;

        public CCSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public CCPoint Center => new CCPoint(Width / 2f, Height / 2f);
    }

    public struct CCRect
    {
        public CCPoint Origin;
        public CCSize Size;

        public CCRect(float x, float y, float width, float height)
        {
            Origin = new CCPoint(x, y);
            Size = new CCSize(width, height);
        }

        public CCPoint Center => Origin + Size.Center;
    }

    public struct CCColor3B
    {
        public static readonly CCColor3B Red = new CCColor3B(255, 0, 0);

        public byte R;
        public byte G;
        public byte B;

        public CCColor3B(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }
    }

    public struct CCColor4B
    {
        public static readonly CCColor4B Red = new CCColor4B(255, 0, 0);
        public static readonly CCColor4B White = new CCColor4B(255, 255, 255);
        public static readonly CCColor4B Black = new CCColor4B(0, 0, 0);

        public byte R;
        public byte G;
        public byte B;
        /// <summary>
        /// 255 for a colour made from red, green and blue; 0 in a default colour, which is clear.
        /// </summary>
        public byte A;

        public CCColor4B(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            A = 255;
        }
    }

    public struct CCColor4F
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public CCColor4F(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public CCColor4F(CCColor3B color) : this(color.R / 255f, color.G / 255f, color.B / 255f, 1f)
        {
        }
    }

    public enum CCLabelFormat
    {
        SpriteFont,
        SystemFont
    }

    public enum CCEmitterMode
    {
        Gravity
    }
}
