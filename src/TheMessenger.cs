using System.Collections.Generic;
using CocosSharp;
using MonoUtilities;
using SimpleCocos;

namespace RalleNix {

/// <summary>
/// Singleton that owns the tutorial caption, the info line and the Brainya sprite, all drawn at the
/// Info z-order.
/// </summary>
sealed class TheMessenger : CommonSingleton<TheMessenger> {

  static CCLabel Messages { get; set; }
  static CCLabel Info { get; set; }
  static CCSprite Brainya { get; set; }

  List<System.Tuple<string, CCPoint>> mMessages = new List<System.Tuple<string, CCPoint>>();
  /// <summary>
  /// Returns 0 instead of throwing if the list is null.
  /// </summary>
  int Count { get { return mMessages == null ? 0 : mMessages.Count; } }
  static CCPoint InfoPosition { get; set; }
  public int CurrentIndex { get; set; }

  TheMessenger() {
  }

  protected override void Initialize() {
    CurrentIndex = 0;
    Messages = new CCLabel("Brainya", Settings.FontName, 22, CCLabelFormat.SpriteFont);
    TheGame.Layer.AddChild(Messages, (int)Z_Order.Info);

    Info = new CCLabel("Brainya here, welcome to my memory challenge!", Settings.FontName, 22, CCLabelFormat.SpriteFont);
    TheGame.Layer.AddChild(Info, (int)Z_Order.Info);

    Brainya = new CCSprite("images/Brain80.png");
    TheGame.Layer.AddChild(Brainya, (int)Z_Order.Info);

    float offsetX = 0;
    float offsetY = 200;
    float qx = Settings.WinSize.Center.X + offsetX;
    float qy = Settings.WinSize.Center.Y + offsetY;
    Messages.Position = new CCPoint(qx, qy);

    // Info sits 100 above centre, and Brainya sits another 80 above Info.
    float ai = 0;
    float aj = 100;
    float qai = Settings.WinSize.Center.X + ai;
    float qaj = Settings.WinSize.Center.Y + aj;
    InfoPosition = new CCPoint(qai, qaj);
    Info.Position = InfoPosition;
    Brainya.Position = new CCPoint(qai, qaj + 80);

    SetupTutorial();
  }

  /// <summary>
  /// Steps are shown in list order. Entries with an empty caption placed at OffScreen hide the
  /// caption for a step, so inserting or removing entries shifts which game event shows which hint.
  /// </summary>
  void SetupTutorial() {
    var position = Settings.WinSize.Center;

    float al = 0;
    float am = -100;
    float qal = Settings.WinSize.Center.X + al;
    float qam = Settings.WinSize.Center.Y + am;
    position = new CCPoint(qal, qam);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap Play to Start", position));


    float bl = -(Settings.WinSize.Width * 0.25f);
    float bm = (Settings.WinSize.Height * 0.25f);
    float qbl = Settings.WinSize.Center.X + bl;
    float qbm = Settings.WinSize.Center.Y + bm;
    position = new CCPoint(qbl, qbm);
    mMessages.Add(new System.Tuple<string, CCPoint>("Memorize this", position));

    float cl = -(Settings.WinSize.Width * 0.25f);
    float cm = -(Settings.WinSize.Height * 0.25f);
    float qcl = Settings.WinSize.Center.X + cl;
    float qcm = Settings.WinSize.Center.Y + cm;
    position = new CCPoint(qcl, qcm);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap what you saw", position));

    float dl = 0;
    float dm = -(Settings.WinSize.Height * 0.25f);
    float qdl = Settings.WinSize.Center.X + dl;
    float qdm = Settings.WinSize.Center.Y + dm;
    position = new CCPoint(qdl, qdm);
    mMessages.Add(new System.Tuple<string, CCPoint>("You chose these, answer is above", position));

    position = Settings.OffScreen;
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));

    float fl = 0;
    float fm = 80;
    float qfl = Settings.WinSize.Center.X + fl;
    float qfm = Settings.WinSize.Center.Y + fm;
    position = new CCPoint(qfl, qfm);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap me, Brainya for a different challenge", position));

    position = Settings.OffScreen;
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));


    float gl = 0;
    float gm = 80;
    float qgl = Settings.WinSize.Center.X + gl;
    float qgm = Settings.WinSize.Center.Y + gm;
    position = new CCPoint(qgl, qgm);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap Heart to lock and unlock challenge difficulty", position));

    position = Settings.OffScreen;
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));
  }

  void Hide() {
    Messages.Position = Settings.OffScreen;
  }

  void Show() {
    if (Count > 0) {
      // The modulo keeps any CurrentIndex in range, for example 12 % 10 = 2.
      int stepIndex = CurrentIndex % Count;
      var mm = mMessages[stepIndex];
      if (mm != null) {
        Messages.Text = mm.Item1;
        Messages.Position = mm.Item2;
      }
    }
  }

  /// <summary>
  /// Shows the current step, then advances and wraps. With one message or none it does nothing.
  /// </summary>
  void ShowOne() {
    if (Count > 1) {
      CurrentIndex %= Count;
      Show();
      CurrentIndex++;
      CurrentIndex %= Count;
    }
  }

  bool mIsTutorialComplete;
  /// <summary>
  /// Shows one step per call. Completion is set once the index wraps back to 0, so the last entry
  /// is the final step shown.
  /// </summary>
  public void ShowTutorialSingle() {
    if (mIsTutorialComplete) {
      return;
    }

    ShowOne();
    if (CurrentIndex == 0) {
      mIsTutorialComplete = true;
    }

    // Index 2 means the first two steps have just been shown, so the welcome text and sprite are
    // moved away.
    if (CurrentIndex == 2) {
      Info.Position = Settings.OffScreen;
      Brainya.Position = Settings.OffScreen;
    }
  }

  public void ShowSecretDisableAds() {
    Info.Position = InfoPosition;
    Info.Text = "Secret found: ads now disabled! Congrats!";
    // Each one-shot timer uses a repeat of 0 and a delay of 7, 15 or 16 seconds. Calling this
    // again while they are pending adds another set of timers.
    TheGame.Layer.Schedule((float t) => {
      Info.Text = "Give feedback on the PlayStore if you appreciated this!";
    }, 0, 0, 7);
    TheGame.Layer.Schedule((float t) => {
      Info.Text = "More Brainya secrets to come. Stay tuned!";
    }, 0, 0, 15);
    TheGame.Layer.Schedule((float t) => {
      Info.Position = Settings.OffScreen;
      Info.Text = "";
    }, 0, 0, 16);
  }
}
}
