/*
 * Checks items, keys, chests, focus stands and teleporters on fresh levels loaded by
 * fixture.NewLevel. Each test drives its level with GameFixture.Press and StepTo, which call
 * Level.Update directly instead of running game frames. The levels are private to each test, but
 * InventoryMaster, DialogueMaster's sentence queue and QuestMaster's quests are static. So the
 * tests empty the queue with GameFixture.Said() before the sentences they check, and close any
 * chest view before they end. A new level's player already holds one level gem. Cursor counts and
 * inventory indexes below count it in.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RolePlaying.Tests
{
    [Collection("Game")]
    public class ItemTests
    {
        readonly GameFixture fixture;

        public ItemTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// First throws InvalidOperationException when no object in the level has the id, so a
        /// wrong id fails the test right here.
        /// </summary>
        static GameObject Object(Level level, string id)
        {
            return level.objectsInThisLevel.First(o => o.GetID() == id);
        }

        /// <summary>
        /// Said when the player lacks the knowledge an item or object needs. Several tests expect
        /// it once for each refused use.
        /// </summary>
        const string MissingKnowledge = "Ich weiß nicht, wie das geht!";

        [Fact]
        public void IOpensTheInventoryTheArrowsMoveTheFrameAndIClosesIt()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            // The inventory becomes level gem, mana potions, gem, in that order.
            player.AddToInventory(XmlLoader.ItemFromXml("manapotion", 2, level));
            player.AddToInventory(XmlLoader.ItemFromXml("gem", 1, level));

            GameFixture.Press(level, Keys.I);
            Assert.Equal(PlayerBehavior.Inventory, player.currentBehavior);
            GameFixture.Press(level, Keys.Right);
            GameFixture.Press(level, Keys.Right);
            // FrameIndex is 1-based: it starts on the level gem at 1, and two moves right put it
            // on the gem at 3.
            Assert.Equal(3, InventoryMaster.FrameIndex());
            GameFixture.Press(level, Keys.Down);    // no item below: the frame stays
            GameFixture.Press(level, Keys.Left);
            // Moving left from 3 gives 2, and 2 - 1 = 1 is the mana potion's list index.
            Item framed = player.Inventory[InventoryMaster.FrameIndex() - 1];
            Assert.Equal("Mana-Trank", framed.Name);
            Assert.Equal("Gibt dir Mana zurück.", framed.Description);

            GameFixture.Press(level, Keys.I);
            Assert.Equal(PlayerBehavior.Idle, player.currentBehavior);
        }

        [Fact]
        public void EUsesTheFramedItem()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            // HP 50 and mana 20, so the potion's effect can be read off exactly.
            player.SetHealthAndMana(50, 20);
            player.AddToInventory(XmlLoader.ItemFromXml("healpotion", 1, level));
            player.AddToInventory(XmlLoader.ItemFromXml("focusgem", 1, level));
            player.AddToInventory(XmlLoader.ItemFromXml("gem", 1, level));
            GameFixture.Said();
            GameFixture.Press(level, Keys.I);

            GameFixture.Press(level, Keys.Right);   // the heal potion is eaten and used up
            GameFixture.Press(level, Keys.E);
            // The heal potion raises HP from 50 to 80, and because it was used up
            // InvContainsItemAt returns -1 for it.
            Assert.Equal(80, player.HP);
            Assert.Equal(-1, player.InvContainsItemAt(KindOfItem.healpotion));

            GameFixture.Press(level, Keys.Right);   // the focus gem, without its knowledge
            GameFixture.Press(level, Keys.E);
            GameFixture.Press(level, Keys.Right);   // a stone that cannot be used
            GameFixture.Press(level, Keys.Right);
            GameFixture.Press(level, Keys.E);
            // Empty texts are filtered out. That leaves one missing-knowledge line each for the
            // focus gem and for the stone.
            Assert.Equal(new[] { MissingKnowledge, MissingKnowledge }, GameFixture.Said().Where(t => t != ""));

            player.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusGem));
            GameFixture.Press(level, Keys.Right);
            GameFixture.Press(level, Keys.E);
            // Once the focus gem knowledge is present, the gem answers with a hint about the stand
            // instead of the missing-knowledge line.
            Assert.Equal(new[] { "Ich muss den Stein in einen Fokusstand setzen." }, GameFixture.Said());

            GameFixture.Press(level, Keys.E);       // the level gem teleports
            // (256, 1600) is tile (4, 25) at 64 pixels. The level gem stays in the inventory with
            // a count of 1.
            Assert.Equal(new Vector2(256, 1600), player.RealPosition);
            Assert.Equal(1, player.InvContainsItemAmount(KindOfItem.LevelGem));
            GameFixture.Press(level, Keys.I);
        }

        [Fact]
        public void EBesideACollectableOrAKeyTakesItAndTheCityKeyOpensTheCityChest()
        {
            // The city level is used because its key (456), its red sun collectable and chest2 are
            // there.
            Level level = fixture.NewLevel("city");
            Player player = level.Player;
            GameObject redSun = Object(level, "redsun1"), key = Object(level, "key1");
            Chest chest = (Chest)Object(level, "chest2");

            // StepTo puts the player on the object and runs one update, which is enough for the
            // level to switch the player to NearObject.
            GameFixture.StepTo(level, redSun.RealPosition);
            Assert.Equal(PlayerBehavior.NearObject, player.currentBehavior);
            GameFixture.Press(level, Keys.E);
            Assert.Equal(1, player.InvContainsItemAmount(KindOfItem.RedSun));
            // A collected object is removed from the level's object list, not just hidden.
            Assert.DoesNotContain(redSun, level.objectsInThisLevel);

            GameFixture.StepTo(level, key.RealPosition);
            GameFixture.Press(level, Keys.E);
            Assert.True(player.HasKey(456));
            Assert.DoesNotContain(key, level.objectsInThisLevel);

            GameFixture.StepTo(level, chest.RealPosition);
            GameFixture.Press(level, Keys.E);
            // Opening the chest makes its own inventory list the second inventory, so changes made
            // in the view go straight into the chest.
            Assert.Same(chest.Inventory, InventoryMaster.SecondInventory);
            // Backspace closes the chest view.
            GameFixture.Press(level, Keys.Back);
        }

        [Fact]
        public void AChestOpensWithItsKeyAndTradesItems()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            Chest chest = (Chest)Object(level, "chest1");
            GameFixture.StepTo(level, chest.RealPosition);
            GameFixture.Said();

            GameFixture.Press(level, Keys.E);
            // Without key 123, E only produces this sentence, and no chest view opens.
            Assert.Equal(new[] { "Dafür brauche ich den richtigen Schlüssel!" }, GameFixture.Said());
            Assert.False(InventoryMaster.DisplaySecondInventory);

            player.AddToInventory(new Key(level, 123));
            GameFixture.Press(level, Keys.E);
            Assert.Equal(PlayerBehavior.Inventory, player.currentBehavior);
            Assert.Same(chest.Inventory, InventoryMaster.SecondInventory);
            // The forest chest starts with a mana potion, a focus gem and a gem, in that order.
            // The cursor moves below depend on this order.
            Assert.Equal(new[] { KindOfItem.manapotion, KindOfItem.FocusGem, KindOfItem.Gem }, chest.Inventory.Select(i => i.type));

            GameFixture.Press(level, Keys.Right);   // past the player's two items onto the chest
            GameFixture.Press(level, Keys.Right);
            Assert.True(InventoryMaster.FrameOnSecondInventory);
            GameFixture.Press(level, Keys.Enter);   // take the framed mana potion
            Assert.Equal(1, player.InvContainsItemAmount(KindOfItem.manapotion));
            // The chest's list shrinks from 3 to 2 when its first item is taken.
            Assert.Equal(2, chest.Inventory.Count);

            GameFixture.Press(level, Keys.Left);    // back onto the player's last item
            Assert.False(InventoryMaster.FrameOnSecondInventory);
            GameFixture.Press(level, Keys.Enter);   // and put it into the chest
            Assert.Equal(-1, player.InvContainsItemAt(KindOfItem.manapotion));
            // An item put into the chest is appended at its end.
            Assert.Equal(KindOfItem.manapotion, chest.Inventory.Last().type);

            GameFixture.Press(level, Keys.Back);
            Assert.False(InventoryMaster.DisplaySecondInventory);
            // Closing the chest returns the player to NearObject, because the player is still
            // standing at the chest.
            Assert.Equal(PlayerBehavior.NearObject, player.currentBehavior);
        }

        [Fact]
        public void AFocusStandNeedsBothKnowledgesAndAFocusGemToActivateItsObject()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            GameObject teleporter = Object(level, "tele1");
            // Every E press below is made while standing on the stand "stand1".
            GameFixture.StepTo(level, Object(level, "stand1").RealPosition);
            GameFixture.Said();

            GameFixture.Press(level, Keys.E);
            player.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusGem));
            GameFixture.Press(level, Keys.E);
            player.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusStand));
            GameFixture.Press(level, Keys.E);
            // Each missing knowledge is refused in turn. With both knowledges but no focus gem,
            // the stand says that something is still missing.
            Assert.Equal(new[] { MissingKnowledge, MissingKnowledge, "Hier fehlt noch etwas..." }, GameFixture.Said());
            Assert.Equal(ObjectStatus.Deactivated, teleporter.state);

            player.AddToInventory(XmlLoader.ItemFromXml("focusgem", 1, level));
            // Holding the gem and both knowledges activates tele1 and finishes the static quest
            // "use_stand", which stays finished for later tests.
            GameFixture.Press(level, Keys.E);
            Assert.Equal(ObjectStatus.Idle, teleporter.state);
            Assert.Equal(QuestState.Finished, QuestMaster.allQuests["use_stand"].State);
        }

        [Fact]
        public void ATeleporterNeedsItsKnowledgeThenTeleportsOrEndsTheLevel()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            GameObject near = Object(level, "tele1"), end = Object(level, "tele2");
            // tele2 is the teleporter that ends the level.
            GameFixture.StepTo(level, end.RealPosition);
            GameFixture.Said();
            GameFixture.Press(level, Keys.E);
            Assert.Equal(new[] { MissingKnowledge }, GameFixture.Said());
            // Refused without the knowledge: the level's exit is not reached.
            Assert.False(level.ReachedExit);

            player.AddKnowledge(new Knowledge(Knowledge_Index.UseTeleporter));
            GameFixture.Press(level, Keys.E);
            Assert.True(level.ReachedExit);

            GameFixture.StepTo(level, new Vector2(1500, 1500));
            // tele1 is still deactivated because no focus gem has been set into its stand.
            GameFixture.StepTo(level, near.RealPosition);
            GameFixture.Press(level, Keys.E);       // still deactivated
            Assert.Contains("Hier fehlt noch etwas...", GameFixture.Said());

            // ActivateObject switches the target on by id, and the stand that would normally do it
            // stays Deactivated.
            level.ActivateObject("tele1");
            Assert.Equal(ObjectStatus.Deactivated, Object(level, "stand1").state);
            level.Update(GameFixture.Time(1), new KeyboardState());
            GameFixture.Press(level, Keys.E);
            // The teleporter takes the player to the centre of tile (20, 28): 20 * 64 + 32 = 1312
            // and 28 * 64 + 32 = 1824.
            Assert.Equal(new Vector2(20 * 64 + 32, 28 * 64 + 32), player.RealPosition);
        }

        [Fact]
        public void InventoryMergesCountsOfAKindAndKeepsKeysApart()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            player.AddToInventory(XmlLoader.ItemFromXml("gem", 2, level));
            // Items of one kind merge into one stack, so gems of 2 and 3 become a single entry
            // counting 5. Keys are never merged, even though they share a kind.
            player.AddToInventory(XmlLoader.ItemFromXml("gem", 3, level));
            player.AddToInventory(new Key(level, 123));
            player.AddToInventory(new Key(level, 456));

            Assert.Equal(new[] { KindOfItem.LevelGem, KindOfItem.Gem, KindOfItem.Key, KindOfItem.Key }, player.Inventory.Select(i => i.type));
            Assert.Equal(5, player.InvContainsItemAmount(KindOfItem.Gem));
            Assert.True(player.HasKey(123) && player.HasKey(456) && !player.HasKey(789));
            // Index 2 is the first key, after the level gem and the gem stack.
            Assert.Equal("Ein alter Schlüssel...", player.Inventory[2].Description);

            // Removing the whole count of 5 removes the stack itself, so InvContainsItemAt then
            // returns -1.
            player.RemoveItem(KindOfItem.Gem, 5);
            Assert.Equal(-1, player.InvContainsItemAt(KindOfItem.Gem));
        }
    }
}
