using System.Collections.Generic;
using CocosSharp;
using MonoUtilities;
using SimpleCocos;

namespace RalleNix {

/// <summary>
/// Singleton that builds the on-screen controls once, when the instance is initialized, and routes
/// their taps to the game.
/// </summary>
sealed class TheMenu : CommonSingleton<TheMenu> {

  CCMenu mQuitMenu;
  CustomMenuItems mBrainButtons;
  CustomMenuItems mPlayUndoButtons;
  CustomMenuItems mHeartLockButtons;
  /// <summary>
  /// Counts heart or lock taps and is never reset here. It is public so other code can read it as a
  /// tap count.
  /// </summary>
  public static int sSecretCounter;

  TheMenu() {
  }

  protected override void Initialize() {
    Initialize3();
  }

  /// <summary>
  /// Shows or hides the quit confirmation. The sender argument is unused, so this can be called
  /// directly or used as a menu callback.
  /// </summary>
  public void ToggleQuit(object sender = null) {
    // The menu is hidden by parking it at OffScreen, so this exact comparison is what tells shown
    // from hidden. It works because OffScreen is readonly and assigned unchanged.
    if (mQuitMenu.Position == Settings.OffScreen) {
      mQuitMenu.Position = Settings.WinSize.Center;
    } else {
      mQuitMenu.Position = Settings.OffScreen;
    }

    // Unscheduling first restarts the timer on every toggle. Otherwise a tick left over from an
    // earlier toggle could hide a menu that was just reopened.
    TheGame.Layer.Unschedule(QuitTicker);
    TheGame.Layer.ScheduleOnce(QuitTicker, 5.0f);
  }

  /// <summary>
  /// Hides the quit menu when the 5 second timer fires. The interval argument is only there to
  /// match the scheduler's signature.
  /// </summary>
  void QuitTicker(float interval = 1.0f) {
    mQuitMenu.Position = Settings.OffScreen;

  }

  /// <summary>
  /// Play tap: swaps Play for Undo once, then starts an auto-progress round, the same as tapping
  /// the brain.
  /// </summary>
  void TogglePlayMenu(object sender = null) {
    if (mPlayUndoButtons == null) {
      return;
    }
    mPlayUndoButtons.ToggleOnce();
    MenuTest27();
  }

  /// <summary>
  /// Heart or lock tap: flips the heart and lock pair and toggles the game's level wait state. The
  /// order of the two calls matters because the pair shows which state is current.
  /// </summary>
  void ToggleHeartMenu(object sender = null) {
    if (mHeartLockButtons == null) {
      return;
    }
    mHeartLockButtons.Toggle();
    TheGame.Instance.ToggleLevelStateWait();
    // Each tap is counted. The count is the tap sequence that other code can read.
    sSecretCounter++;
  }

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
  /// Builds the live layout. Items are positioned relative to their menu's centre, so x1 = -W/4
  /// with spriteOffX = W/4 puts Play at 0 and the heart at +W/4. On a 1280 wide screen that gives
  /// brain -320, Play 0, heart +320.
  /// </summary>
  void Initialize3() {
    CCMenuItem CreateMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
      CCSize s = Settings.WinSize;
      CCPoint p = new CCPoint(offsetX, offsetY);
      // Size 40 SpriteFont labels. The other layouts use size 22 with the default format.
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

    int SceneWidth = (int)Settings.WinSize.Width;
    var x1 = -SceneWidth / 4;
    int spriteOffX = (int)Settings.WinSize.Width / 4;
    int spriteOffY = 0;
    int y1 = 0;
    var play = CreateMenu("Play", TogglePlayMenu, x1 + spriteOffX, y1 + spriteOffY);
    // Undo starts off screen. CustomMenuItems decides when it replaces Play.
    var undo = CreateMenu("Undo", MenuTest31, Settings.OffScreen.X, Settings.OffScreen.Y);
    mPlayUndoButtons = new CustomMenuItems(new List<CCMenuItem> { play, undo });

    var sprite = new CCSprite("images/Brain80.png");
    var spriteHeart = new CCSprite("images/Heart80.png");
    var spriteLock = new CCSprite("images/Lock80.png");
    var spriteUnlock = new CCSprite("images/Unlock80.png");

    var heart = CreateMenuItemImage(spriteHeart, ToggleHeartMenu, x1 + spriteOffX * 2, y1 + spriteOffY);
    // A double image item whose selected sprite is the unlock image. It shares the heart's
    // callback, so both items toggle the same state.
    var unlock = CreateMenuItemImageDouble(spriteLock, spriteUnlock, ToggleHeartMenu, Settings.OffScreen.X, Settings.OffScreen.Y);
    mHeartLockButtons = new CustomMenuItems(new List<CCMenuItem> { heart, unlock });

    var brain = CreateMenuItemImage(sprite, MenuTest27, x1, y1 + spriteOffY);
    mBrainButtons = new CustomMenuItems(new List<CCMenuItem> { brain });
    // The brain stays hidden until ShowPlayControls moves it on screen.
    brain.Position = Settings.OffScreen;

    // All five items share one menu, so their positions are offsets from Settings.Middle. Settings
    // must be initialized before this so Middle is not still zero.
    var leftMenu = new CCMenu(play, brain, undo, heart, unlock);
    leftMenu.Position = Settings.Middle;
    TheGame.Layer.AddChild(leftMenu, (int)Z_Order.Menu);

    var x2 = -SceneWidth / 4;
    var y2 = 60;
    int speedOffX = (int)Settings.WinSize.Width / 4;
    int speedOffY = 0;

    // There is nothing at x2 + speedOffX, which leaves a gap between Slow and Fast. Q sits 30
    // units in from 3/4 of the width.
    var slow = CreateMenu("Slow", MenuTest20, x2, y2 + speedOffY);
    var fast = CreateMenu("Fast", MenuTest19, x2 + 2 * speedOffX, y2 + speedOffY);
    var menu = CreateMenu("Q", ToggleQuit, x2 + 3 * speedOffX - 30, y2 + speedOffY);
    var rightMenu = new CCMenu(slow, fast, menu);
    // The menu's X is the screen centre and its Y is 0, so the 60 unit y2 sits near the bottom
    // edge.
    rightMenu.Position = new CCPoint(Settings.Middle.X, 0);
    TheGame.Layer.AddChild(rightMenu, (int)Z_Order.Menu);

    int quitOffX = 0;
    int quitOffY1 = 250;
    int quitOffY2 = 100;
    // Quit sits 100 units above Cancel. Both buttons hide together because they share one menu.
    mQuitMenu = new CCMenu(CreateMenu("Cancel", ToggleQuit, quitOffX, quitOffY1), CreateMenu("Quit", MenuTest28, quitOffX, quitOffY1 + quitOffY2));
    mQuitMenu.Position = new CCPoint(Settings.OffScreen.X, Settings.OffScreen.Y);
    TheGame.Layer.AddChild(mQuitMenu, (int)Z_Order.Menu);
  }

  /// <summary>
  /// An alternative small-font layout, not called from Initialize.
  /// </summary>
  void Initialize1() {
    CCMenuItem CreateMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
      CCSize s = Settings.WinSize;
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
                 CreateMenu("++", MenuTest19, -XPos + XSpread, -YPos + YSpread),
                 CreateMenu("--", MenuTest20, -XPos + 2 * XSpread, -YPos + YSpread),
                 CreateMenu("PLAY", MenuTest24, -XPos + 3 * XSpread, -YPos + YSpread),
                 CreateMenu("UNDO", MenuTest21, -XPos + 4 * XSpread, -YPos + YSpread)
                 );
    menu.Position = Settings.Middle;
    TheGame.Layer.AddChild(menu, (int)Z_Order.Menu);
  }

  /// <summary>
  /// Debug grid of 25 items: five columns 150 apart and five rows 50 apart, starting at -300,-80
  /// from the middle.
  /// </summary>
  void Initialize2() {
    CCMenuItem CreateMenu(string name, System.Action<object> target, float offsetX, float offsetY) {
      CCSize s = Settings.WinSize;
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
                 CreateMenu("CREATE", MenuTest, XPos + XSpread, YPos),
                 CreateMenu("RESET", MenuTest2, XPos + 2 * XSpread, YPos),
                 CreateMenu("HIDE", MenuTest3, XPos + 3 * XSpread, YPos),
                 CreateMenu("CHOICES", MenuTest4, XPos + 4 * XSpread, YPos),
                 CreateMenu("ANSWERS", MenuTest5, XPos + 5 * XSpread, YPos),
                 CreateMenu("PRESENT", MenuTest6, XPos + XSpread, YPos + YSpread),
                 CreateMenu("MOREA", MenuTest7, XPos + 2 * XSpread, YPos + YSpread),
                 CreateMenu("LESSA", MenuTest8, XPos + 3 * XSpread, YPos + YSpread),
                 CreateMenu("MOREC", MenuTest9, XPos + 4 * XSpread, YPos + YSpread),
                 CreateMenu("LESSC", MenuTest10, XPos + 5 * XSpread, YPos + YSpread),
                 CreateMenu("CHOSEN", MenuTest11, XPos + XSpread, YPos + 2 * YSpread),
                 CreateMenu("CHECK", MenuTest12, XPos + 2 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("L-SET", MenuTest13, XPos + 3 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("L-UP", MenuTest14, XPos + 4 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("L-DOWN", MenuTest15, XPos + 5 * XSpread, YPos + 2 * YSpread),
                 CreateMenu("UP-10", MenuTest16, XPos + XSpread, YPos + 3 * YSpread),
                 CreateMenu("DN-10", MenuTest17, XPos + 2 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("START", MenuTest18, XPos + 3 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("SP-UP", MenuTest19, XPos + 4 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("SP-DN", MenuTest20, XPos + 5 * XSpread, YPos + 3 * YSpread),
                 CreateMenu("UNDO", MenuTest21, XPos + XSpread, YPos + 4 * YSpread),
                 CreateMenu("PLAY", MenuTest22, XPos + 2 * XSpread, YPos + 4 * YSpread),
                 CreateMenu("VERIFY", MenuTest23, XPos + 3 * XSpread, YPos + 4 * YSpread),
                 CreateMenu("PLAY_AD", MenuTest24, XPos + 4 * XSpread, YPos + 4 * YSpread),
                 CreateMenu("VERIFY_AD", MenuTest25, XPos + 5 * XSpread, YPos + 4 * YSpread)
                 );
    menu.Position = Settings.Middle;
    TheGame.Layer.AddChild(menu, (int)Z_Order.Menu);
  }

  void Test() {
  }

  void MenuTest(object sender = null) {
    TheGame.Instance.CreateLevel();
    TheGame.Instance.CreateQuestion();
  }

  void MenuTest2(object sender = null) {
    TheGame.Instance.ResetItems();
  }

  void MenuTest3(object sender = null) {
    TheGame.Instance.HideItems();
  }

  void MenuTest4(object sender = null) {
    TheGame.Instance.DisplayChoices();
  }

  void MenuTest5(object sender = null) {
    TheGame.Instance.DisplayAnswer();
  }

  void MenuTest6(object sender = null) {
    TheGame.Instance.PresentAnswers();
  }

  void MenuTest7(object sender = null) {
    TheGame.Instance.SpritesAnswerCountIncrease();
  }

  void MenuTest8(object sender = null) {
    TheGame.Instance.SpritesAnswerCountDecrease();
  }

  void MenuTest9(object sender = null) {
    TheGame.Instance.SpritesCreatedCountIncrease();
  }

  void MenuTest10(object sender = null) {
    TheGame.Instance.SpritesCreatedCountDecrease();
  }

  void MenuTest11(object sender = null) {
    TheGame.Instance.DisplayChosen();
  }

  void MenuTest12(object sender = null) {
    TheGame.Instance.CheckCorrect();
    TheGame.Instance.ActionStart();
  }

  void MenuTest13(object sender = null) {
    TheGame.Instance.LevelSet();
  }

  void MenuTest14(object sender = null) {
    TheGame.Instance.LevelUp();
  }

  void MenuTest15(object sender = null) {
    TheGame.Instance.LevelDown();
  }

  void MenuTest16(object sender = null) {
    TheGame.Instance.LevelUp10();
  }

  void MenuTest17(object sender = null) {
    TheGame.Instance.LevelDown10();
  }

  void MenuTest18(object sender = null) {
    TheGame.Instance.ActionStart();
  }

  void MenuTest19(object sender = null) {
    TheGame.Instance.SpeedUp();
  }

  void MenuTest20(object sender = null) {
    TheGame.Instance.SpeedDown();
  }

  void MenuTest21(object sender = null) {
    TheGame.Instance.ClearChosen();
  }

  void MenuTest22(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer();
  }

  void MenuTest23(object sender = null) {
    TheGame.Instance.ActionProgressVerifyAnswer();
  }

  void MenuTest24(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer_Adaptive();
  }

  void MenuTest25(object sender = null) {
    TheGame.Instance.ActionProgressVerifyAnswer_Adaptive(1.0f);
  }

  void MenuTest26(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer_Adaptive(eGameMode.eGameModeManualProgress);
  }

  void MenuTest27(object sender = null) {
    TheGame.Instance.ActionStartFullAnswer_Adaptive(eGameMode.eGameModeAutoProgress);
  }

  void MenuTest28(object sender = null) {
    Program.PlatformCode("Exit");
  }

  void MenuTest29(object sender = null) {
    TheGame.Instance.ExitGame();
  }

  void MenuTest30(object sender = null) {
    TheGame.Instance.ToggleLevelStateWait();
  }

  void MenuTest31(object sender = null) {
    TheGame.Instance.UndoOne();
  }

  /// <summary>
  /// Places the item at screen centre plus the offsets. The menu itself is positioned, not the
  /// item.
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
  /// Same body as AddLabelMenu.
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
