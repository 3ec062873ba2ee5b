using CocosSharp;

namespace RalleNix
{
    static class Program
    {
        static void Main()
        {
            CreateApplication().StartGame();
        }

        /// <summary>
        /// The application as Main starts it: a 1280x720 window and the game's delegate.
        /// </summary>
        internal static CCApplication CreateApplication()
        {
            CCApplication application = new CCApplication(new CCSize(1280f, 720f));
            application.ApplicationDelegate = new AppDelegate();
            return application;
        }

        /// <summary>
        /// Work that differs from platform to platform. "Exit" ends the game; with no command there
        /// is nothing to do on this one.
        /// </summary>
        public static void PlatformCode(string command = null)
        {
            if (command == "Exit")
            {
                TheGame.Instance.ExitGame();
            }
        }
    }

    /// <summary>
    /// Sets the game up in the window once the application has launched.
    /// </summary>
    class AppDelegate : CCApplicationDelegate
    {
        public override void ApplicationDidFinishLaunching(CCApplication application, CCWindow mainWindow)
        {
            // Settings derives Middle from WinSize, and TheMenu needs Middle.
            Settings.WinSize = mainWindow.WindowSizeInPixels;
            var settings = CommonSingleton<Settings>.Instance;

            CCScene scene = new CCScene(mainWindow);
            scene.AddChild(TheGame.Layer);
            mainWindow.RunWithScene(scene);

            var game = CommonSingleton<TheGame>.Instance;
        }
    }
}
