/*
 * Drives the fixture's shared game one real frame at a time: Frame sets the held keys through
 * GameFixture.Hold and then runs a whole game frame, so these tests act on Global.currentLevel and
 * not on a level of their own. All tests in the "Game" collection share this one game and its
 * static managers, so a test that moves the player or opens a chest puts the player back and
 * closes the chest view before it ends. With the tests sorted alphabetically, LeavingEveryLevel...
 * runs after the other five, and it is the only one here that changes Global.currentLevel.
 */
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RolePlaying.Tests
{
    /// <summary>Jobs of the running game; the last one leaves every level, so they run by name.</summary>
    [Collection("Game")]
    [TestCaseOrderer("RolePlaying.Tests.ByName", "RolePlaying.Tests")]
    public class GameTests
    {
        readonly GameFixture fixture;

        public GameTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The keys stay held after the frame until the next Hold, so Frame() with no arguments
        /// releases every key.
        /// </summary>
        void Frame(params Keys[] keys)
        {
            GameFixture.Hold(keys);
            fixture.Game.RunOneFrame();
        }

        /// <summary>
        /// Each press is one frame with the key down and one with all keys up, so the key is
        /// released afterwards; Press(Keys.Right, 5) runs ten frames.
        /// </summary>
        void Press(Keys key, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Frame(key);
                Frame();
            }
        }

        /// <summary>Gives the player the forest chest's key, stands it at the chest and opens it.</summary>
        Chest OpenForestChest()
        {
            Level level = Global.currentLevel;
            // Key number 123 is the one the forest chest accepts, as
            // AChestOpensWithItsKeyAndTradesItems shows on a fresh forest level.
            level.Player.AddToInventory(new Key(level, 123));
            // Find returns null when no object has this id, and the cast then lets null through,
            // so the next line throws a NullReferenceException.
            Chest chest = (Chest)level.objectsInThisLevel.Find(o => o.GetID() == "chest1");
            level.Player.RealPosition = chest.RealPosition;
            Press(Keys.E);
            return chest;
        }

        [Fact]
        public void AmbientSoundFollowsThePlayerThroughTheForestRegions()
        {
            Player player = Global.currentLevel.Player;
            // Tile column 4, row 25 at 64 pixels a tile, plus an offset into the tile: (256 + 32,
            // 1600 + 40) = (288, 1640). The frame that follows lets the ambient manager pick up
            // the new region.
            player.RealPosition = new Vector2(4 * 64 + 32, 25 * 64 + 40);
            Frame();
            Assert.Equal(eRegionType.kCave, AmbientSoundMaster.CurrentRegion);
            // Tile (20, 28) gives (1280, 1792), a point in the plains region.
            player.RealPosition = new Vector2(20 * 64, 28 * 64);
            Frame();
            Assert.Equal(eRegionType.kPlains, AmbientSoundMaster.CurrentRegion);
        }

        [Fact]
        public void ConsoleShowsTypedKeysAndRunsTheCommand()
        {
            Player player = Global.currentLevel.Player;
            // Shift+C toggles the console, and the empty frame after it releases the chord so that
            // it does not toggle again.
            Frame(Keys.LeftShift, Keys.C);
            Frame();
            Assert.Equal(PlayerBehavior.Console, player.currentBehavior);

            // Typed letters come out lower case, and Back deletes the "1" typed before it, so "h",
            // "1", Back, "i" leaves "hi".
            foreach (Keys key in new[] { Keys.H, Keys.D1, Keys.Back, Keys.I })
                Press(key);
            Assert.Equal("hi", Global.consoleInput);

            // The count from before Enter is the index of the message that the command adds.
            int before = MessageManager.Messages.Count;
            Press(Keys.Enter);
            Assert.Equal("", Global.consoleInput);
            Assert.Equal("Debug-Text", MessageManager.Messages[before].text);

            // The same chord closes the console, so later tests do not start in console mode.
            Frame(Keys.LeftShift, Keys.C);
            Frame();
            Assert.NotEqual(PlayerBehavior.Console, player.currentBehavior);
        }

        [Fact]
        public void GameStartsOnTheForestAtTheStartPointOfItsLevelFile()
        {
            var xml = new XmlDocument();
            xml.Load("Content/Levels/forest/Level.xml");
            // The Start element's position is in tiles; the next assertions turn it into pixels.
            Vector2 start = Global.GetPositionFromXml(xml.SelectSingleNode("//Start").Attributes["position"].Value);

            Assert.Equal("forest", fixture.StartLevel.LevelName);
            // Tiles are 64 pixels. The start point is the tile's horizontal centre (+32) and 74
            // pixels down from its top, so a start of (3, 5) gives (224, 394).
            Assert.Equal(new Vector2(start.X * 64 + 32, start.Y * 64 + 74), fixture.StartPosition);
            Assert.Equal(1, fixture.StartLevel.Player.InvContainsItemAmount(KindOfItem.LevelGem));
        }

        [Fact]
        public void InventoryFrameStaysInTheLastColumnOnThePlayersSideAndAChests()
        {
            Player player = Global.currentLevel.Player;
            Vector2 before = player.RealPosition;
            Press(Keys.I);
            Press(Keys.Right, 5);
            Assert.Equal(4, InventoryMaster.Frame_X);
            Assert.False(InventoryMaster.FrameOnSecondInventory);
            Press(Keys.I);
            Press(Keys.Back);                   // a Backspace outside a chest's view does not close the next chest

            OpenForestChest();
            Press(Keys.Right, 2 + 5);           // past the level gem and the key, then five on the chest
            Assert.Equal(4, InventoryMaster.Frame_X);
            Assert.True(InventoryMaster.FrameOnSecondInventory);
            Press(Keys.Back);
            // The shared game keeps the player's position, so it is put back for the tests that
            // run later.
            player.RealPosition = before;
        }

        [Fact]
        public void InventoryGivesAndTakesItemsAndLeavesEmptySlotsAndAnEmptyInventoryAlone()
        {
            Player player = Global.currentLevel.Player;
            Vector2 before = player.RealPosition;
            Chest chest = OpenForestChest();
            // Both counts are read after the chest opens. The cursor moves and the Enter counts
            // below are worked out from them.
            int held = player.Inventory.Count, inChest = chest.Inventory.Count;
            Press(Keys.Right, held + inChest);  // the chest's empty slot after its items
            // Enter on an empty slot moves nothing, so the player's count is unchanged.
            Press(Keys.Enter);
            Assert.Equal(held, player.Inventory.Count);

            Press(Keys.Left);
            Item last = chest.Inventory[inChest - 1];
            Press(Keys.Enter, 2);               // the last item, then the slot it has left
            // A taken item is appended, so it lands at index held, right after the player's
            // earlier items.
            Assert.Equal(last, player.Inventory[held]);
            Assert.Equal(inChest - 1, chest.Inventory.Count);

            Press(Keys.Left, inChest);          // over to the player's side
            // held + 1 because the player now also holds the item taken from the chest.
            Press(Keys.Enter, held + 1);        // everything the player holds into the chest
            Assert.Empty(player.Inventory);
            Press(Keys.Right);
            Press(Keys.Left);                   // back to the player's first slot
            // With the player's inventory empty, the frame still comes back to column 1 on the
            // player's side.
            Assert.Equal(1, InventoryMaster.Frame_X);
            Assert.False(InventoryMaster.FrameOnSecondInventory);

            Press(Keys.Right);
            // The chest now holds held + 1 + (inChest - 1) = held + inChest items, which is the
            // number of Enter presses needed to empty it.
            Press(Keys.Enter, held + inChest);  // and everything back
            Assert.Empty(chest.Inventory);
            Press(Keys.Back);
            player.RealPosition = before;
        }

        [Fact]
        public void LeavingEveryLevelThroughItsQuestEndsOnTheFinalMessage()
        {
            // Checking the name at the top of each pass shows that running a level's leave quest
            // loads the next name in Global.levelNames.
            foreach (string name in Global.levelNames)
            {
                Assert.Equal(name, Global.currentLevel.LevelName);
                Quest leave = QuestMaster.allQuests["leave_" + name];
                // Before it is accepted, the quest is in the New state after one frame.
                Frame();
                Assert.Equal(QuestState.New, leave.State);

                // The accept option is applied directly to the quest, with no dialogue. The
                // following frame shows the quest Running.
                leave.ReworkDialogueOptionForQuest(Global.currentLevel, DialogueOptionIndex.acceptTask);
                Frame();
                Assert.Equal(QuestState.Running, leave.State);
            }
            Assert.True(fixture.Game.DisplayFinalMessage);
            // Two more frames run while the final message is displayed, so updating and drawing it
            // must not throw.
            Frame();
            Frame();
        }
    }
}
