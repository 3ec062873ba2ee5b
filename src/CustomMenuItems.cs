using System.Collections.Generic;
using CocosSharp;
using RalleNix;

namespace SimpleCocos {

/// <summary>
/// Menu items that take turns at one place, the home, which is where the first item stands when
/// the group is made. One item shows there at a time; the others wait at Settings.OffScreen.
/// </summary>
class CustomMenuItems {

  readonly List<CCMenuItem> mItems;
  readonly CCPoint mHome;
  int mCurrent;
  bool mIsToggled;

  public CustomMenuItems(List<CCMenuItem> items) {
    mItems = items;
    mHome = items[0].Position;
  }

  /// <summary>
  /// Sends the shown item off screen and brings the next one home, wrapping back to the first.
  /// </summary>
  public void Toggle() {
    Hide();
    mCurrent = (mCurrent + 1) % mItems.Count;
    Show();
  }

  /// <summary>
  /// Toggles the first time only, so Play gives way to Undo and Undo stays.
  /// </summary>
  public void ToggleOnce() {
    if (mIsToggled) {
      return;
    }
    mIsToggled = true;
    Toggle();
  }

  public void Hide() {
    mItems[mCurrent].Position = Settings.OffScreen;
  }

  public void Show() {
    mItems[mCurrent].Position = mHome;
  }
}
}
