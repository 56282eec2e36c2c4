/*
 * Quests live in QuestMaster.allQuests, which is static and shared by every test and level, so
 * each test first sets the quests it uses to known states with SwitchState. Dialogue is driven in
 * two ways: by keys through Level.Update, as a player would, or by Choose, which builds the
 * options for an NPC and selects one by its text through DialogueMaster directly. DialogueMaster's
 * options, selection index and sentence queue are static too. GameFixture.Said() empties the queue
 * before the sentences a test checks.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RolePlaying.Tests
{
    [Collection("Game")]
    public class QuestTests
    {
        readonly GameFixture fixture;

        public QuestTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        static Quest Quest(string folder)
        {
            // The dictionary's indexer throws KeyNotFoundException for a folder with no quest.
            return QuestMaster.allQuests[folder];
        }

        /// <summary>Offers the character's options and selects the one with this text; both sides of it are voiced.</summary>
        static void Choose(Level level, NPC npc, string text)
        {
            // The options are rebuilt from the quests' current states, so each Choose sees the
            // effect of the one before it.
            DialogueMaster.CreateDialogueOptions(level.Player, npc);
            // FindIndex gives -1 when no option has the text, and the indexer on the next line
            // then throws ArgumentOutOfRangeException. An option that is not offered therefore
            // fails the test.
            DialogueMaster.DiaOptionSelectionIndex = DialogueMaster.DialogueOptions.FindIndex(o => o.Text == text);
            DialogueOption option = DialogueMaster.DialogueOptions[DialogueMaster.DiaOptionSelectionIndex];
            // Both the player's sentence and the NPC's reply must have a sound loaded.
            Assert.NotNull(option.sentencePlayer.Sound);
            Assert.NotNull(option.sentenceNPC.Sound);
            DialogueMaster.ShowSelectionBox = true;
            DialogueMaster.SelectDialogueOption(level, GameFixture.Time(1));
        }

        /// <summary>Lets the dialogue box run until it shows the options.</summary>
        static void WaitForOptions(Player player)
        {
            // Runs at most two dialogue updates and stops as soon as the selection box shows.
            // nextSoundTime is reset to zero before each update.
            for (int i = 0; i < 2 && !DialogueMaster.ShowSelectionBox; i++)
            {
                DialogueMaster.nextSoundTime = TimeSpan.Zero;
                DialogueMaster.Update(GameFixture.Time(1), player);
            }
        }

        static string LastMessage()
        {
            // Last throws InvalidOperationException when no message exists yet.
            return MessageManager.Messages.Last().text;
        }

        [Fact]
        public void WalkingIntoACharacterGreetsAndETalksWithArrowsAndEnter()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            NPC teacher = level.GetNpcFromIndex(KindOfNPC.teacher);
            Quest quest = Quest("use_focus");
            // use_focus is reset to New, because other tests may already have moved this shared
            // quest on.
            quest.SwitchState(QuestState.New);
            GameFixture.Said();

            GameFixture.StepTo(level, teacher.RealPosition);
            // Just walking onto the teacher queues the greeting, with no key press.
            Assert.Equal(new[] { "Sei gegrüßt!" }, GameFixture.Said());

            GameFixture.Press(level, Keys.E);
            Assert.Equal(PlayerBehavior.Talking, player.currentBehavior);
            // The teacher offers five options, in this order, with [ENDE] last.
            Assert.Equal(new[] { "Wer bist du?", "Was kannst du mir beibringen?", "Was hat ihr Kollege früh um neun gesagt?",
                "Erzähl mal was von früher", "[ENDE] Ich komme später wieder!" }, DialogueMaster.DialogueOptions.Select(o => o.Text));
            Assert.Equal(new[] { "Hey, du!" }, GameFixture.Said());

            WaitForOptions(player);
            // Down moves from the first option to the second, the question about what the teacher
            // can teach.
            GameFixture.Press(level, Keys.Down);
            GameFixture.Press(level, Keys.Enter);
            // Asking makes use_focus Known. The player's line and the teacher's answer are both
            // queued.
            Assert.Equal(QuestState.Known, quest.State);
            Assert.Equal(new[] { "Was kannst du mir beibringen?", "Ich zeige dir, wie man Fokussteine benutzt. Bring mir einen." }, GameFixture.Said());

            WaitForOptions(player);
            GameFixture.Press(level, Keys.Up);      // from the first option round to [ENDE]
            GameFixture.Press(level, Keys.Enter);
            Assert.Equal(new[] { "Ich komme später wieder!", "Ich verabschiede mich!" }, GameFixture.Said());
            // Ending the talk returns the player to NearObject, and the teacher stays Interacting.
            Assert.Equal(PlayerBehavior.NearObject, player.currentBehavior);
            Assert.Equal(CharacterBehavior.Interacting, teacher.currentBehavior);
        }

        [Fact]
        public void AnItemQuestRunsFromNewToFinishedAndTradesItsItems()
        {
            Level level = fixture.NewLevel("forest");
            Player player = level.Player;
            NPC wizard = level.GetNpcFromIndex(KindOfNPC.wizard);
            // The wizard's other quests are set to Finished and the beer quest to New before the
            // dialogue starts. These states stay in the shared quests for later tests.
            Quest("moons_wizard").SwitchState(QuestState.Finished);
            Quest("use_stand").SwitchState(QuestState.Finished);
            Quest quest = Quest("beer_wizard");
            quest.SwitchState(QuestState.New);

            Choose(level, wizard, "Gibst du mir den Schlüssel?");
            Assert.Equal(QuestState.Known, quest.State);
            Choose(level, wizard, "Ich hole dir ein Bier.");
            Assert.Equal(QuestState.Running, quest.State);
            // Starting a quest adds a message with the quest's title.
            Assert.Equal("Quest \"Bier für Fredo\" gestartet...", LastMessage());

            // QuestMaster.Update checks the player's inventory: the quest stays Running without
            // beer and becomes ReadyToFinish once one beer is held.
            QuestMaster.Update(player);
            Assert.Equal(QuestState.Running, quest.State);
            player.AddToInventory(XmlLoader.ItemFromXml("beer", 1, level));
            QuestMaster.Update(player);
            Assert.Equal(QuestState.ReadyToFinish, quest.State);

            GameFixture.Said();
            Choose(level, wizard, "Hier ist dein Bier.");
            Assert.Equal(QuestState.Finished, quest.State);
            Assert.Equal("Quest \"Bier für Fredo\" beendet...", LastMessage());
            // Finishing takes the beer and gives key 123, the key of the forest chest.
            Assert.Equal(-1, player.InvContainsItemAt(KindOfItem.Beer));
            Assert.True(player.HasKey(123));
            // Empty texts are dropped, leaving only the two lines of the handover.
            Assert.Equal(new[] { "Hier ist dein Bier.", "Danke! Hier ist der Schlüssel." }, GameFixture.Said().Where(t => t != ""));
        }

        [Fact]
        public void AQuestWaitsUntilItsParentReachesTheStateItNames()
        {
            Level level = fixture.NewLevel("forest");
            Quest parent = Quest("use_focus"), child = Quest("use_stand");
            parent.SwitchState(QuestState.Running);
            child.SwitchState(QuestState.Waiting);
            QuestMaster.Update(level.Player);
            // A parent that is only Running is not enough; the child stays Waiting.
            Assert.Equal(QuestState.Waiting, child.State);

            parent.SwitchState(QuestState.Finished);
            QuestMaster.Update(level.Player);
            // Once the parent is Finished, the next Update moves the child from Waiting to New.
            Assert.Equal(QuestState.New, child.State);
        }

        [Fact]
        public void OnlyAQuestThatNeedNotBeDoneCanBeDeniedOrQuitAndThenRepeated()
        {
            Level level = fixture.NewLevel("forest");
            NPC girl = level.GetNpcFromIndex(KindOfNPC.girl);
            Quest must = Quest("use_focus");
            must.SwitchState(QuestState.Known);
            // A quest that must be done offers no deny option while it is Known.
            Assert.DoesNotContain(must.ReturnCurrentDialogueOptionsForSourceNpc(), o => o.option == DialogueOptionIndex.denieTask);
            must.SwitchState(QuestState.Running);
            // Quitting is offered to the teacher for the running must-do quest, but choosing it
            // leaves the quest Running.
            Choose(level, level.GetNpcFromIndex(KindOfNPC.teacher), "Ich gebe auf.");
            Assert.Equal(QuestState.Running, must.State);
            must.SwitchState(QuestState.Failed);
            // Single throws unless exactly one option is offered, so a failed must-do quest offers
            // one option, with a voiced NPC sentence.
            Assert.NotNull(must.ReturnCurrentDialogueOptionsForSourceNpc().Single().sentenceNPC.Sound);

            Quest ring = Quest("ring_girl");
            ring.SwitchState(QuestState.Known);
            // Denying an optional quest sets it to Failed and adds the "abgebrochen" message.
            Choose(level, girl, "Nein, ich habe keinen Ring.");
            Assert.Equal(QuestState.Failed, ring.State);
            Assert.Equal("Quest \"Der alte Ring\" abgebrochen...", LastMessage());

            // A failed optional quest can be taken up again. Choosing to come back later leaves it
            // Running, and quitting sets it back to Failed.
            Choose(level, girl, "Darf ich es nochmal versuchen?");
            Assert.Equal(QuestState.Running, ring.State);
            Choose(level, girl, "Ich komme später wieder.");
            Assert.Equal(QuestState.Running, ring.State);
            Choose(level, girl, "Ich gebe auf.");
            Assert.Equal(QuestState.Failed, ring.State);
        }

        [Fact]
        public void AReferenceCharacterOffersTheFinishOfARunningQuestOnly()
        {
            Level level = fixture.NewLevel("forest");
            NPC girl = level.GetNpcFromIndex(KindOfNPC.girl);
            Quest first = Quest("moons_wizard"), later = Quest("beer_wizard");
            // Both quests are given the girl as their reference character for this test only. The
            // finally block sets them back to none.
            first.referenceNPC = later.referenceNPC = KindOfNPC.girl;
            try
            {
                first.SwitchState(QuestState.Finished);
                Quest("ring_girl").SwitchState(QuestState.Finished);
                later.SwitchState(QuestState.New);
                DialogueMaster.CreateDialogueOptions(level.Player, girl);
                // While the later quest is New, the girl offers no option tied to it.
                Assert.DoesNotContain(DialogueMaster.DialogueOptions, o => o.refQuest == later);

                later.SwitchState(QuestState.Running);
                // Once the quest is Running, the girl offers its finishing line, and choosing it
                // finishes the quest.
                Choose(level, girl, "Hier ist dein Bier.");
                Assert.Equal(QuestState.Finished, later.State);
            }
            finally
            {
                first.referenceNPC = later.referenceNPC = KindOfNPC.none;
            }
        }

        [Fact]
        public void ADamagedQuestFileIsRefused()
        {
            // A quest folder that exists only for this test and is removed in the finally block.
            string dir = "Content/Quests/damaged/";
            Directory.CreateDirectory(dir);
            try
            {
                File.Copy("Content/Quests/leave_forest/info.xml", dir + "info.xml", true);
                // Dropping the first line makes the dialogues file fail the quest's check.
                File.WriteAllLines(dir + "dialogues.txt", File.ReadAllLines("Content/Quests/leave_forest/dialogues.txt").Skip(1));
                Exception damaged = Assert.Throws<Exception>(() => new Quest_Leave_Island(99, fixture.Game.Content, "damaged"));
                // The exact message names the dialogues file as the damaged one.
                Assert.Equal("Corrupted file detected! >Quest dialogues<", damaged.Message);

                File.Delete(dir + "dialogues.txt");
                // With dialogues.txt gone, the constructor reports a missing file instead.
                Exception missing = Assert.Throws<Exception>(() => new Quest_Leave_Island(99, fixture.Game.Content, "damaged"));
                Assert.Equal("Missing quest file!", missing.Message);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HOpensTheQuestBookAndHClosesIt()
        {
            Level level = fixture.NewLevel("forest");
            GameFixture.Press(level, Keys.H);
            Assert.Equal(PlayerBehavior.QuestBook, level.Player.currentBehavior);

            // Drawing the overlay once while the quest book is open checks that the book can be
            // drawn without throwing.
            var batch = new SpriteBatch(fixture.Game.GraphicsDevice);
            batch.Begin();
            OverlayMaster.Draw(GameFixture.Time(1), batch, level);
            batch.End();

            GameFixture.Press(level, Keys.H);
            Assert.Equal(PlayerBehavior.Idle, level.Player.currentBehavior);
        }

        [Fact]
        public void TheNerdHandsOverTechJunkWhenTalkedTo()
        {
            Level level = fixture.NewLevel("city");
            GameFixture.StepTo(level, level.GetNpcFromIndex(KindOfNPC.nerd).RealPosition);
            GameFixture.Press(level, Keys.E);
            Assert.Equal(PlayerBehavior.Talking, level.Player.currentBehavior);
            // One talk is enough for the nerd to hand over exactly one piece of tech junk.
            Assert.Equal(1, level.Player.InvContainsItemAmount(KindOfItem.TechJunk));
        }
    }
}
