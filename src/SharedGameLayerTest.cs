/*
 * Sets up a black test layer that, once it is in a scene, positions a label, registers a touch
 * handler and draws sample content: a white circle, a galaxy particle emitter on the background
 * layer and two outlined rectangles. All layout waits for AddedToScene, where the layer's visible
 * bounds and the window size are used.
 */
using CocosSharp;

namespace RalleNix
{
    public class SharedGameLayerTest : CCLayerColor
    {
        CCLabel label;

        public SharedGameLayerTest() : base(CCColor4B.Black)
        {
            label = new CCLabel("Hello CocosSharp Shared Code", "fonts/MarkerFelt", 22, CCLabelFormat.SpriteFont);

            var audio = CommonSingleton<TheAudio>.Instance;
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();

            // Layout is done here rather than in the constructor because the visible bounds are
            // read from the scene.
            var centerPos = VisibleBoundsWorldspace.Center;
            label.Position = centerPos;

            // Register Touch Event
            var touchListener = new CCEventListenerTouchAllAtOnce();

            touchListener.OnTouchesBegan = OnTouchesBegan;

            AddEventListener(touchListener, this);

            var circleNode = new CCDrawNode();
            AddChild(circleNode);
            circleNode.PositionX = 100.0f;
            circleNode.PositionY = 100.0f;
            // A white circle of radius 20, centred on the node, which sits at (100, 100).
            circleNode.DrawCircle(new CCPoint(), 20, CCColor4B.White);
            
            var size = Settings.WinSize;
            var particles = new CCParticleGalaxyCustom(new CCPoint(size.Width / 2F, size.Height / 2F));
            AddChild(particles, (int)eLayer.eLayerBackground);
            particles.RandomColor();

            var outlineNode = new CCDrawNode();
            AddChild(outlineNode);
            outlineNode.Position = new CCPoint(0, 0);
            var winSize = Settings.WinSize;
            var height = winSize.Height;
            var width = winSize.Width;
            var center = width / 2;
            var midHeight = height / 2;
            // The large rectangle spans from 50 to width - 50 across and 60 above and below
            // mid-height; with width 800, center is 400 and barSeparation 350, giving x from 50 to
            // 750.
            var barSeparation = center - 50;
            const float barLength = 60;
            var polygon = new CCPoint[]
            {
                new CCPoint(center - barSeparation, midHeight - barLength),
                new CCPoint(center + barSeparation, midHeight - barLength),
                new CCPoint(center + barSeparation, midHeight + barLength), 
                new CCPoint(center - barSeparation, midHeight + barLength), 
            };

            // The default transparent fill and a border of width 6 mean only the outline shows.
            outlineNode.DrawPolygon(polygon, 4, new CCColor4B(), 6, new CCColor4B(0x18, 0x00, 0xFF),true);


            // The small rectangle sits near the bottom: x within 30 of the centre, y from 40 to
            // 80.
            const float barSeparation2 = 30;
            const float barLength2 = 20;
            const float middle = 60;
            var polygon2 = new CCPoint[]
            {
                new CCPoint(center - barSeparation2, middle - barLength2),
                new CCPoint(center + barSeparation2, middle - barLength2),
                new CCPoint(center + barSeparation2, middle + barLength2), 
                new CCPoint(center - barSeparation2, middle + barLength2), 
            };

            outlineNode.DrawPolygon(polygon2, 4, new CCColor4B(), 3, new CCColor4B(0x18, 0x00, 0xFF),true);
        }

        void OnTouchesBegan(System.Collections.Generic.List<CCTouch> touches, CCEvent touchEvent)
        {
            int touchCount = touches.Count;
        }
    }
}
