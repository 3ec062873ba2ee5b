// Stand-in for the CocosSharp engine, which no registry here serves: the application, its window
// and the audio engine. It draws and plays nothing. StartGame runs the game as text: a line read
// is a tap "x y" in window coordinates, and the screen is printed whenever it changes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace CocosSharp
{
    public class CCApplicationDelegate
    {
        public virtual void ApplicationDidFinishLaunching(CCApplication application, CCWindow mainWindow)
        {
        }
    }

    public class CCWindow
    {
        internal CCWindow(CCApplication application, CCSize size)
        {
            Application = application;
            WindowSizeInPixels = size;
        }

        internal CCApplication Application { get; }
        public CCSize WindowSizeInPixels { get; }
        internal CCScene RunningScene { get; private set; }

        public void RunWithScene(CCScene scene)
        {
            RunningScene = scene;
            scene.Enter();
        }
    }

    public class CCApplication
    {
        public CCApplication(CCSize windowSize)
        {
            MainWindow = new CCWindow(this, windowSize);
        }

        public CCApplicationDelegate ApplicationDelegate { get; set; }
        public CCWindow MainWindow { get; }
        public bool Exited { get; private set; }

        internal static string ContentPath(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Content", file);
            if (!File.Exists(path)) { throw new FileNotFoundException("No content file " + file, path); }
            return path;
        }

        public void ExitGame()
        {
            Exited = true;
        }

        /// <summary>
        /// Moves the game's time on by the given seconds.
        /// </summary>
        public void Update(float seconds)
        {
            CCScheduler.Advance(seconds);
        }

        /// <summary>
        /// A tap at a window point, handed to the nodes of the running scene, the highest z first.
        /// </summary>
        public void Tap(float x, float y)
        {
            CCTouch touch = new CCTouch(new CCPoint(x, y));
            foreach (CCNode node in MainWindow.RunningScene.InDrawOrder().Reverse().ToList())
            {
                if (node.Tap(touch)) { return; }
            }
        }

        /// <summary>
        /// A line for each label, sprite with a file, and drawing that lies inside the window.
        /// </summary>
        public List<string> Screen()
        {
            CCSize size = MainWindow.WindowSizeInPixels;
            return MainWindow.RunningScene.InDrawOrder().SelectMany(node => node.Shows())
                .Where(shown => shown.At.X >= 0f && shown.At.Y >= 0f && shown.At.X <= size.Width && shown.At.Y <= size.Height)
                .Select(shown => $"{shown.What} at {(int)Math.Round(shown.At.X)},{(int)Math.Round(shown.At.Y)}")
                .ToList();
        }

        /// <summary>
        /// Launches the game, then runs it in real time until ExitGame or the end of the input.
        /// </summary>
        public void StartGame()
        {
            ApplicationDelegate.ApplicationDidFinishLaunching(this, MainWindow);

            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) { lines.Add(line); }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            int soundsShown = 0;
            string shown = null;
            while (!Exited)
            {
                List<string> sounds = CCAudioEngine.SharedEngine.Started;
                for (; soundsShown < sounds.Count; soundsShown++) { Console.WriteLine("sound " + sounds[soundsShown]); }

                string screen = string.Join("\n", Screen()) + "\n";
                if (screen != shown)
                {
                    Console.WriteLine(screen);
                    shown = screen;
                }

                if (lines.TryTake(out string tap, 20))
                {
                    string[] xy = tap.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                    {
                        Tap(x, y);
                    }
                }
                else if (lines.IsCompleted)
                {
                    break;
                }

                double now = clock.Elapsed.TotalSeconds;
                Update((float)(now - last));
                last = now;
            }
        }
    }

    /// <summary>
    /// Plays nothing: it finds the sound file as CCSprite finds an image, fails on a missing one,
    /// and lists each sound as it starts.
    /// </summary>
    public class CCAudioEngine
    {
        public static CCAudioEngine SharedEngine { get; } = new CCAudioEngine();

        /// <summary>
        /// The files of the sounds started so far, in order.
        /// </summary>
        public List<string> Started { get; } = new List<string>();

        /// <summary>
        /// True from the start of the music on; nothing here stops it.
        /// </summary>
        public bool BackgroundMusicPlaying { get; private set; }

        public void PlayEffect(string filename)
        {
            CCApplication.ContentPath(filename);
            Started.Add(filename);
        }

        public void PlayBackgroundMusic(string filename, bool loop)
        {
            PlayEffect(filename);
            BackgroundMusicPlaying = true;
        }
    }
}
