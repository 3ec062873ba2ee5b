// Stand-in for the CocosSharp engine, which no registry here serves: the node tree, the scheduler
// and the nodes that the game draws with. It draws nothing; each node tells what it would show.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CocosSharp
{
    public class CCNode : IDisposable
    {
        internal readonly List<CCNode> Children = new List<CCNode>();
        readonly List<CCEventListenerTouchAllAtOnce> mListeners = new List<CCEventListenerTouchAllAtOnce>();

        public CCPoint Position { get; set; }
        public float PositionX { get => Position.X; set => Position = new CCPoint(value, Position.Y); }
        public float PositionY { get => Position.Y; set => Position = new CCPoint(Position.X, value); }
        public CCColor3B Color { get; set; }
        internal int ZOrder { get; private set; }
        internal CCNode Parent { get; private set; }

        public CCApplication Application => Scene?.Window.Application;
        public CCRect VisibleBoundsWorldspace
        {
            get
            {
                CCSize size = Scene.Window.WindowSizeInPixels;
                return new CCRect(0f, 0f, size.Width, size.Height);
            }
        }

        internal virtual CCSize ContentSize { get; set; }
        internal CCScene Scene => this as CCScene ?? Parent?.Scene;
        /// <summary>
        /// The node's place in the window: its parent's place plus its Position.
        /// </summary>
        internal CCPoint Place => Parent == null ? Position : Parent.Place + Position;

        public void AddChild(CCNode child, int zOrder = 0)
        {
            child.Parent = this;
            child.ZOrder = zOrder;
            Children.Add(child);
            if (Scene != null && Scene.Window.RunningScene == Scene)
            {
                child.Enter();
            }
        }

        public void RemoveChild(CCNode child, bool cleanup = true)
        {
            if (Children.Remove(child))
            {
                child.Parent = null;
            }
        }

        /// <summary>
        /// Called when the node joins a running scene.
        /// </summary>
        protected virtual void AddedToScene()
        {
        }

        internal void Enter()
        {
            // Children that AddedToScene adds enter through AddChild, so only the earlier ones follow.
            List<CCNode> children = Children.ToList();
            AddedToScene();
            children.ForEach(child => child.Enter());
        }

        /// <summary>
        /// This node, then its children by z-order, lowest first; equal z-orders in the order added.
        /// </summary>
        internal IEnumerable<CCNode> InDrawOrder()
        {
            return new[] { this }.Concat(Children.OrderBy(child => child.ZOrder).SelectMany(child => child.InDrawOrder()));
        }

        /// <summary>
        /// What the node shows, each with its place in the window.
        /// </summary>
        internal virtual IEnumerable<(string What, CCPoint At)> Shows()
        {
            return Enumerable.Empty<(string, CCPoint)>();
        }

        /// <summary>
        /// Hands a tap to the node's listeners. True when the node takes the tap, so that no node
        /// below it gets it.
        /// </summary>
        internal virtual bool Tap(CCTouch touch)
        {
            foreach (CCEventListenerTouchAllAtOnce listener in mListeners.ToList())
            {
                listener.OnTouchesBegan?.Invoke(new List<CCTouch> { touch }, new CCEvent());
            }
            return false;
        }

        public void AddEventListener(CCEventListenerTouchAllAtOnce listener, CCNode node)
        {
            node.mListeners.Add(listener);
        }

        public void RemoveEventListener(CCEventListenerTouchAllAtOnce listener)
        {
            mListeners.Remove(listener);
        }

        /// <summary>
        /// Calls the selector every interval, the first time one interval from now.
        /// </summary>
        public void Schedule(Action<float> selector, float interval)
        {
            CCScheduler.Add(selector, interval, interval, 0u, true);
        }

        /// <summary>
        /// Calls the selector after the delay, then repeat more times, one interval apart.
        /// </summary>
        public void Schedule(Action<float> selector, float interval, uint repeat, float delay)
        {
            CCScheduler.Add(selector, interval, delay, repeat, false);
        }

        public void ScheduleOnce(Action<float> selector, float delay)
        {
            CCScheduler.Add(selector, 0f, delay, 0u, false);
        }

        public void Unschedule(Action<float> selector)
        {
            CCScheduler.Remove(selector);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// The one clock of the game. Time moves only when the application's loop, or a test, moves it.
    /// </summary>
    static class CCScheduler
    {
        class Entry
        {
            public Action<float> Selector;
            public float Interval;
            public uint Repeat;
            public bool Forever;
            public double Due;
            public double Last;
        }

        static readonly List<Entry> sEntries = new List<Entry>();
        static double sNow;

        internal static void Add(Action<float> selector, float interval, float delay, uint repeat, bool forever)
        {
            sEntries.Add(new Entry { Selector = selector, Interval = interval, Repeat = repeat, Forever = forever, Due = sNow + delay, Last = sNow });
        }

        internal static void Remove(Action<float> selector)
        {
            sEntries.RemoveAll(entry => entry.Selector.Equals(selector));
        }

        /// <summary>
        /// Moves time on, making every call that falls due on the way, the earliest first. A call
        /// may schedule and unschedule.
        /// </summary>
        internal static void Advance(float seconds)
        {
            double end = sNow + seconds;
            while (true)
            {
                Entry next = sEntries.Where(entry => entry.Due <= end).OrderBy(entry => entry.Due).FirstOrDefault();
                if (next == null) { break; }

                sNow = next.Due;
                float elapsed = (float)(sNow - next.Last);
                next.Last = sNow;
                if (next.Forever || next.Repeat-- > 0)
                {
                    next.Due += Math.Max(next.Interval, 1f / 60f);
                }
                else
                {
                    sEntries.Remove(next);
                }
                next.Selector(elapsed);
            }
            sNow = end;
        }
    }

    public class CCScene : CCNode
    {
        public CCScene(CCWindow window)
        {
            Window = window;
        }

        internal CCWindow Window { get; }
    }

    public class CCLayer : CCNode
    {
    }

    public class CCLayerColor : CCLayer
    {
        public CCLayerColor(CCColor4B color)
        {
        }
    }

    public class CCSprite : CCNode
    {
        readonly string mFile;

        public CCSprite()
        {
        }

        /// <summary>
        /// Loads the image's size from the PNG header of the file under the content folder. Fails
        /// when the file is missing.
        /// </summary>
        public CCSprite(string file)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(CCApplication.ContentPath(file)))
            {
                stream.ReadExactly(header);
            }
            ContentSize = new CCSize(BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)));
            mFile = file;
        }

        internal override IEnumerable<(string What, CCPoint At)> Shows()
        {
            return mFile == null ? base.Shows() : new[] { ("sprite " + mFile, Place) };
        }
    }

    /// <summary>
    /// A text. No font is read: its size follows from its font size and the length of its text.
    /// </summary>
    public class CCLabel : CCNode
    {
        readonly float mFontSize;

        public CCLabel(string text, string fontName, float fontSize) : this(text, fontName, fontSize, CCLabelFormat.SpriteFont)
        {
        }

        public CCLabel(string text, string fontName, float fontSize, CCLabelFormat labelFormat)
        {
            Text = text;
            mFontSize = fontSize;
        }

        public string Text { get; set; }

        internal override CCSize ContentSize => new CCSize(Text.Length * mFontSize / 2f, mFontSize);

        internal override IEnumerable<(string What, CCPoint At)> Shows()
        {
            return new[] { ("label \"" + Text + "\"", Place) };
        }
    }

    /// <summary>
    /// Keeps what it is asked to draw: the kind, its size and its colour, at the drawing's centre.
    /// </summary>
    public class CCDrawNode : CCNode
    {
        readonly List<(string What, CCPoint At)> mDrawings = new List<(string, CCPoint)>();

        public void DrawPolygon(CCPoint[] verts, int count, CCColor4B fillColor, float borderWidth, CCColor4B borderColor, bool closePolygon)
        {
            CCPoint[] points = verts.Take(count).ToArray();
            Add("polygon", points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y), fillColor.A > 0 ? fillColor : borderColor);
        }

        public void DrawDot(CCPoint pos, float radius, CCColor4B color)
        {
            Add("dot", pos.X - radius, pos.Y - radius, pos.X + radius, pos.Y + radius, color);
        }

        public void DrawCircle(CCPoint center, float radius, CCColor4B color)
        {
            Add("circle", center.X - radius, center.Y - radius, center.X + radius, center.Y + radius, color);
        }

        public void DrawLine(CCPoint from, CCPoint to, float lineWidth, CCColor4B color)
        {
            Add("line", Math.Min(from.X, to.X), Math.Min(from.Y, to.Y), Math.Max(from.X, to.X), Math.Max(from.Y, to.Y), color);
        }

        void Add(string kind, float left, float bottom, float right, float top, CCColor4B color)
        {
            string what = $"drawing {kind} {(int)Math.Round(right - left)}x{(int)Math.Round(top - bottom)} #{color.R:X2}{color.G:X2}{color.B:X2}";
            mDrawings.Add((what, new CCPoint((left + right) / 2f, (bottom + top) / 2f)));
        }

        internal override IEnumerable<(string What, CCPoint At)> Shows()
        {
            return mDrawings.Select(drawing => (drawing.What, Place + drawing.At));
        }
    }

    /// <summary>
    /// Keeps its settings; no particle is simulated.
    /// </summary>
    public class CCParticleGalaxy : CCNode
    {
        public CCPoint Gravity, PositionVar;
        public float Speed, SpeedVar, RadialAccelVar, TangentialAccelVar, Angle, AngleVar, Life, LifeVar;
        public float StartSize, StartSizeVar, EndSize, EndSizeVar, EmissionRate;
        public CCColor4F StartColor, StartColorVar, EndColor, EndColorVar;
        public bool BlendAdditive;

        public CCParticleGalaxy(CCPoint position, CCEmitterMode emitterMode)
        {
            Position = position;
        }
    }
}
