/*
 * Holds shared screen constants and font names; Middle is derived from WinSize when Initialize
 * runs, so WinSize must be set before that.
 */
using CocosSharp;
using MonoUtilities;

namespace RalleNix {

  sealed class Settings : CommonSingleton<Settings> {

    public static CCSize WinSize = new CCSize();
    public static readonly CCPoint OffScreen = new CCPoint(-1000, -1000);
    public static CCPoint Middle = new CCPoint();
    public static string FontName = "fonts/Memoria";
    public static string FontName_System = "Arial";

    public const int MaxLineLength = 5;

    Settings() {
    }

    protected override void Initialize() {
      // With a 1280x720 window, Middle becomes (640, 360).
      Middle = new CCPoint(WinSize.Width / 2, WinSize.Height / 2);
    }
  }
  
}
