/*
 * Checks how Level builds itself from a level folder and how it behaves afterwards. The level
 * folder holds tiles.ldf and height.ldf, with one row per line and values separated by spaces,
 * plus Level.xml. The tests cover collision with border tiles, rejection of shortened files, key
 * toggles of the Global display flags, and camera zoom. Most tests load private levels through
 * fixture.NewLevel. The Global flags and the mouse wheel are static, so the toggle test puts its
 * flags back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RolePlaying.Tests
{
    [Collection("Game")]
    public class LevelTests
    {
        readonly GameFixture fixture;

        public LevelTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void EveryLevelIsReadFromItsFiles()
        {
            // Collected over all levels, so the counts at the end cover the whole game and not one
            // level.
            var kinds = new HashSet<KindOfNPC>();
            var objects = new HashSet<GameObjectType>();
            foreach (string name in Global.levelNames)
            {
                Level level = fixture.NewLevel(name);
                // Rows in the file are y and values in a row are x, while level.tiles is indexed
                // [x, y].
                string[][] tiles = File.ReadAllLines("Content/Levels/" + name + "/tiles.ldf").Select(l => l.Split(' ')).ToArray();
                string[][] heights = File.ReadAllLines("Content/Levels/" + name + "/height.ldf").Select(l => l.Split(' ')).ToArray();
                Assert.Equal(tiles.Length, level.lvlInfo.tileCountY);
                Assert.Equal(tiles[0].Length, level.lvlInfo.tileCountX);
                for (int y = 0; y < tiles.Length; y++)
                    for (int x = 0; x < tiles[y].Length; x++)
                    {
                        // A tile code of "0000" becomes Ground and any other code becomes Border.
                        // The ground level equals the parsed height value at the same place.
                        Assert.Equal(tiles[y][x] == "0000" ? KindOfMaptile.Ground : KindOfMaptile.Border, level.tiles[x, y].typeOfObject);
                        Assert.Equal(int.Parse(heights[y][x]), level.tiles[x, y].GetGroundLevel());
                    }
                // Tile (4, 24) is asserted to be ground in every level, not just in the forest.
                Assert.Equal(KindOfMaptile.Ground, level.tiles[4, 24].typeOfObject);
                kinds.UnionWith(level.charactersInThisLevel.Select(c => c.typeNPC));
                objects.UnionWith(level.objectsInThisLevel.Select(o => o.type));
            }
            // Exactly seven NPC kinds appear across all levels together.
            Assert.Equal(7, kinds.Count);
            Assert.Superset(new HashSet<GameObjectType> { GameObjectType.Chest, GameObjectType.Collectable, GameObjectType.Teleporter, GameObjectType.FocusStand }, objects);

            // A border kind keeps its collider: LB32 is the left half of its tile.
            Level forest = fixture.NewLevel("forest");
            // Tile (1, 2) starts at (64, 128), and its collider is 32 wide instead of the full 64.
            Assert.Equal(new Rectangle(64, 128, 32, 64), forest.tiles[1, 2].Collider);
            // A full border tile at column 40, row 0 covers 64 * 40 = 2560 to 2624 across the top
            // row.
            Assert.Equal(new Rectangle(64 * 40, 0, 64, 64), forest.GetColliderOfTileAt(40, 0));

            // A comment and an empty element in the level file are passed over.
            string dir = "Content/Levels/commented/";
            // A copy of the forest under a name that is not in Global.levelNames, so NewLevel
            // passes -1 as its index.
            Directory.CreateDirectory(dir);
            try
            {
                foreach (string file in Directory.GetFiles("Content/Levels/forest"))
                    File.Copy(file, dir + Path.GetFileName(file), true);
                // A comment and an empty Stairs element are inserted before Points.
                File.WriteAllText(dir + "Level.xml", File.ReadAllText(dir + "Level.xml").Replace("<Points>", "<!-- Wald --><Stairs /><Points>"));
                Assert.Equal(forest.objectsInThisLevel.Count, fixture.NewLevel("commented").objectsInThisLevel.Count);
            }
            finally
            {
                // The folder is deleted even when an assertion fails, so it never stays under
                // Content/Levels.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WalkingIntoABorderStopsThePlayer()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            // one step a frame
            Vector2 start = player.RealPosition;
            // GameTime's elapsed time is 1/60 s, so one update moves the player by Velocity.X /
            // 60, rounded to whole pixels.
            level.Update(GameFixture.Time(0), new KeyboardState(Keys.A));
            Assert.Equal(Math.Round(start.X + player.Velocity.X / 60), player.RealPosition.X);

            // 120 updates is enough walking to reach the left border and stay there.
            for (int i = 0; i < 120; i++)
                level.Update(GameFixture.Time(i), new KeyboardState(Keys.A));
            // stopped by the closed border of column 0
            Assert.Equal(level.tiles[0, 5].Collider.Right, player.BoundingRectangle.Left);

            for (int i = 0; i < 120; i++)
                level.Update(GameFixture.Time(i), new KeyboardState(Keys.W));
            // stopped by the LB32 border, the left half of tile (1,2)
            Assert.Equal(level.tiles[1, 2].Collider.Bottom, player.BoundingRectangle.Top);
        }

        /// <summary>
        /// Drops the first five characters of the fourth line. In a tiles row of four-character
        /// codes, that is one code and its space, which makes the row short.
        /// </summary>
        static Stream Damaged(string file)
        {
            List<string> lines = File.ReadAllLines(file).ToList();
            lines[3] = lines[3].Substring(5);
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", lines)));
        }

        [Fact]
        public void DamagedTilesOrHeightFilesAreRefused()
        {
            string dir = "Content/Levels/forest/";
            // Assert.Throws<Exception> needs exactly System.Exception, not a subclass. The message
            // tells which of the two files was refused.
            Exception tiles = Assert.Throws<Exception>(() => new Level(fixture.Game.Services, Damaged(dir + "tiles.ldf"), File.OpenRead(dir + "height.ldf"), "forest", 0, null));
            Assert.Contains("tiles file", tiles.Message);
            Exception heights = Assert.Throws<Exception>(() => new Level(fixture.Game.Services, File.OpenRead(dir + "tiles.ldf"), Damaged(dir + "height.ldf"), "forest", 0, null));
            Assert.Contains("height file", heights.Message);
        }

        [Fact]
        public void KeysToggleTheBindingsTheDebugTextAndTheLevelImage()
        {
            Level level = fixture.NewLevel("forest");
            // Global's flags are shared by every test, so their current values are saved and the
            // second round of presses must restore them.
            bool bindings = Global.ShowKeyBindings, debug = Global.ShowDebugInformation, hidden = Global.HideLevelImage;
            GameFixture.Press(level, Keys.K);
            GameFixture.Press(level, Keys.F3);
            GameFixture.Press(level, Keys.F4);
            Assert.Equal(!bindings, Global.ShowKeyBindings);
            Assert.Equal(!debug, Global.ShowDebugInformation);
            Assert.Equal(!hidden, Global.HideLevelImage);
            // Pressing all three keys in one update toggles each flag once more, back to the saved
            // values.
            GameFixture.Press(level, Keys.K, Keys.F3, Keys.F4);
            Assert.Equal(bindings, Global.ShowKeyBindings);
            Assert.Equal(debug, Global.ShowDebugInformation);
            Assert.Equal(hidden, Global.HideLevelImage);
        }

        [Fact]
        public void CameraFollowsThePlayerAndTheWheelZooms()
        {
            Level level = fixture.NewLevel("forest");
            var camera = new Camera(fixture.Game.GraphicsDevice.Viewport);
            camera.Zoom = 1.5f;
            // Zoom 1.5 is set before the update, and the camera is then centred on the player's
            // position.
            camera.UpdateCamera(fixture.Game.GraphicsDevice.Viewport, level.Player);
            Assert.Equal(level.Player.RealPosition, camera.Position);

            // MonoGame keeps the wheel position in a private static field. Adding 120, one wheel
            // notch, simulates a scroll.
            var wheel = typeof(Mouse).GetField("ScrollY", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            wheel.SetValue(null, (int)wheel.GetValue(null) + 120);
            camera.UpdateCamera(fixture.Game.GraphicsDevice.Viewport, level.Player);
            // One notch raises the zoom from 1.5 to 1.55, compared to three decimal places.
            Assert.Equal(1.55f, camera.Zoom, 3);
        }
    }
}
