/*
 * Builds game sprites that show either a random character label or a filled outline shape, each
 * with a random colour. Create picks the content by shape kind. Label kinds take their character
 * from a static shuffled permutation indexed by the sprite's Id; a shared countdown hands out Ids
 * in batches and asks for a reshuffle each time it restarts. Clone copies an existing sprite
 * without using up an Id, and SetIncorrect draws a red cross over the sprite on a separate draw
 * node.
 */
using CocosSharp;
using System;

namespace RalleNix
{
    internal class Shape : CCSprite, ICloneable, IDisposable
    {
        public eShape ShapeType { get; private set; }
        public CCSize Size { get; private set; }
        public int Id { get; private set; }
        public int Index { get; private set; }

        /// <summary>
        /// Counts down the Ids of the current batch; reaching zero starts a new batch of
        /// TheGame.SpritesCreatedCount Ids.
        /// </summary>
        static int sCurrentShapeCount = 0;
        /// <summary>
        /// Set when a new batch starts so the next label initialization rebuilds its permutation;
        /// all three index arrays share it, so only the first label kind initialized after a reset
        /// gets a fresh order.
        /// </summary>
        static bool sIsDoShuffle = false;
        /// <summary>
        /// True only inside Clone, so the constructor leaves the Id counter untouched.
        /// </summary>
        static bool sIsCloning = false;

        /// <summary>
        /// One permutation per label kind, sized to its character set; a sprite's Id selects its
        /// entry, so Ids in one batch get distinct characters as long as the batch is no longer
        /// than the array.
        /// </summary>
        static int[] sNumberIndexes = new int[10];
        static int[] sLetterIndexes = new int[26];
        static int[] sAlphaIndexes = new int[62];

        /// <summary>
        /// A value of one means a circle drawn from mRadius; larger values are the number of valid
        /// points in mVertices.
        /// </summary>
        private int mVerticesCount;
        private CCLabel mLabel;

        // shape
        private CCPoint[] mVertices = new CCPoint[0];
        private CCPoint[] mVerticesBorder = new CCPoint[0];
        private float mRadius = DefaultRadius;
        private CCDrawNode mDrawNode = new CCDrawNode();
        /// <summary>
        /// Kept apart from mDrawNode and added on a higher layer so the incorrect cross draws over
        /// the shape.
        /// </summary>
        private CCDrawNode mDrawIncorrect = new CCDrawNode();

        /// <summary>
        /// (int)(120 * 0.5f) gives 60; C# allows a const to refer to one declared later.
        /// </summary>
        private const int DefaultRadius = (int)(DefaultSize * 0.5f);
        private const int DefaultShapeSize = 70;
        private const int DefaultSize = 120;

        private CCSize mShapeSize;

        private bool mIsDisposed = false;

        protected override void Dispose(bool disposing)
        {
            // Guards against a second call disposing the children again.
            if (mIsDisposed)
                return;

            // Children are detached before they are disposed, so the node tree keeps no disposed
            // nodes.
            if (disposing)
            {
                if (mLabel != null)
                {
                    RemoveChild(mLabel);
                    mLabel.Dispose();
                }

                if (mDrawNode != null)
                {
                    RemoveChild(mDrawNode);
                    mDrawNode.Dispose();
                }

                if (mDrawIncorrect != null)
                {
                    RemoveChild(mDrawIncorrect);
                    mDrawIncorrect.Dispose();
                }
            }

            mIsDisposed = true;

            base.Dispose(disposing);
        }

        public object Clone()
        {
            // Set before Create so InitializeId leaves the counter alone; the copied Id then
            // replaces the default.
            sIsCloning = true;
            Shape s = Create();
            s.ShapeType = ShapeType;
            s.Color = Color;
            s.Size = Size;
            s.Id = Id;
            s.Index = Index;
            // Clears any pending reshuffle, so a later label sprite reuses the current
            // permutations.
            sIsDoShuffle = false;

            // will re initialize shape shape
            if (mVertices != null && mVerticesCount > 1)
            {
                // Copies into a fresh array of eVerticesMax (20) points; only the first
                // mVerticesCount are filled and drawn, and circles (count 1) skip this and are
                // redrawn from mRadius.
                s.mVertices = new CCPoint[(int)eMaximums.eVerticesMax];

                for (int i = 0; i < mVerticesCount; ++i)
                {
                    s.mVertices[i] = mVertices[i];
                }
            }
            s.mVerticesCount = mVerticesCount;
            s.mRadius = mRadius;

            // Outlines are redrawn on the clone's own draw node; number and letter kinds have
            // nothing to draw besides the label.
            switch (ShapeType)
            {
                case eShape.eShapeAlphaNumeric:
                    s.DrawCircle();
                    break;

                case eShape.eShapePolygon:
                    s.DrawShape();
                    break;

                case eShape.eShapeNumber:
                    break;

                case eShape.eShapeLetter:
                    break;
            }

            if (mLabel != null)
            {
                // Creates an empty label first, then copies the text, so the clone shows the same
                // character.
                s.InitializeLabel();
                s.mLabel.Text = mLabel.Text;
            }

            sIsCloning = false;
            return s;
        }

        Shape()
        {
            ShapeType = eShape.eShapeNone;
            Color = new CCColor3B();
            // Runs before Clone or Create copy any fields, and takes the next Id unless a clone is
            // being made.
            InitializeId();
            // The shape is drawn on eLayerItem (3) and the cross on eLayerItemLabel (4), the same
            // layer as the character label.
            AddChild(mDrawNode, (int)eLayer.eLayerItem);
            AddChild(mDrawIncorrect, (int)eLayer.eLayerItemLabel);
        }

        void InitializeId()
        {
            if (sIsCloning)
                return;

            // Example: with SpritesCreatedCount 10, sprites get Ids 9, 8, ..., 0 in turn; the
            // eleventh finds the counter at 0, resets it to 10, requests a reshuffle and gets 9
            // again.
            if (sCurrentShapeCount <= 0)
            {
                sIsDoShuffle = true;
                sCurrentShapeCount = TheGame.SpritesCreatedCount;
            }

            sCurrentShapeCount--;
            Id = sCurrentShapeCount;
        }

        static Shape Create()
        {
            return new Shape();
        }

        public static Shape Create(eShape shapeType)
        {
            Shape s = Create();
            var random = TheGame.Random;
            // random.Next() % 255 gives each channel a value from 0 to 254.
            s.Color = new CCColor3B(
                (byte)((random.Next() % 255)),
                (byte)((random.Next() % 255)),
                (byte)((random.Next() % 255)));
            s.Size = new CCSize(DefaultSize, DefaultSize);
            s.ShapeType = shapeType;

            // eShapeNone and the outline kinds after eShapePolygon get no content here.
            switch (shapeType)
            {
                case eShape.eShapeNumber:
                    s.InitializeNumber();
                    break;

                case eShape.eShapeLetter:
                    s.InitializeLetter();
                    break;

                case eShape.eShapeAlphaNumeric:
                    s.InitializeAlpha();
                    s.DrawCircle();
                    break;

                case eShape.eShapePolygon:
                    s.InitializeShape();
                    s.DrawShape();
                    break;
            }

            return s;
        }

        private void InitializeLabel()
        {
            // Creates the label once; later calls keep the existing one.
            if (mLabel == null)
            {
                mLabel = new CCLabel("", Settings.FontName_System, 64,
                CCLabelFormat.SystemFont);
                AddChild(mLabel, (int)eLayer.eLayerItemLabel);
            }
        }

        void InitializeNumber()
        {
            const string labels = "0123456789";
            var indexes = sNumberIndexes;
            InitializationHelper(indexes, 10, labels);
        }

        void InitializeLetter(char letter)
        {

        }

        void InitializeLetter()
        {
            const string labels = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var indexes = sLetterIndexes;
            InitializationHelper(indexes, 26, labels);
        }

        void InitializeAlpha()
        {
            const string labels = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";
            var indexes = sAlphaIndexes;
            InitializationHelper(indexes, 62, labels);
        }

        void InitializationHelper(int[] indexes, int count, string label)
        {
            // Rebuilds the permutation only when a new batch has started; otherwise the previous
            // order is reused.
            ShuffleIndexes(indexes, count);
            // Id must be below count because it indexes the permutation; the entry selects one
            // character of label by position.
            int index = indexes[Id];
            Index = index;

            mLabel = new CCLabel(label.Substring(index, 1), Settings.FontName_System, 64,
                CCLabelFormat.SystemFont);
            AddChild(mLabel, (int)eLayer.eLayerItemLabel);
        }

        void InitializeShape()
        {
            var random = TheGame.Random;
            // eShapeCircle is 4, so the result is 4, 5 or 6: circle, square or triangle.
            int shape = random.Next() % 3 + (int)eShape.eShapeCircle;

            // Half of DefaultShapeSize is 35, so Next() % 35 + 35 gives a size from 35 to 69.
            int x = (random.Next() % (DefaultShapeSize / 2)) + DefaultShapeSize / 2;
            mShapeSize = new CCSize(x, x);

            switch ((eShape)shape)
            {
                case eShape.eShapeCircle:
                    InitializeShapeCircle();
                    break;

                case eShape.eShapeTriangle:
                    InitializeShapeTriangle();
                    break;

                case eShape.eShapeSquare:
                    InitializeShapeSquare();
                    break;
            }
        }

        void InitializeShapeCircle()
        {
            // The random size becomes the radius, so a circle is 70 to 138 across, like a square.
            mRadius = mShapeSize.Width;
            mVerticesCount = 1;
        }

        void InitializeShapeSquare()
        {

            // Corners sit at plus or minus size around the node origin, giving a side of twice the
            // random size.
            var points = new CCPoint[4];
            float size = mShapeSize.Width;
            points[0] = new CCPoint(size, size);
            points[1] = new CCPoint(size, -size);
            points[2] = new CCPoint(-size, -size);
            points[3] = new CCPoint(-size, size);
            mVertices = points;
            mVerticesCount = 4;
        }

        void InitializeShapeTriangle()
        {
            var points = new CCPoint[3];
            float size = mShapeSize.Width;
            // Two base corners at y = -size and the apex at (0, size), centred on the node origin
            // like the square.
            points[0] = new CCPoint(size, -size);
            points[1] = new CCPoint(0, size);
            points[2] = new CCPoint(-size, -size);
            mVertices = points;
            mVerticesCount = 3;
        }

        void InitializeShapeTriangleRandom()
        {
            var points = new CCPoint[3];
            var size = mShapeSize;
            float x = 0, y = 0;
            for (int i = 0; i < 1; ++i)
            {
                x = size.Width * 1;
                y = -(size.Width * 1);
                points[i] = new CCPoint(x, y);
            }
            for (int i = 1; i < 2; ++i)
            {
                x = 0;
                y = size.Width * 1;
                points[i] = new CCPoint(x, y);
            }
            for (int i = 2; i < 3; ++i)
            {
                x = -(size.Width * 1);
                y = -(size.Width * 1);
                points[i] = new CCPoint(x, y);
            }
            mVertices = points;
            mVerticesCount = 3;
        }


        void DrawShape()
        {
            DrawShape(Color);
        }

        void DrawShape(CCColor3B color)
        {
            // A count of one marks a circle, drawn as a solid dot of mRadius.
            if (mVerticesCount == 1)
            {
                DrawCircleFilled(color);
            }
            else
            {
                if (mVertices == null)
                    return;

                // Draws the first mVerticesCount points as a closed polygon filled with color,
                // with a border of width 3 in the default colour.
                mDrawNode.DrawPolygon(mVertices, mVerticesCount, new CCColor4B(color.R, color.G, color.B), 3, new CCColor4B(), true);
            }
        }

        void DrawCircleFilled(CCColor3B color)
        {
            float radius = mRadius;
            CCDrawNode draw = mDrawNode;
            draw.Position = Position;
            draw.DrawDot(new CCPoint(), radius, new CCColor4B(color.R, color.G, color.B));
        }

        void DrawIncorrect(CCColor3B color)
        {
            // Two diagonals of width 5 run corner to corner across a 70-by-70 box centred on the
            // sprite; integer division gives 35.
            float size = DefaultShapeSize / 2;
            mDrawIncorrect.DrawLine(new CCPoint(-size, -size), new CCPoint(size, size), 5, CCColor4B.Red);
            mDrawIncorrect.DrawLine(new CCPoint(-size, size), new CCPoint(size, -size), 5, CCColor4B.Red);
        }

        void DrawCircle()
        {
            DrawCircle(Color);
        }

        void DrawCircle(CCColor3B color)
        {
            float radius = mRadius;
            CCDrawNode draw = mDrawNode;
            draw.Position = Position;
            draw.DrawCircle(new CCPoint(), radius, new CCColor4B(Color.R, Color.G, Color.B));
        }

        void ShuffleIndexes(int[] indexes, int count)
        {
            if (sIsDoShuffle)
            {
                sIsDoShuffle = false;
                // initialize indices
                var random = new Random();
                // Starts from the identity order 0 to count - 1.
                for (int i = 0; i < count; ++i)
                {
                    indexes[i] = i;
                }
                // shuffle
                int n = 100;
                // Each of the 100 swaps exchanges two random positions, which may be the same one,
                // so the array stays a permutation of 0 to count - 1.
                while (n-- > 0)
                {
                    int x = random.Next() % count;
                    int y = random.Next() % count;
                    int t = indexes[x];
                    indexes[x] = indexes[y];
                    indexes[y] = t;
                }
            }
        }

        public void SetIncorrect()
        {
            // Only adds the cross; the shape and label stay as they were.
            DrawIncorrect(CCColor3B.Red);
        }
    }
}
