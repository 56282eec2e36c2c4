using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RolePlaying.Tests
{
    /// <summary>
    /// The one game of the test run (QuestMaster's quests are static). Tests that need a level of
    /// their own read it from its files on the game's graphics device.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public DravaRex Game { get; } = new DravaRex();
        public Level StartLevel { get; }
        public Vector2 StartPosition { get; }

        public GameFixture()
        {
            Game.RunOneFrame();
            StartLevel = Global.currentLevel;
            StartPosition = StartLevel.Player.RealPosition;
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        public Level NewLevel(string name)
        {
            string dir = "Content/Levels/" + name;
            using (Stream tiles = File.OpenRead(dir + "/tiles.ldf"))
                return new Level(Game.Services, tiles, File.OpenRead(dir + "/height.ldf"), name, Global.levelNames.IndexOf(name), null);
        }

        public static GameTime Time(double seconds)
        {
            return new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(1 / 60.0));
        }

        /// <summary>Holds these keys down, as the window does while a player presses them.</summary>
        public static void Hold(params Keys[] keys)
        {
            var held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            held.Clear();
            held.AddRange(keys);
        }

        /// <summary>A key press as the level sees it: one update with the keys down, one with them up.</summary>
        public static void Press(Level level, params Keys[] keys)
        {
            Hold(keys);
            level.Update(Time(1), Keyboard.GetState());
            Hold();
            level.Update(Time(1), Keyboard.GetState());
        }

        /// <summary>Texts of the sentences queued for the dialogue box since the last call.</summary>
        public static List<string> Said()
        {
            var queue = (List<Sentence>)typeof(DialogueMaster).GetField("DialogueQue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            List<string> texts = queue.Select(s => s.Text).ToList();
            queue.Clear();
            return texts;
        }

        /// <summary>Puts the player's feet on a point and lets the level notice it.</summary>
        public static void StepTo(Level level, Vector2 feet)
        {
            level.Player.RealPosition = feet;
            level.Update(Time(1), new KeyboardState());
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>Runs a class's tests in the order of their names.</summary>
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name);
        }
    }
}
