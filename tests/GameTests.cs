/*
 * Every test drives the same application through the CocosSharp stub: it taps window points, moves
 * time with Update, and reads the printed screen, where each line is a thing with its place. Shown
 * parses those lines into text and coordinates; Row, Level, Tap and Choose build on it; and Until
 * advances time in small steps until a condition holds. Each test starts from the state the one
 * before it left, so the tests must run in the order DeclarationOrder gives them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using MonoUtilities;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace RalleNix.Tests
{
    /// <summary>
    /// The game's singletons are static, so the whole run plays one game, started as Main starts
    /// it, and the tests play it on in the order they are written.
    /// </summary>
    [TestCaseOrderer("RalleNix.Tests.DeclarationOrder", "RalleNix.Tests")]
    public class GameTests
    {
        /// <summary>
        /// The brain sprite at 320,360. The tests wait for it to show, then tap that point to start
        /// a new round.
        /// </summary>
        const string Brain = "sprite images/Brain80.png at 320,360";
        /// <summary>
        /// A red 70x70 line drawing, which the game draws over choices after wrong picks.
        /// </summary>
        const string Cross = "drawing line 70x70 #FF0000";

        /// <summary>
        /// Static initializers run in textual order, so App exists before Launch reads it for
        /// FirstScreen.
        /// </summary>
        static readonly CCApplication App = Program.CreateApplication();
        static readonly List<string> FirstScreen = Launch();

        /// <summary>
        /// Calls the delegate directly instead of StartGame, so no console loop or real clock runs;
        /// time moves only through Update.
        /// </summary>
        static List<string> Launch()
        {
            App.ApplicationDelegate.ApplicationDidFinishLaunching(App, App.MainWindow);
            return App.Screen();
        }

        static List<(string What, int X, int Y)> Shown()
        {
            return App.Screen().Select(line =>
            {
                // The last " at " splits text from place, so a label's text may itself hold " at
                // ". For example, "label \"Play\" at 640,360" gives ("label \"Play\"", 640, 360).
                // Screen rounds places to whole numbers and keeps only points inside the window,
                // so int.Parse sees non-negative integers.
                int at = line.LastIndexOf(" at ");
                string[] xy = line.Substring(at + 4).Split(',');
                return (line.Substring(0, at), int.Parse(xy[0]), int.Parse(xy[1]));
            }).ToList();
        }

        static void Tap(string what)
        {
            // First throws when nothing on screen matches, which fails the test.
            var shown = Shown().First(s => s.What == what);
            App.Tap(shown.X, shown.Y);
        }

        /// <summary>
        /// The one label at 640,60 holds the level, taken from between its first pair of quotes.
        /// "00" parses to 0, and Single throws when there is none or more than one.
        /// </summary>
        static int Level => int.Parse(Shown().Single(s => s.X == 640 && s.Y == 60 && s.What.StartsWith("label")).What.Split('"')[1]);

        /// <summary>
        /// The items of the top row (answers, picks) or of the lower row (choices, or the picks
        /// while the answer is checked), each with all that is drawn at its place.
        /// </summary>
        static List<(string What, int X, int Y)> Row(bool top)
        {
            // Item columns stand every 150 from 325 (325, 475, 625, 775, 925). For example, x 475
            // passes because (475-325)%150 is 0. Everything drawn at one place is joined in sorted
            // order, so a choice with a cross over it reads as one string whatever the draw order.
            // Rows come top first, then left to right.
            return Shown().Where(s => s.X >= 325 && s.X <= 925 && (s.X - 325) % 150 == 0 && (top ? s.Y >= 312 : s.Y <= 252))
                .GroupBy(s => (s.X, s.Y))
                .Select(g => (string.Join("; ", g.Select(s => s.What).OrderBy(w => w)), g.Key.X, g.Key.Y))
                .OrderByDescending(s => s.Y).ThenBy(s => s.X).ToList();
        }

        static List<string> Whats(List<(string What, int X, int Y)> row) => row.Select(s => s.What).ToList();

        static void Until(Func<bool> condition)
        {
            // At most 400 steps of 0.25 s, so 100 s of game time. The final check fails the test
            // on a timeout.
            for (int step = 0; step < 400 && !condition(); step++) { App.Update(0.25f); }
            Assert.True(condition());
        }

        /// <summary>
        /// Moves time on until the choices show, and returns the answer last seen above them.
        /// </summary>
        static List<string> WaitForChoices()
        {
            List<string> answer = null;
            Until(() =>
            {
                // Keeps the last non-empty top row. It counts only once that row has emptied and
                // choices show below, so the result is the answer shown before it was cleared.
                if (Row(true).Count > 0) { answer = Whats(Row(true)); }
                return answer != null && Row(true).Count == 0 && Row(false).Count > 0;
            });
            return answer;
        }

        static List<string> StartRound()
        {
            Until(() => App.Screen().Contains(Brain));
            App.Tap(320, 360);
            return WaitForChoices();
        }

        /// <summary>
        /// Taps, for each answer item, a choice that looks the same or, when not correct, one that
        /// differs; each pick shows in the top row.
        /// </summary>
        static void Choose(List<string> answer, bool correct)
        {
            var choices = Row(false);
            for (int index = 0; index < answer.Count; index++)
            {
                // When correct, this picks a choice equal to the answer item; otherwise, one that
                // differs. Choices stay on screen, so one choice may be tapped more than once.
                // Each pick must appear at the same index in the top row.
                var choice = choices.First(c => (c.What == answer[index]) == correct);
                App.Tap(choice.X, choice.Y);
                Assert.Equal(choice.What, Row(true)[index].What);
            }
        }

        [Fact]
        public void StartShowsTheFirstScreen()
        {
            // The first screen may hold more lines than these; only the listed ones must be there.
            Assert.Superset(new HashSet<string>
            {
                "label \"00\" at 640,60", "label \"1\" at 60,60", "label \"Tap Play to Start\" at 640,260",
                "label \"Brainya here, welcome to my memory challenge!\" at 640,460", "sprite images/Brain80.png at 640,540",
                "label \"Play\" at 640,360", "sprite images/Heart80.png at 960,360",
                "label \"Slow\" at 320,60", "label \"Fast\" at 960,60", "label \"Q\" at 1250,60",
            }, new HashSet<string>(FirstScreen));
        }

        [Fact]
        public void PlayRunsARoundToTheCheckedAnswer()
        {
            // Right after Play, the answer is on top and no choices are shown yet.
            Tap("label \"Play\"");
            var answer = Whats(Row(true));
            Assert.NotEmpty(answer);
            Assert.Empty(Row(false));

            Assert.Equal(answer, WaitForChoices());
            Assert.Contains("label \"Tap what you saw\" at 320,180", App.Screen());
            Choose(answer, true);

            // A correct round raises the level from 00 to 1. While the answer is checked, both
            // rows show the same items.
            Until(() => Level == 1);
            Assert.Equal(answer, Whats(Row(true)));
            Assert.Equal(answer, Whats(Row(false)));
            Until(() => Row(false).Count == 0);
        }

        [Fact]
        public void UndoTakesPlaysPlaceAndHidesWithTheBrainWhileTheAnswerIsChecked()
        {
            var shown = App.Screen();
            Assert.Contains("label \"Undo\" at 640,360", shown);
            Assert.Contains(Brain, shown);
            // Play has given way to Undo, and from here on Undo stays.
            Assert.DoesNotContain(shown, line => line.StartsWith("label \"Play\""));

            int level = Level;
            Choose(WaitForChoices(), true);
            Until(() => Level == level + 1);
            shown = App.Screen();
            Assert.DoesNotContain(shown, line => line.StartsWith("label \"Undo\"") || line == Brain);

            Until(() => Row(false).Count == 0);
            Assert.Contains("label \"Undo\" at 640,360", App.Screen());
            Assert.Contains(Brain, App.Screen());
        }

        [Fact]
        public void UndoRemovesTheLastPickOnly()
        {
            var answer = StartRound();
            var before = App.Screen();
            Tap("label \"Undo\"");
            // Undo with no picks leaves the screen unchanged.
            Assert.Equal(before, App.Screen());

            Choose(answer.Take(2).ToList(), true);
            Tap("label \"Undo\"");
            Assert.Equal(answer.Take(1), Whats(Row(true)));
        }

        [Fact]
        public void BrainStartsANewRoundAtOnce()
        {
            StartRound();
            App.Tap(320, 360);
            Assert.NotEmpty(Row(true));
            Assert.Empty(Row(false));
        }

        [Fact]
        public void ShownItemsPlayTheirNotesAndTheMusicStartsOnce()
        {
            var sounds = CCAudioEngine.SharedEngine.Started;
            Until(() => App.Screen().Contains(Brain));
            App.Tap(320, 360);
            var answer = Whats(Row(true));
            // The last sounds, one per item, are the notes of the items just shown.
            var notes = sounds.Skip(sounds.Count - answer.Count).ToList();
            Assert.All(notes, note => Assert.Matches(@"^sounds/note\d\.wav$", note));

            WaitForChoices();
            int count = sounds.Count;
            Choose(answer.Take(1).ToList(), true);
            // A pick replays its item's note, Undo plays nothing, and the music was started once
            // in the whole run.
            Assert.Equal(notes.Take(1), sounds.Skip(count));
            Tap("label \"Undo\"");
            Assert.Equal(count + 1, sounds.Count);
            Assert.Single(sounds, "sounds/music.wav");
        }

        [Fact]
        public void SingleAnswerRoundsShowTheItemsOneAtATime()
        {
            var answer = StartRound();
            Choose(answer, true);
            // The mode changes while the previous answer is checked, so the next round uses it.
            // The top row then grows by one item at a time: 0, 1, and so on up to the answer's
            // count.
            TheGame.AnswerMode = eAnswerMode.eAnswerModeSingle;
            Until(() => Row(false).Count == 0);

            var counts = new List<int> { 0 };
            Until(() =>
            {
                if (Row(false).Count > 0) { return true; }
                if (Row(true).Count != counts.Last()) { counts.Add(Row(true).Count); }
                return false;
            });
            Assert.Equal(Enumerable.Range(0, answer.Count + 1), counts);
        }

        [Fact]
        public void TheHeartLocksTheCountsAndTheLockUnlocksThem()
        {
            Until(() => App.Screen().Contains(Brain));
            Tap("sprite images/Heart80.png");
            Assert.Contains("sprite images/Lock80.png at 960,360", App.Screen());
            Assert.DoesNotContain(App.Screen(), line => line.StartsWith("sprite images/Heart80.png"));

            // Tuple equality compares both counts.
            var locked = (TheGame.SpritesCreatedCount, TheGame.SpritesAnswerCount);
            for (int round = 0; round < 10; round++)
            {
                App.Tap(320, 360);
                Assert.Equal(locked, (TheGame.SpritesCreatedCount, TheGame.SpritesAnswerCount));
            }

            Tap("sprite images/Lock80.png");
            Assert.Contains("sprite images/Heart80.png at 960,360", App.Screen());
            // Stops as soon as the counts change, with at most 40 new rounds.
            for (int round = 0; round < 40 && locked == (TheGame.SpritesCreatedCount, TheGame.SpritesAnswerCount); round++)
            {
                App.Tap(320, 360);
            }
            Assert.NotEqual(locked, (TheGame.SpritesCreatedCount, TheGame.SpritesAnswerCount));
        }

        [Fact]
        public void WrongPicksGetACrossAndTheLevelFallsTo00AndNoFurther()
        {
            int level;
            // Repeats wrong rounds until one starts at level 0, showing that the level then stays
            // at 0.
            do
            {
                var answer = StartRound();
                level = Level;
                Choose(answer, false);
                Until(() => Row(false).Count > 0 && Row(false).All(c => c.What.Contains(Cross)));
                Assert.Equal(Math.Max(level - 1, 0), Level);
            } while (level > 0);
        }

        [Fact]
        public void SharedGameLayerTestDrawsItsSceneWhenItJoinsOne()
        {
            var layer = new SharedGameLayerTest();
            // Adding to a layer of the running scene enters the new layer at once, so it draws
            // before the screen is read.
            TheGame.Layer.AddChild(layer);
            var shown = App.Screen();
            TheGame.Layer.RemoveChild(layer);

            Assert.Contains("drawing circle 40x40 #FFFFFF at 100,100", shown);
            Assert.Contains("drawing polygon 60x40 #1800FF at 640,60", shown);
        }

        [Fact]
        public void SlowAndFastKeepTheSpeedFrom0To6()
        {
            // Three Slows reach 0 from the speed left by earlier tests, and eight Fasts end
            // clamped at 6.
            for (int tap = 0; tap < 3; tap++) { Tap("label \"Slow\""); }
            Assert.Contains("label \"0\" at 60,60", App.Screen());
            for (int tap = 0; tap < 8; tap++) { Tap("label \"Fast\""); }
            Assert.Contains("label \"6\" at 60,60", App.Screen());
        }

        [Fact]
        public void QuitAsksFirstAndEndsTheGame()
        {
            // Tapping Q at 1250,60 opens the dialog. Cancel closes it, and left alone it closes
            // within 5 s.
            App.Tap(1250, 60);
            Assert.Contains("label \"Cancel\" at 640,610", App.Screen());
            Assert.Contains("label \"Quit\" at 640,710", App.Screen());
            Tap("label \"Cancel\"");
            Assert.DoesNotContain(App.Screen(), line => line.StartsWith("label \"Quit\""));

            App.Tap(1250, 60);
            App.Update(5f);
            Assert.DoesNotContain(App.Screen(), line => line.StartsWith("label \"Quit\""));

            App.Tap(1250, 60);
            Assert.False(App.Exited);
            Tap("label \"Quit\"");
            Assert.True(App.Exited);
        }

        class Probe : CommonSingleton<Probe>
        {
            public Probe Inner;
            public int Initialized;

            Probe()
            {
            }

            /// <summary>
            /// Initialize reads Instance from inside itself. The test passes only when that gives
            /// the same object and Initialize runs once.
            /// </summary>
            protected override void Initialize()
            {
                Initialized++;
                Inner = Instance;
            }
        }

        [Fact]
        public void InstanceMadeDuringInitializeIsTheSameOne()
        {
            Assert.Same(Probe.Instance, Probe.Instance.Inner);
            Assert.Equal(1, Probe.Instance.Initialized);
        }
    }

    /// <summary>
    /// Runs the tests in the order they are written.
    /// </summary>
    public class DeclarationOrder : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            // Method metadata tokens follow the order in which the methods are declared in the
            // class.
            return testCases.OrderBy(t => ((IReflectionMethodInfo)t.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}
