using System;
using System.Collections.Generic;

using CocosSharp;

#if __ANDROID__
using Android.App;
#endif

namespace RalleNix
{
    sealed class TheGame : CommonSingleton<TheGame>
    {
        public static readonly CCLayer Layer = new CCLayer();
        public static readonly Random Random = new Random();

        public static int SpritesCreatedCount { get; set; }
        public static int SpritesAnswerCount { get; set; }
        public static eShape CurrentShapeType { get; set; }

        public static eGameMode GameMode = eGameMode.eGameModeNone;
        public static eAnswerMode AnswerMode = eAnswerMode.eAnswerModeNone;
        public static eAudioState AudioState = eAudioState.eAudioStateEnabled;

        private List<CCSpriteCustom> mSpritesCreated;
        private List<CCSpriteCustom> mSpritesChosen;
        private List<CCSpriteCustom> mSpritesAnswer;

        public static int LevelCount { get; set; }
        public static int LevelSpeed { get; set; }

        private static int sPresentCounter = 0;
        private static int sPresentIndexY = 0;
        private static int sPresentChosenCounter = 0;

        /// <summary>
        /// Stand alone labels, not tied to PageLevel, etc.
        /// </summary>
        private static CCLabel LabelTheLevel { get; set; }
        private static CCLabel LabelTheSpeed { get; set; }
        private static CCLabel LabelTheMessenger { get; set; }

        private static CCDrawNode DrawNode { get; set; }
        private static CCParticleGalaxyCustom Particles { get; set; }
        private TheAudio Audio { get; set; }
        private TheMenu Menu { get; set; }
        private TheMessenger Messenger { get; set; }
        private TheGame() { }

        protected override void Initialize()
        {
            SpritesCreatedCount = 2;
            SpritesAnswerCount = 4;
            LevelCount = 0;
            LevelSpeed = 1;
            CurrentShapeType = eShape.eShapePolygon;
            AnswerMode = eAnswerMode.eAnswerModeFull;
            
            Audio = CommonSingleton<TheAudio>.Instance;
            Layer.Schedule(Audio.MusicTicker, 1.5f);

            Menu = CommonSingleton<TheMenu>.Instance;

            Particles = new CCParticleGalaxyCustom(Settings.Middle);
            Layer.AddChild(Particles, (int)eLayer.eLayerEmitter);
            Particles.RandomColor();

            mSpritesCreated = new List<CCSpriteCustom>(new CCSpriteCustom[(int)eMaximums.eSpritesCreatedMax]); // Maximum amount of keys
            mSpritesChosen  = new List<CCSpriteCustom>(new CCSpriteCustom[(int)eMaximums.eSpritesChosenMax]); // Maximum amount of buttons
            mSpritesAnswer  = new List<CCSpriteCustom>(new CCSpriteCustom[(int)eMaximums.eSpritesDisplayedMax]); // Maximum amount for answer

            DrawNode = new CCDrawNode();
            Layer.AddChild(DrawNode, (int)eLayer.eLayerBackground);

            LabelTheLevel = new CCLabel("00", Settings.FontName, 22f, CCLabelFormat.SpriteFont);
            Layer.AddChild(LabelTheLevel, (int)eLayer.eLayerScreenLabel);

            LabelTheSpeed = new CCLabel("1", Settings.FontName, 22f, CCLabelFormat.SpriteFont);
            Layer.AddChild(LabelTheSpeed, (int)eLayer.eLayerScreenLabel);
            
            Messenger = CommonSingleton<TheMessenger>.Instance;
            DrawInterface();

            CommonSingleton<TheMessenger>.Instance.ShowTutorialSingle();

            Program.PlatformCode();
        }

        private void DrawInterface()
        {
            DrawNode.Position = new CCPoint(0f, 0f);

            CCSize size = Settings.WinSize;
            float halfWidth  = size.Width / 2f;
            float halfHeight = size.Height / 2f;

            float halfDisplaySize_X = halfWidth - 50f;
            float halfDisplaySize_Y = 60f;
            CCPoint[] vertices = new CCPoint[]
            {
                new CCPoint(halfWidth - halfDisplaySize_X, halfHeight - halfDisplaySize_Y),
                new CCPoint(halfWidth + halfDisplaySize_X, halfHeight - halfDisplaySize_Y),
                new CCPoint(halfWidth + halfDisplaySize_X, halfHeight + halfDisplaySize_Y),
                new CCPoint(halfWidth - halfDisplaySize_X, halfHeight + halfDisplaySize_Y),
            };

            DrawNode.DrawPolygon(vertices, 4, new CCColor4B(), 6f, new CCColor4B(24, 0, 255), true);

            float halfLabelWidth = 30f;
            float halfLabelHeight = 25f;
            float halfLabelPosition_X = halfWidth;
            float halfLabelPosition_Y = 60f;
            CCPoint[] verticesLevel = new CCPoint[]
            {
                new CCPoint(halfLabelPosition_X - halfLabelWidth, halfLabelPosition_Y - halfLabelHeight),
                new CCPoint(halfLabelPosition_X + halfLabelWidth, halfLabelPosition_Y - halfLabelHeight),
                new CCPoint(halfLabelPosition_X + halfLabelWidth, halfLabelPosition_Y + halfLabelHeight),
                new CCPoint(halfLabelPosition_X - halfLabelWidth, halfLabelPosition_Y + halfLabelHeight),
            };
            DrawNode.DrawPolygon(verticesLevel, 4, new CCColor4B(), 3f, new CCColor4B(24, 0, 255), true);
            LabelTheLevel.Position = new CCPoint(halfLabelPosition_X, halfLabelPosition_Y);

            float speedHalfLabelWidth = 20f;
            float speedHalfLabelHeight = 25f;
            float speedHalfLabelPosition_X = 60f;
            float speedHalfLabelPosition_Y = 60f;
            CCPoint[] verticesSpeed = new CCPoint[]
            {
                new CCPoint(speedHalfLabelPosition_X - speedHalfLabelWidth, speedHalfLabelPosition_Y - speedHalfLabelHeight),
                new CCPoint(speedHalfLabelPosition_X + speedHalfLabelWidth, speedHalfLabelPosition_Y - speedHalfLabelHeight),
                new CCPoint(speedHalfLabelPosition_X + speedHalfLabelWidth, speedHalfLabelPosition_Y + speedHalfLabelHeight),
                new CCPoint(speedHalfLabelPosition_X - speedHalfLabelWidth, speedHalfLabelPosition_Y + speedHalfLabelHeight),
            };
            DrawNode.DrawPolygon(verticesSpeed, 4, new CCColor4B(), 3f, new CCColor4B(24, 0, 255), true);
            LabelTheSpeed.Position = new CCPoint(speedHalfLabelPosition_X, speedHalfLabelPosition_Y);

        }

        public void SpritesAnswerCountIncrease()
        {
            SpritesAnswerCount += 1;
            if (SpritesAnswerCount > 15) { SpritesAnswerCount = 15; }
        }

        public void SpritesAnswerCountDecrease()
        {
            SpritesAnswerCount -= 1;
            if (SpritesAnswerCount < 1) { SpritesAnswerCount = 1; }
        }

        public void SpritesCreatedCountIncrease()
        {
            SpritesCreatedCount += 1;
            if (SpritesCreatedCount > 10) { SpritesCreatedCount = 10; }
        }

        public void SpritesCreatedCountDecrease()
        {
            SpritesCreatedCount -= 1;
            if (SpritesCreatedCount < 2) { SpritesCreatedCount = 2; }
        }

        public void ResetItems()
        {
            Layer.Unschedule(PresentAnswersTicker);
            PresentItemsReset();
            PresentChosenReset();

            ResetItem(mSpritesAnswer);
            ResetItem(mSpritesChosen);
            ResetItem(mSpritesCreated);
        }

        private void ResetItem(List<CCSpriteCustom> sprites)
        {
            if (sprites == null) { return; }

            int max = sprites.Count;
            for (int index = 0; index < max; index++)
            {
                CCSpriteCustom sprite = sprites[index];
                if (sprite == null) { continue; }
                Layer.RemoveChild(sprite, true);
                sprite.Dispose();
                sprites[index] = null;
            }
        }

        public void CreateLevel()
        {
            ResetItems();
            eShape shapeType = CurrentShapeType;

            for (int index = 0; index < SpritesCreatedCount; index++)
            {
                CCSpriteCustom sprite = CCSpriteCustom.Create(mSpritesCreated, Layer);
                sprite.Initialize(shapeType);
                mSpritesCreated[index] = sprite;
                sprite.Position = Settings.OffScreen;
                Layer.AddChild(sprite, (int)eLayer.eLayerItem);
            }
        }

        public void CreateQuestion()
        {
            int maxAnswers = SpritesAnswerCount;
            int maxItems = SpritesCreatedCount;

            int noteCounter = 4;
            for (int index = 0; index < maxAnswers; index++)
            {
                int indexAnswer = Random.Next() % maxItems;
                CCSpriteCustom sprite = mSpritesCreated[indexAnswer];
                if (sprite == null) { continue; }
                CCSpriteCustom spriteAnswer = (CCSpriteCustom)sprite.Clone();
                if (noteCounter-- > 0)
                {
                    CommonSingleton<TheAudio>.Instance.PlayNote(spriteAnswer.GetShape.Id);
                }
                spriteAnswer.Position = Settings.OffScreen;
                mSpritesAnswer[index] = spriteAnswer;
                Layer.AddChild(spriteAnswer, (int)eLayer.eLayerItem);
            }
        }

        public void DisplayChoices()
        {
            int indexY = 0;
            var itemsCreated = mSpritesCreated;
            int itemsCount = SpritesCreatedCount;

            for (int index = 0; index < itemsCount; index++)
            {
                CCSpriteCustom sprite = itemsCreated[index];
                if (sprite == null) { continue; }
                DisplayOnScreen(index, ref indexY, sprite, itemsCount, 0.35f);
            }
        }

        public void DisplayAnswer()
        {
            int indexY = 0;
            var itemsAnswer = mSpritesAnswer;
            int itemsCount = SpritesAnswerCount;

            for (int index = 0; index < itemsCount; index++)
            {
                CCSpriteCustom sprite = itemsAnswer[index];
                if (sprite == null) { continue; }
                DisplayOnScreen(index, ref indexY, sprite, itemsCount, 0.85f);
            }
        }

        public void DisplayChosen()
        {
            int indexY = 0;
            var itemsChosen = mSpritesChosen;
            int itemsCount = SpritesAnswerCount;

            for (int index = 0; index < itemsCount; index++)
            {
                CCSpriteCustom sprite = itemsChosen[index];
                if (sprite == null) { continue; }
                DisplayOnScreen(index, ref indexY, sprite, itemsCount, 0.35f);
            }
        }

        private void DisplayOnScreen(int index, ref int indexY, CCSpriteCustom sprite, int maxItems, float heightPercentage)
        {
            var size = Settings.WinSize;
            float halfWidth = size.Width / 2f;

            int maxPerRow = Settings.MaxLineLength;
            var spriteSize = sprite.GetShape.Size;

            if (AudioState == eAudioState.eAudioStateEnabled)
            {
                CommonSingleton<TheAudio>.Instance.PlayNote(sprite.GetShape.Id);
            }

            float paddingX = 1.25f; // more than 1 would space apart
            float spaceX = paddingX * spriteSize.Width;

            float positionX = halfWidth - maxPerRow * spaceX / 2f + spriteSize.Width / 2f;
            int indexX = index % maxPerRow;
            float posX = spaceX * indexX;

            float paddingY = 1.25f; // more than 1 would space apart
            float spaceY = paddingY * spriteSize.Height;

            if (index != 0)
            {
                if (indexX == 0)
                {
                    indexY = indexY + 1;
                }
            }

            float posY = spaceY * indexY;
            sprite.Position = new CCPoint(positionX + posX, size.Height * heightPercentage - posY);
        }

        public void HideItems()
        {
            HideItems(mSpritesAnswer);
            HideItems(mSpritesChosen);
            HideItems(mSpritesCreated);
        }

        private void HideItems(List<CCSpriteCustom> items)
        {
            int max = items.Count;
            for (int index = 0; index < max; index++)
            {
                CCSpriteCustom sprite = items[index];
                if (sprite == null) { continue; }
                sprite.Position = Settings.OffScreen;
            }
        }
               
        private void HideAnswerTicker(float interval = 1f)
        {
            Layer.Unschedule(HideAnswerTicker);
            HideItems(mSpritesAnswer);
            DisplayChoices();
            CommonSingleton<TheMessenger>.Instance.ShowTutorialSingle();
        }
        
        public void PresentItems(List<CCSpriteCustom> sprites)
        {
            int maxItems = SpritesAnswerCount;
            if (sPresentCounter == maxItems) { return; }

            PresentItems(ref sPresentCounter, ref sPresentIndexY, sprites);
        }

        private void PresentItems(ref int index, ref int indexY, List<CCSpriteCustom> sprites)
        {
            int maxItems = SpritesAnswerCount;

            if (mSpritesAnswer == null) { return; }
            CCSpriteCustom sprite = sprites[index];
            if (sprite == null) { return; }

            DisplayOnScreen(index, ref indexY, sprite, maxItems, 0.85f);

            index++;
        }

        private void PresentItemsReset()
        {
            sPresentCounter = 0;
            sPresentIndexY = 0;
        }

        private void PresentChosenReset()
        {
            sPresentChosenCounter = 0;
        }

        public void AddSpriteChosen(CCSpriteCustom item)
        {
            if (sPresentChosenCounter >= SpritesAnswerCount) { return; }
            if (item == null) { return; }

            CCSpriteCustom sprite = (CCSpriteCustom)item.Clone();
            sprite.Position = Settings.OffScreen;
            mSpritesChosen[sPresentChosenCounter++] = sprite;
            Layer.AddChild(sprite, (int)eLayer.eLayerItem);
            PresentChosen();

            if (sPresentChosenCounter >= SpritesAnswerCount)
            {
                if (GameMode == eGameMode.eGameModeAutoProgress)
                {
                    ProgressVerifyAnswer_Adaptive();
                }
            }
        }

        public void PresentAnswersTicker(float interval = 1f)
        {
            int maxAnswers = SpritesAnswerCount;
            if (sPresentCounter >= maxAnswers)
            {
                HideItems();
                Layer.Unschedule(PresentAnswersTicker);
                PresentItemsReset();
                DisplayChoices();
                return;
            }

            PresentAnswers();
        }

        public void PresentAnswers()
        {
            PresentItems(mSpritesAnswer);
        }

        private void PresentChosen()
        {
            PresentItems(mSpritesChosen);
        }

        public void CheckCorrect()
        {
            int maxItems = SpritesAnswerCount;
            var itemsAnswer = mSpritesAnswer;
            var itemsChosen = mSpritesChosen;

            int correct = 0;
            for (int index = 0; index < maxItems; index++)
            {
                CCSpriteCustom spriteA = itemsAnswer[index];
                CCSpriteCustom spriteB = itemsChosen[index];
                if (spriteA == null) { continue; }
                if (spriteB == null) { continue; }

                if (spriteA.GetShape.Id == spriteB.GetShape.Id)
                {
                    correct++;
                }
                else
                {
                    spriteB.GetShape.SetIncorrect();
                }
            }
            
            if (correct == maxItems)
            {
                LevelCount++;
                sLevelState = eLevelState.eLevelStateCorrect;
            }
            else
            {
                LevelCount--;
                if (LevelCount <= 0) { LevelCount = 0; }
                if (maxItems - correct < 3)
                {
                    sLevelState = eLevelState.eLevelStateNone;
                }
                else
                {
                    sLevelState = eLevelState.eLevelStateIncorrect;
                }
            }

            LabelTheLevel.Text = LevelCount.ToString("D2");
        }

        public void LevelUp()
        {
            LevelCount += 1;
            LabelTheLevel.Text = LevelCount.ToString("D2");
        }

        public void LevelDown()
        {
            LevelCount -= 1;
            LabelTheLevel.Text = LevelCount.ToString("D2");
        }

        public void LevelUp10()
        {
            LevelCount += 10;
            LabelTheLevel.Text = LevelCount.ToString("D2");
        }

        public void LevelDown10()
        {
            LevelCount -= 10;
            LabelTheLevel.Text = LevelCount.ToString("D2");
        }

        public void SpeedUp()
        {
            LevelSpeed += 1;
            if (LevelSpeed > 6) { LevelSpeed = 6; }
            LabelTheSpeed.Text = LevelSpeed.ToString();
        }

        public void SpeedDown()
        {
            LevelSpeed -= 1;
            if (LevelSpeed <= 0) { LevelSpeed = 0; }
            LabelTheSpeed.Text = LevelSpeed.ToString();
        }

        public void LevelSet()
        {
            int currentLevel = LevelCount;
            if (currentLevel >= 0 && currentLevel <= 162) // Levels 1 - 162
            {
                sAnswerCount_Minimum = 5;
                sChoicesCount_Minimum = 2;

                int offsetE = (int)eShape.eShapePolygon;
                SpritesAnswerCount = ((currentLevel - 1) % (sAnswerCount_Minimum + 1)) + sAnswerCount_Minimum;
                SpritesCreatedCount = ((currentLevel - 1) / 18) + sChoicesCount_Minimum;
                CurrentShapeType = (eShape)((currentLevel - 1) / (sAnswerCount_Minimum + 1) % 3 + offsetE);
                sLevelSpeed = 1f;
            }
            else if (currentLevel > 162 && currentLevel <= 270) // Levels 162 - 270
            {
                sAnswerCount_Minimum = 5;
                sChoicesCount_Minimum = 2;

                int offsetE = (int)eShape.eShapeStar;
                float offsetSpeed = 2f;
                SpritesAnswerCount = ((currentLevel - 1) % (sAnswerCount_Minimum + 1)) + sAnswerCount_Minimum;
                SpritesCreatedCount = ((currentLevel - 1 - 162) / 12) + sChoicesCount_Minimum;
                CurrentShapeType = (eShape)((currentLevel - 1 - 162) / (sAnswerCount_Minimum + 1) % 2 + offsetE);
                float offsetLevelSpeed = ((currentLevel - 1 - 162) / 12) * 0.25f + offsetSpeed;
                if (offsetLevelSpeed > 0.001f) { offsetLevelSpeed = 1f / offsetLevelSpeed; }
                sLevelSpeed = offsetLevelSpeed;
            }
            else if (currentLevel >= 270 && currentLevel <= 290) // Levels 270 - 290
            {
                sAnswerCount_Minimum = 11;
                sChoicesCount_Minimum = 6;

                int offsetE = (int)eShape.eShapeTriangle;
                float offsetSpeed = 2f;
                SpritesAnswerCount = ((currentLevel - 1) % 5) + sAnswerCount_Minimum;
                SpritesCreatedCount = ((currentLevel - 1 - 270) % 5) + sChoicesCount_Minimum;
                CurrentShapeType = (eShape)((currentLevel - 1 - 270) / 5 % 2 + offsetE);
                float offsetLevelSpeed = ((currentLevel - 1 - 270) / 10) * 1f + offsetSpeed;
                if (offsetLevelSpeed > 0.001f) { offsetLevelSpeed = 1f / offsetLevelSpeed; }
                sLevelSpeed = offsetLevelSpeed;
            }

            if (SpritesAnswerCount > 15) { SpritesAnswerCount = 15; }
            if (SpritesCreatedCount > 10) { SpritesAnswerCount = 10; }
        }

        public void LevelSet_Adaptive()
        {
            if (mIsPauseLevelState) { return; }

            int currentLevel = LevelCount;
            if (sLevelState == eLevelState.eLevelStateNone)
            {
                int randomNumber = TheGame.Random.Next() % 6;
                if (randomNumber == 0)
                {

                    SpritesCreatedCountIncrease();
                }
                if (randomNumber == 1 || randomNumber == 2)
                {
                    SpritesAnswerCountIncrease();
                }
                if (randomNumber == 3)
                {
                    AnswerMode = eAnswerMode.eAnswerModeSingle;
                }
                if (randomNumber == 4)
                {
                    RandomizeShape();
                }
            }

            if (sLevelState == eLevelState.eLevelStateIncorrect)
            {
                RandomizeShape();
                int randomNumber = TheGame.Random.Next() % 4;
                if (randomNumber == 0 || randomNumber == 2)
                {
                    SpritesCreatedCountDecrease();
                }
                if (randomNumber == 1)
                {
                    SpritesAnswerCountDecrease();
                }
                if (randomNumber == 3)
                {
                    AnswerMode = eAnswerMode.eAnswerModeFull;
                }
            }

            sLevelState = eLevelState.eLevelStateNone;
            
            if (SpritesAnswerCount > 15) { SpritesAnswerCount = 15; }
            if (SpritesCreatedCount > 10) { SpritesAnswerCount = 10; }
        }

        private void RandomizeShape()
        {
            CurrentShapeType = (eShape)(TheGame.Random.Next() % (int)eMaximums.eShapeTypeMax);
        }

        public void ActionStart()
        {
            LevelSet();
            CreateLevel();
            CreateQuestion();
            ActionProgress();
        }

        public void ActionStartFullAnswer()
        {
            LevelSet();
            CreateLevel();
            CreateQuestion();
            ActionProgressFullAnswer();
        }

        public void ActionStartFullAnswer_Adaptive(eGameMode gameMode)
        {
            GameMode = gameMode;
            ActionStartFullAnswer_Adaptive();
        }

        public void ActionStartFullAnswer_Adaptive()
        {
            if (CommonSingleton<TheMessenger>.Instance.CurrentIndex == 2)
            {
                CommonSingleton<TheMessenger>.Instance.CurrentIndex = 1;
            }
            CommonSingleton<TheMessenger>.Instance.ShowTutorialSingle();
            CommonSingleton<TheMenu>.Instance.ShowPlayControls();
            LevelSet_Adaptive();
            CreateLevel();
            CreateQuestion();
            ActionProgressFullAnswer();
        }

        private void ActionStartSingleAnswer_Adaptive()
        {
            CommonSingleton<TheMenu>.Instance.ShowPlayControls();
            LevelSet_Adaptive();
            CreateLevel();
            CreateQuestion();
            ActionProgress();
        }

        public void ActionProgress()
        {
            HideItems();
            PresentItemsReset();
            PresentChosenReset();

            if (LevelSpeed <= 0) { LevelSpeed = 0; }
            float levelSpeed = LevelSpeed;
            if (levelSpeed <= 0f) { levelSpeed = 0.25f; }
            Layer.Schedule(PresentAnswersTicker, sLevelSpeed / levelSpeed);
        }

        public void ActionProgressFullAnswer()
        {
            ClearChosen();
            DisplayAnswer();
            HideItems(mSpritesCreated);

            uint speed = CalculateSpeed(6f);

            Layer.Unschedule(HideAnswerTicker);
            Layer.Schedule(HideAnswerTicker, 1f, 0u, speed);
        }

        public void ProgressVerifyAnswer_Adaptive()
        {
            CommonSingleton<TheMenu>.Instance.HidePlayControls();
            uint speed = CalculateSpeed(2f);
            Layer.Schedule(ActionProgressVerifyAnswer_Adaptive, 1f, 0u, speed);
        }

        public void ActionProgressVerifyAnswer_Adaptive(float interval = 1f)
        {
            CommonSingleton<TheMessenger>.Instance.ShowTutorialSingle();
            Layer.Unschedule(ActionProgressVerifyAnswer_Adaptive);
            CheckCorrect();
            DisplayAnswer();
            HideItems(mSpritesCreated);
            DisplayChosen();

            uint speed = CalculateSpeed(10f);
            Layer.Schedule(ProgressStartAnswer_AdaptiveTicker, 1f, 0u, speed);
        }

        private void ProgressStartAnswer_AdaptiveTicker(float interval = 1f)
        {
            Layer.Unschedule(ProgressStartAnswer_AdaptiveTicker);
            if (AnswerMode == eAnswerMode.eAnswerModeSingle)
            {
                ActionStartSingleAnswer_Adaptive();
            }
            else
            {
                ActionStartFullAnswer_Adaptive();
            }
        }

        public void ActionProgressVerifyAnswer()
        {
            CheckCorrect();
            DisplayAnswer();
            HideItems(mSpritesCreated);
            DisplayChosen();

            uint speed = CalculateSpeed(10f);
            Layer.Schedule(ProgressStartAnswerTicker, 1f, 0u, speed);
        }

        private void ProgressStartAnswerTicker(float interval = 1f)
        {
            Layer.Unschedule(ProgressStartAnswerTicker);
            ActionStartFullAnswer();
        }

        private uint CalculateSpeed(float startSpeed)
        {
            if (LevelSpeed <= 0) { LevelSpeed = 0; }

            int speedHelper = 0; // To help out with calculation while at min amount
            if (LevelSpeed == 0){ speedHelper = 5; }

            float speed = startSpeed - sLevelSpeed - LevelSpeed + speedHelper;
            if (speed < 1f) { speed = 1f; }

            return (uint)speed;
        }

        public void ClearChosen()
        {
            PresentItemsReset();
            PresentChosenReset();
            HideItems();
            DisplayChoices();
            
            ResetItem(mSpritesChosen);
        }

        public void UndoOne()
        {
            int undoCounter = sPresentChosenCounter - 1;
            if (undoCounter < 0) { return; }

            TheGame.AudioState = eAudioState.eAudioStateMute;

            PresentItemsReset();
            PresentChosenReset();
            HideItems();
            DisplayChoices();

            CCSpriteCustom spriteChosenLast = mSpritesChosen[undoCounter];
            List<CCSpriteCustom> spriteLast = new List<CCSpriteCustom>();
            spriteLast.Add(spriteChosenLast);
            ResetItem(spriteLast);
            mSpritesChosen[undoCounter] = null;
            sPresentChosenCounter = undoCounter;

            for(int index = 0; index < undoCounter; index++)
            {
                PresentChosen();
            }

            TheGame.AudioState = eAudioState.eAudioStateEnabled;
        }
        
        public void ExitGame()
        {
            Layer.Application.ExitGame();
        }

        private static int sAnswerCount_Minimum = 5;
        private static int sChoicesCount_Minimum = 2;
        private static eLevelState sLevelState = eLevelState.eLevelStateNone;
        private static float sLevelSpeed = 1.0f;
        private bool mIsPauseLevelState = false;

        public void ToggleLevelStateWait()
        {
            mIsPauseLevelState = !mIsPauseLevelState;
        }
    }

    /// <summary>
    /// Custom particles.
    /// </summary>
    internal class CCParticleGalaxyCustom : CCParticleGalaxy
    {
        public CCParticleGalaxyCustom(CCPoint position) : base(position, CCEmitterMode.Gravity)
        {
            Gravity = new CCPoint(0f, 0f);

            Speed = 6f;
            SpeedVar = 10f;

            RadialAccelVar = 0f;
            TangentialAccelVar = 0f;

            Angle = 90f;
            AngleVar = 360f;

            PositionVar = position;

            Life = 150f;
            LifeVar = 10f;

            StartSize = 96f;
            StartSizeVar = 36f;

            EndSize = 276f;
            EndSizeVar = 136f;

            EmissionRate = 0.77f;

            StartColor = new CCColor4F(0.12f, 0.25f, 0.76f, 1f);
            StartColorVar = new CCColor4F(0f, 0f, 0f, 0f);

            EndColor = new CCColor4F(0f, 0f, 0f, 1f);
            EndColorVar = new CCColor4F(0f, 0f, 0f, 0f);
            
            BlendAdditive = true;
        }

        private void ChangeColor()
        {
            Random random = TheGame.Random;
            ChangeColor((byte)(random.Next() % 255), (byte)(random.Next() % 255), (byte)(random.Next() % 255));

        }

        private void ChangeColor(byte r, byte g, byte b)
        {
            StartColor = new CCColor4F(new CCColor3B(r, g, b));
        }

        public void RandomColor()
        {
            ChangeColor();
        }
    }
}
