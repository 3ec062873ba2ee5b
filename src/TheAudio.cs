using CocosSharp;
using MonoUtilities;

namespace RalleNix {

/// <summary>
/// Singleton that plays the items' notes and keeps the background music going.
/// </summary>
sealed class TheAudio : CommonSingleton<TheAudio> {

  TheAudio() {
  }

  /// <summary>
  /// Scheduled by TheGame; starts the music when none is playing.
  /// </summary>
  public void MusicTicker(float interval) {
    if (!CCAudioEngine.SharedEngine.BackgroundMusicPlaying) {
      CCAudioEngine.SharedEngine.PlayBackgroundMusic("sounds/music.wav", true);
    }
  }

  /// <summary>
  /// Plays the note of an item's id. Ids run from 0 to 9, one note each.
  /// </summary>
  public void PlayNote(int id) {
    CCAudioEngine.SharedEngine.PlayEffect("sounds/note" + id + ".wav");
  }
}
}
