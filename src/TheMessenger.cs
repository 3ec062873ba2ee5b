/*
 * Drives the on-screen tutorial and info text on TheGame.Layer. Initialize creates a message
 * label, an info label and a brain sprite, places them above the center, then fills mMessages with
 * ten (text, position) steps. Each ShowTutorialSingle call shows the next step and advances a
 * wrapping index. When the index wraps back to 0, the tutorial is marked complete and later calls
 * do nothing. ShowSecretDisableAds reuses the info label for a timed run of messages.
 */
using System.Collections.Generic;
using CocosSharp;
using MonoUtilities;
using SimpleCocos;

namespace RalleNix {

sealed class TheMessenger : CommonSingleton<TheMessenger> {

  static CCLabel Messages { get; set; }
  static CCLabel Info { get; set; }
  static CCSprite Brainya { get; set; }

  /// <summary>
  /// Tutorial steps in display order; an empty text placed at OffScreen hides the label for that
  /// step.
  /// </summary>
  List<System.Tuple<string, CCPoint>> mMessages = new List<System.Tuple<string, CCPoint>>();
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

    Messages.Position = new CCPoint(Settings.WinSize.Center.X, Settings.WinSize.Center.Y + 200);

    InfoPosition = new CCPoint(Settings.WinSize.Center.X, Settings.WinSize.Center.Y + 100);
    Info.Position = InfoPosition;
    Brainya.Position = new CCPoint(InfoPosition.X, InfoPosition.Y + 80);

    SetupTutorial();
  }

  void SetupTutorial() {
    var position = new CCPoint(Settings.WinSize.Center.X, Settings.WinSize.Center.Y - 100);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap Play to Start", position));


    // Quarter-window offsets: for 1280x720 this is (320, 540), up and to the left of center.
    position = new CCPoint(Settings.WinSize.Center.X - Settings.WinSize.Width * 0.25f, Settings.WinSize.Center.Y + Settings.WinSize.Height * 0.25f);
    mMessages.Add(new System.Tuple<string, CCPoint>("Memorize this", position));

    position = new CCPoint(Settings.WinSize.Center.X - Settings.WinSize.Width * 0.25f, Settings.WinSize.Center.Y - Settings.WinSize.Height * 0.25f);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap what you saw", position));

    position = new CCPoint(Settings.WinSize.Center.X, Settings.WinSize.Center.Y - Settings.WinSize.Height * 0.25f);
    mMessages.Add(new System.Tuple<string, CCPoint>("You chose these, answer is above", position));

    position = Settings.OffScreen;
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));

    position = new CCPoint(Settings.WinSize.Center.X, Settings.WinSize.Center.Y + 80);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap me, Brainya for a different challenge", position));

    position = Settings.OffScreen;
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));


    position = new CCPoint(Settings.WinSize.Center.X, Settings.WinSize.Center.Y + 80);
    mMessages.Add(new System.Tuple<string, CCPoint>("Tap Heart to lock and unlock challenge difficulty", position));

    position = Settings.OffScreen;
    mMessages.Add(new System.Tuple<string, CCPoint>("", position));
  }

  void Hide() {
    Messages.Position = Settings.OffScreen;
  }

  void Show() {
    if (Count > 0) {
      // The modulo keeps any CurrentIndex in range; for example, 13 with ten steps shows entry 3.
      int stepIndex = CurrentIndex % Count;
      var message = mMessages[stepIndex];
      if (message != null) {
        Messages.Text = message.Item1;
        Messages.Position = message.Item2;
      }
    }
  }

  /// <summary>
  /// Needs at least two steps. It shows the current step, then advances with wraparound, so index 9
  /// of ten shows the last step and returns to 0.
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
  public void ShowTutorialSingle() {
    if (mIsTutorialComplete) {
      return;
    }

    ShowOne();
    // Reaching 0 means every step has been shown once.
    if (CurrentIndex == 0) {
      mIsTutorialComplete = true;
    }

    // After the second step is shown, the welcome text and brain sprite are parked at OffScreen.
    if (CurrentIndex == 2) {
      Info.Position = Settings.OffScreen;
      Brainya.Position = Settings.OffScreen;
    }
  }

  public void ShowSecretDisableAds() {
    Info.Position = InfoPosition;
    Info.Text = "Secret found: ads now disabled! Congrats!";
    // Callbacks with delays of 7, 15 and 16 seconds change the info text in turn, then park and
    // clear it.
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
