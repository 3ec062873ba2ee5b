/*
 * Builds the game's touch menus on TheGame.Layer and turns taps into calls on TheGame.Instance.
 * Initialize builds the play layout: a centered menu with Play/Undo, Heart/Lock and Brain buttons,
 * a speed row along the bottom, and a Cancel/Quit confirmation parked at Settings.OffScreen.
 * Button pairs are grouped in CustomMenuItems so they can be toggled, shown or hidden together.
 * Hiding means moving a node to OffScreen, not removing it. TheGame.Layer and Settings.WinSize
 * must be ready before Initialize, since every position is derived from them.
 */
using System.Collections.Generic;
using CocosSharp;
using MonoUtilities;
using SimpleCocos;

namespace RalleNix {

sealed class TheMenu : CommonSingleton<TheMenu> {

  /// <summary>
  /// Confirmation menu; its position doubles as its visible state and is compared against
  /// Settings.OffScreen in ToggleQuit.
  /// </summary>
  CCMenu mQuitMenu;
  /// <summary>
  /// Group holding the brain button, shown and hidden by ShowPlayControls and HidePlayControls.
  /// </summary>
  CustomMenuItems mBrainButtons;
  /// <summary>
  /// Play and Undo pair; it stays null until InitializePlayLayout runs, and the handlers below
  /// check for that.
  /// </summary>
  CustomMenuItems mPlayUndoButtons;
  /// <summary>
  /// Heart and Lock/Unlock pair, flipped by ToggleHeartMenu.
  /// </summary>
  CustomMenuItems mHeartLockButtons;
  /// <summary>
  /// Static, so it counts heart/lock taps for the whole process; it is never reset in this class.
  /// </summary>
  public static int sSecretCounter;

  TheMenu() {
  }

  protected override void Initialize() {
    InitializePlayLayout();
  }

  /// <summary>
  /// Shows the confirmation at the window center if it is parked, otherwise parks it. Unscheduling
  /// first makes each tap restart the five-second countdown that parks it again.
  /// </summary>
  public void ToggleQuit(object sender = null) {
    if (mQuitMenu.Position == Settings.OffScreen) {
      mQuitMenu.Position = Settings.WinSize.Center;
    } else {
      mQuitMenu.Position = Settings.OffScreen;
    }

    TheGame.Layer.Unschedule(QuitTicker);
    TheGame.Layer.ScheduleOnce(QuitTicker, 5.0f);
  }

  /// <summary>
  /// Scheduler callback; the float argument is required by the scheduler signature and is ignored.
  /// </summary>
  void QuitTicker(float interval = 1.0f) {
    mQuitMenu.Position = Settings.OffScreen;

  }

  /// <summary>
  /// Play tap: flips the Play/Undo pair once, then starts an adaptive round in auto-progress mode.
  /// It has no effect before the layout exists.
  /// </summary>
  void TogglePlayMenu(object sender = null) {
    if (mPlayUndoButtons == null) {
      return;
    }
    mPlayUndoButtons.ToggleOnce();
    MenuStartAutoProgress();
  }

  /// <summary>
  /// Heart tap: flips the Heart/Lock pair, toggles TheGame's level-state wait and bumps
  /// sSecretCounter. It has no effect before the layout exists.
  /// </summary>
  void ToggleHeartMenu(object sender = null) {
    if (mHeartLockButtons == null) {
      return;
    }
    mHeartLockButtons.Toggle();
    TheGame.Instance.ToggleLevelStateWait();
    sSecretCounter++;
  }

  /// <summary>
  /// Each group is null-checked, so calling this before InitializePlayLayout does nothing.
  /// </summary>
  public void HidePlayControls() {
    if (mPlayUndoButtons != null) {
      mPlayUndoButtons.Hide();
    }
    if (mBrainButtons != null) {
      mBrainButtons.Hide();
    }
  }

  public void ShowPlayControls() {
    if (mPlayUndoButtons != null) {
      mPlayUndoButtons.Show();
    }
    if (mBrainButtons != null) {
      mBrainButtons.Show();
    }
  }

  /// <summary>
  /// Local helpers build 40-point SpriteFont labels and image items that zoom on touch; every
  /// position is an offset from the parent menu.
  /// </summary>
  void InitializePlayLayout() {
    CCMenuItem CreateMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
      CCPoint p = new CCPoint(offsetX, offsetY);
      CCMenuItemLabel label = new CCMenuItemLabel(new CCLabel(name, Settings.FontName, 40, CCLabelFormat.SpriteFont), target);
      label.Position = p;
      return label;
    }

    CCMenuItem CreateMenuItemImageDouble(CCSprite sprite1, CCSprite sprite2, System.Action<object> action, float x, float y) {
      CCMenuItemImage menuItem = new CCMenuItemImage(sprite1, sprite2, action);
      menuItem.Position = new CCPoint(x, y);
      menuItem.ZoomBehaviorOnTouch = true;
      return menuItem;
    }

    CCMenuItem CreateMenuItemImage(CCSprite sprite, System.Action<object> action, float x, float y) {
      return CreateMenuItemImageDouble(sprite, sprite, action, x, y);
    }

    // For a 1280-wide window: x1 = -320 and spriteOffX = 320, so Play sits at x 0, Heart at +320
    // and Brain at -320 within the menu. Integer division truncates toward zero.
    int SceneWidth = (int)Settings.WinSize.Width;
    var x1 = -SceneWidth / 4;
    int spriteOffX = (int)Settings.WinSize.Width / 4;
    int spriteOffY = 0;
    int y1 = 0;
    var play = CreateMenu("Play", TogglePlayMenu, x1 + spriteOffX, y1 + spriteOffY);
    // Undo starts at OffScreen; as a child offset this puts it 1000 points left of and below the
    // menu's origin.
    var undo = CreateMenu("Undo", MenuUndo, Settings.OffScreen.X, Settings.OffScreen.Y);
    mPlayUndoButtons = new CustomMenuItems(new List<CCMenuItem> { play, undo });

    var sprite = new CCSprite("images/Brain80.png");
    var spriteHeart = new CCSprite("images/Heart80.png");
    var spriteLock = new CCSprite("images/Lock80.png");
    var spriteUnlock = new CCSprite("images/Unlock80.png");

    var heart = CreateMenuItemImage(spriteHeart, ToggleHeartMenu, x1 + spriteOffX * 2, y1 + spriteOffY);
    // Lock/Unlock uses two sprites for the normal and selected images and shares ToggleHeartMenu
    // with the heart.
    var unlock = CreateMenuItemImageDouble(spriteLock, spriteUnlock, ToggleHeartMenu, Settings.OffScreen.X, Settings.OffScreen.Y);
    mHeartLockButtons = new CustomMenuItems(new List<CCMenuItem> { heart, unlock });

    var brain = CreateMenuItemImage(sprite, MenuStartAutoProgress, x1, y1 + spriteOffY);
    mBrainButtons = new CustomMenuItems(new List<CCMenuItem> { brain });
    // Brain is created at x1 but moved straight to OffScreen, so of the five items only Play and
    // Heart start at real offsets.
    brain.Position = Settings.OffScreen;

    // All five items share one menu placed at Settings.Middle, so the offsets above are relative
    // to the window center.
    var leftMenu = new CCMenu(play, brain, undo, heart, unlock);
    leftMenu.Position = Settings.Middle;
    TheGame.Layer.AddChild(leftMenu, (int)Z_Order.Menu);

    // With width 1280: Slow is at -320, Fast at +320 and Q at 610, which is x 1250 after adding
    // Middle.X 640, 30 points inside the right edge. The menu sits at y 0, so y 60 is just above
    // the bottom.
    var x2 = -SceneWidth / 4;
    var y2 = 60;
    int speedOffX = (int)Settings.WinSize.Width / 4;
    int speedOffY = 0;

    var slow = CreateMenu("Slow", MenuSpeedDown, x2, y2 + speedOffY);
    var fast = CreateMenu("Fast", MenuSpeedUp, x2 + 2 * speedOffX, y2 + speedOffY);
    var quit = CreateMenu("Q", ToggleQuit, x2 + 3 * speedOffX - 30, y2 + speedOffY);
    var rightMenu = new CCMenu(slow, fast, quit);
    rightMenu.Position = new CCPoint(Settings.Middle.X, 0);
    TheGame.Layer.AddChild(rightMenu, (int)Z_Order.Menu);

    int quitOffX = 0;
    int quitOffY1 = 250;
    int quitOffY2 = 100;
    // Cancel sits 250 and Quit 350 above the menu origin, so both appear above the center when
    // shown.
    mQuitMenu = new CCMenu(CreateMenu("Cancel", ToggleQuit, quitOffX, quitOffY1), CreateMenu("Quit", MenuQuit, quitOffX, quitOffY1 + quitOffY2));
    mQuitMenu.Position = Settings.OffScreen;
    TheGame.Layer.AddChild(mQuitMenu, (int)Z_Order.Menu);
  }

  /// <summary>
  /// Compact layout: four 22-point labels on one row 10 points below center, at x -270, -140, -10
  /// and 120.
  /// </summary>
  void InitializeSmallLayout() {
    CCMenuItem CreateMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
      CCPoint p = new CCPoint(offsetX, offsetY);
      CCMenuItemLabel label = new CCMenuItemLabel(new CCLabel(name, Settings.FontName, 22), target);
      label.Position = p;
      return label;
    }

    int XPos = 400;
    int YPos = 60;
    int XSpread = 130;
    int YSpread = 50;
    var menu = new CCMenu(
                 CreateMenu("++", MenuSpeedUp, -XPos + XSpread, -YPos + YSpread),
                 CreateMenu("--", MenuSpeedDown, -XPos + 2 * XSpread, -YPos + YSpread),
                 CreateMenu("PLAY", MenuStartFullAnswer_Adaptive, -XPos + 3 * XSpread, -YPos + YSpread),
                 CreateMenu("UNDO", MenuClearChosen, -XPos + 4 * XSpread, -YPos + YSpread)
                 );
    menu.Position = Settings.Middle;
    TheGame.Layer.AddChild(menu, (int)Z_Order.Menu);
  }

  /// <summary>
  /// Builds a 5x5 grid of 22-point labels wired to individual TheGame steps. Columns run from x
  /// -300 to +300 in steps of 150, and rows from y -80 to +120 in steps of 50, relative to the
  /// center.
  /// </summary>
  void InitializeDebugGrid() {
    CCMenuItem CreateMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
      CCPoint p = new CCPoint(offsetX, offsetY);
      CCMenuItemLabel label = new CCMenuItemLabel(new CCLabel(name, Settings.FontName, 22), target);
      label.Position = p;
      return label;
    }

    Test();
    int XPos = -450;
    int YPos = -80;
    int XSpread = 150;
    int YSpread = 50;
    var menu = new CCMenu(
                 CreateMenu("CREATE", MenuCreateLevel, XPos + XSpread, YPos),
                 CreateMenu("RESET", MenuResetItems, XPos + 2 * XSpread, YPos),
                 CreateMenu("HIDE", MenuHideItems, XPos + 3 * XSpread, YPos),
                 CreateMenu("CHOICES", MenuDisplayChoices, XPos + 4 * XSpread, YPos),
                 CreateMenu("ANSWERS", MenuDisplayAnswer, XPos + 5 * XSpread, YPos),
                 CreateMenu("PRESENT", MenuPresentAnswers, XPos + XSpread, YPos + YSpread),
                 CreateMenu("MOREA", MenuAnswerCountIncrease, XPos + 2 * XSpread, YPos + YSpread),
                 CreateMenu("LESSA", MenuAnswerCountDecrease, XPos + 3 * XSpread, YPos + YSpread),
                 CreateMenu("MOREC", MenuCreatedCountIncrease, XPos + 4 * XSpread, YPos + YSpread),
                 CreateMenu("LESSC", MenuCreatedCountDecrease, XPos + 5 * XSpread, YPos + YSpread),
                 CreateMenu("CHOSEN", MenuDisplayChosen, XPos + XSpread, YPos + 2 * YSpread),
                 CreateMenu("CHECK", MenuCheckAndStart, XPos + 2 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("L-SET", MenuLevelSet, XPos + 3 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("L-UP", MenuLevelUp, XPos + 4 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("L-DOWN", MenuLevelDown, XPos + 5 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("UP-10", MenuLevelUp10, XPos + XSpread, YPos + 3 * YSpread),
                 CreateMenu("DN-10", MenuLevelDown10, XPos + 2 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("START", MenuStart, XPos + 3 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("SP-UP", MenuSpeedUp, XPos + 4 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("SP-DN", MenuSpeedDown, XPos + 5 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("UNDO", MenuClearChosen, XPos + XSpread, YPos + 4 * YSpread),
                 CreateMenu("PLAY", MenuStartFullAnswer, XPos + 2 * XSpread, YPos + 4 * YSpread),
                 CreateMenu("VERIFY", MenuVerifyAnswer, XPos + 3 * XSpread, YPos + 4 * YSpread),
                 CreateMenu("PLAY_AD", MenuStartFullAnswer_Adaptive, XPos + 4 * XSpread, YPos + 4 * YSpread),
                 CreateMenu("VERIFY_AD", MenuVerifyAnswer_Adaptive, XPos + 5 * XSpread, YPos + 4 * YSpread)
                 );
    menu.Position = Settings.Middle;
    TheGame.Layer.AddChild(menu, (int)Z_Order.Menu);
  }

  void Test() {
  }

  /// <summary>
  /// Handlers forward to TheGame.Instance and ignore sender; its null default lets them be called
  /// directly. Here the level is created before its question.
  /// </summary>
  void MenuCreateLevel(object sender = null) {
    TheGame.Instance.CreateLevel();
    TheGame.Instance.CreateQuestion();
  }

  void MenuResetItems(object sender = null) {
    TheGame.Instance.ResetItems();
  }

  void MenuHideItems(object sender = null) {
    TheGame.Instance.HideItems();
  }

  void MenuDisplayChoices(object sender = null) {
    TheGame.Instance.DisplayChoices();
  }

  void MenuDisplayAnswer(object sender = null) {
    TheGame.Instance.DisplayAnswer();
  }

  void MenuPresentAnswers(object sender = null) {
    TheGame.Instance.PresentAnswers();
  }

  void MenuAnswerCountIncrease(object sender = null) {
    TheGame.Instance.SpritesAnswerCountIncrease();
  }

  void MenuAnswerCountDecrease(object sender = null) {
    TheGame.Instance.SpritesAnswerCountDecrease();
  }

  void MenuCreatedCountIncrease(object sender = null) {
    TheGame.Instance.SpritesCreatedCountIncrease();
  }

  void MenuCreatedCountDecrease(object sender = null) {
    TheGame.Instance.SpritesCreatedCountDecrease();
  }

  void MenuDisplayChosen(object sender = null) {
    TheGame.Instance.DisplayChosen();
  }

  /// <summary>
  /// Checks the current answer before starting the next action.
  /// </summary>
  void MenuCheckAndStart(object sender = null) {
    TheGame.Instance.CheckCorrect();
    TheGame.Instance.ActionStart();
  }

  void MenuLevelSet(object sender = null) {
    TheGame.Instance.LevelSet();
  }

  void MenuLevelUp(object sender = null) {
    TheGame.Instance.LevelUp();
  }

  void MenuLevelDown(object sender = null) {
    TheGame.Instance.LevelDown();
  }

  void MenuLevelUp10(object sender = null) {
    TheGame.Instance.LevelUp10();
  }

  void MenuLevelDown10(object sender = null) {
    TheGame.Instance.LevelDown10();
  }

  void MenuStart(object sender = null) {
    TheGame.Instance.ActionStart();
  }

  void MenuSpeedUp(object sender = null) {
    TheGame.Instance.SpeedUp();
  }

  void MenuSpeedDown(object sender = null) {
    TheGame.Instance.SpeedDown();
  }

  void MenuClearChosen(object sender = null) {
    TheGame.Instance.ClearChosen();
  }

  void MenuStartFullAnswer(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer();
  }

  void MenuVerifyAnswer(object sender = null) {
    TheGame.Instance.ActionProgressVerifyAnswer();
  }

  void MenuStartFullAnswer_Adaptive(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer_Adaptive();
  }

  void MenuVerifyAnswer_Adaptive(object sender = null) {
    TheGame.Instance.ActionProgressVerifyAnswer_Adaptive(1.0f);
  }

  void MenuStartManualProgress(object sender = null) {
    // This handler and the next both start an adaptive round and differ only in the game mode
    // passed.
    TheGame.Instance.ActionStartFullAnswer_Adaptive(eGameMode.eGameModeManualProgress);
  }

  void MenuStartAutoProgress(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer_Adaptive(eGameMode.eGameModeAutoProgress);
  }

  void MenuQuit(object sender = null) {
    // Exit is handed to platform-specific code through Program.PlatformCode.
    Program.PlatformCode("Exit");
  }

  void MenuExitGame(object sender = null) {
    TheGame.Instance.ExitGame();
  }

  void MenuToggleLevelStateWait(object sender = null) {
    TheGame.Instance.ToggleLevelStateWait();
  }

  void MenuUndo(object sender = null) {
    TheGame.Instance.UndoOne();
  }

  /// <summary>
  /// Wraps one 22-point label in its own menu at the window center plus the offsets. For example,
  /// 1280x720 with offsets (100, -50) gives (740, 310). Each call adds a new menu node.
  /// </summary>
  internal static void AddLabelMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
    CCSize s = Settings.WinSize;
    CCPoint p = new CCPoint(s.Width / 2 + offsetX, s.Height / 2 + offsetY);
    CCMenuItem item = new CCMenuItemLabel(new CCLabel(name, Settings.FontName, 22), target);
    var menu = new CCMenu(item);
    menu.Position = p;
    TheGame.Layer.AddChild(menu, (int)Z_Order.Menu);
  }

  /// <summary>
  /// Adds the offsets to the window center and adds a single-item menu to the layer.
  /// </summary>
  internal static void AddCenteredLabelMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
    CCSize s = Settings.WinSize;
    CCPoint p = new CCPoint(s.Width / 2 + offsetX, s.Height / 2 + offsetY);
    CCMenuItem item = new CCMenuItemLabel(new CCLabel(name, Settings.FontName, 22), target);
    var menu = new CCMenu(item);
    menu.Position = p;
    TheGame.Layer.AddChild(menu, (int)Z_Order.Menu);
  }
}
}
