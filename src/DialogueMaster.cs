/*
 * Runs the conversation between the player and an NPC as shared static state. Sentences are
 * queued, and Update starts one per time slot, showing its text and playing its sound. When the
 * queue is empty while the player is talking, Update builds a list of reply options. The input
 * methods move the highlight, and SelectDialogueOption queues the chosen pair of sentences, so the
 * cycle repeats until a goodbye option ends the interaction. Draw renders the option box and a
 * scroll-shaped text box from the flags that Update sets, and Initialize must load the textures
 * before Draw runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace RolePlaying
{
    public static class DialogueMaster
    {
        /// <summary>
        /// Game time after which Update may start the next queued sentence; each sentence pushes it
        /// forward by its sound length or its reading time.
        /// </summary>
        public static TimeSpan nextSoundTime { get; set; }

        /// <summary>
        /// Zero-based index into DialogueOptions of the highlighted option; it also sets how far
        /// down Draw places the sword marker.
        /// </summary>
        public static int DiaOptionSelectionIndex { get; set; }

        public static bool ShowDialogueBox { get; set; }
        public static bool ShowSelectionBox { get; set; }

        static Texture2D selectionBoxBackground;
        static Texture2D dialogueBackground;

        static Texture2D diaScroll_Left, diaScroll_Right, diaScroll_Center;

        static Texture2D selectorSword;
        
        /// <summary>
        /// Pending sentences in play order; Update always takes index 0 and removes it, so the list
        /// works as a first-in, first-out queue.
        /// </summary>
        static List<Sentence> DialogueQue = new List<Sentence>();
        /// <summary>
        /// Set when a fresh option list is built and cleared on selection; it tells Update whether
        /// an empty queue means showing the existing options or building new ones.
        /// </summary>
        static bool WaitingForSelection { get; set; }
        public static List<DialogueOption> DialogueOptions = new List<DialogueOption>();
        public static string DialogueTextToDisplay { get; set; }

        /// <summary>
        /// A 100 ms pause added after every sentence before the next one may start.
        /// </summary>
        public static TimeSpan WaitTime { get { return new TimeSpan(0, 0, 0, 0, 100); } }

        public static void Initialize(ContentManager content)
        {
            dialogueBackground = content.Load<Texture2D>("Tiles/HUD/scroll_dialogue");
            selectionBoxBackground = content.Load<Texture2D>("Tiles/HUD/scroll_dialogueSelection");

            selectorSword = content.Load<Texture2D>("Tiles/HUD/sword_selector");

            diaScroll_Left = content.Load<Texture2D>("Tiles/HUD/diaScroll_Left");
            diaScroll_Right = content.Load<Texture2D>("Tiles/HUD/diaScroll_Right");
            diaScroll_Center = content.Load<Texture2D>("Tiles/HUD/diaScroll_Middle");
        }
        public static void Update(GameTime gameTime, Player player)
        {
            // Nothing happens until the current sentence's slot has passed, so at most one
            // sentence starts per slot.
            if (gameTime.TotalGameTime > nextSoundTime)
            {
                if (DialogueQue.Count > 0) //if there is sound left, let it play
                {
                    // The option box stays hidden while sentences are still playing.
                    ShowSelectionBox = false;

                    // A sentence with a sound but empty text plays without a text box.
                    if (DialogueQue[0].Text == "")
                        ShowDialogueBox = false;
                    else
                    {
                        DialogueTextToDisplay = DialogueQue[0].Text;
                        ShowDialogueBox = true;
                    }

                    if (DialogueQue[0].Sound != null)
                    {
                        // Example: a 2.5 s sound started at 10 s game time lets the next sentence
                        // start after 12.6 s. The sound plays at the global volume with pitch and
                        // pan 0.
                        nextSoundTime = gameTime.TotalGameTime + DialogueQue[0].Sound.Duration + WaitTime;
                        DialogueQue[0].Sound.Play(Global.Volume, 0, 0);
                    }
                    else
                        nextSoundTime = gameTime.TotalGameTime + WaitTime + DialogueQue[0].GetTextLength();

                    DialogueQue.RemoveAt(0);
                }
                else //if no sound left
                {
                    // Options are offered only while the player is in the talking state. The first
                    // tick with an empty queue builds the list and sets WaitingForSelection, and
                    // the next tick shows it.
                    if (player.currentBehavior == PlayerBehavior.Talking)
                    {
                        if (WaitingForSelection)
                            ShowSelectionBox = true;
                        else
                            CreateDialogueOptions(player, player.colliderNPC);
                    }

                    ShowDialogueBox = false;
                }
            }
        }

        public static void Draw(SpriteBatch batch)
        {

            // DIALOGOPTIONS
            float lineHeight = Global.invTitleFont.MeasureString("Lorem Ipsum").Y;

            // Anchor for the dialogue text: horizontally centered, a little below the top edge of
            // the base screen.
            Vector2 location = new Vector2(Global.center.X, Global.center.Y - Global.baseScreenSize.Y / 2.2f);

            Vector2 boxLocation = new Vector2(Global.center.X, Global.center.Y + Global.baseScreenSize.Y / 3) - new Vector2(selectionBoxBackground.Width / 2f, 0);
            boxLocation -= new Vector2(selectionBoxBackground.Width / 2, 0);

            if (ShowSelectionBox)
            {
                // Drawn at the UI scale; the sword marker sits 20 px left of the box and moves
                // down one line height per option index.
                batch.Draw(selectionBoxBackground, boxLocation, null, Color.White, 0, new Vector2(0, 0), Global.uiScale, SpriteEffects.None, 0);
                batch.Draw(selectorSword, boxLocation + new Vector2(-20, DiaOptionSelectionIndex * lineHeight + 15), null, Color.White, 0, new Vector2(0, 0), Global.uiScale, SpriteEffects.None, 0);

                int index = 0;

                // Each option gets its own line; the highlighted one is drawn in crimson and the
                // rest in dark slate gray.
                foreach (DialogueOption option in DialogueOptions)
                {
                    Color col = Color.DarkSlateGray;
                    if (index == DiaOptionSelectionIndex)
                        col = Color.Crimson;

                    Global.DrawShadowedString(batch, Global.invTitleFont, option.Text, boxLocation + new Vector2(15, (index * lineHeight) + 5), col);
                    index++;
                }
            }

            if (ShowDialogueBox)
            {
                float StringWidth = 0;

                if (DialogueTextToDisplay != null)
                {
                    StringWidth = Global.invTitleFont.MeasureString(DialogueTextToDisplay).X;
                    int width = (int)StringWidth - 60; //-60 weil 32 links und 32 rechts ende vom ersten und zweiten pixel vom dritten.
                    // The middle of the scroll is made of 64 px tiles. Example: text 250 px wide
                    // gives 190 px, and ceil(190 / 64) = 3 tiles. Text of 60 px or less gives no
                    // middle tiles.
                    int partCount = (int)(Math.Ceiling((decimal)width / 64));

                    Vector2 Start = Vector2.Zero;
                    // Start moves left by half the tile run so the tiles are centered on location;
                    // 3 tiles shift it 96 px and 4 tiles shift it 128 px.
                    if (partCount % 2 == 0)
                        Start = location - new Vector2((partCount / 2) * 64, 0);
                    else
                        Start = location - new Vector2((partCount / 2) * 64 + 32, 0);

                    // The left end cap goes 79 px before the first tile, and the right end cap
                    // goes right after the last tile.
                    Vector2 boxEnd = Start - new Vector2(79, 0);
                    Vector2 boxStart = Start + new Vector2(partCount * 64, 0);


                    // Tiles are drawn unscaled, advancing 64 px each step.
                    for (int i = 1; i <= partCount; i++)
                    {
                        batch.Draw(diaScroll_Center, Start, null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                        Start = Start + new Vector2(64, 0);
                    }


                    batch.Draw(diaScroll_Left, boxEnd, null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                    batch.Draw(diaScroll_Right, boxStart, null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);



                    // The text is centered horizontally on location and placed half a line below
                    // it.
                    Vector2 stringLocation = location + new Vector2((StringWidth / 2) * -1, lineHeight / 2);
                    Global.DrawShadowedString(batch, Global.invTitleFont, DialogueTextToDisplay, stringLocation, Color.Crimson);
                }
            }
        }

        public static void AddSentenceToQue(Sentence sound)
        {
            // A sentence with neither text nor sound would only add an empty time slot, so it is
            // dropped.
            if (sound.Text == "" && sound.Sound == null)
                return;

            DialogueQue.Add(sound);
        }

        /// <summary>
        /// Rebuilds the option list from scratch and moves the highlight to the first entry. The
        /// order is fixed: the name question first, then quest options, then special-skill options,
        /// with goodbye always last.
        /// </summary>
        public static void CreateDialogueOptions(Player p, NPC c)
        {
            DialogueOptions.Clear();
            WaitingForSelection = true;

            DiaOptionSelectionIndex = 0;

            AddDialogueOption(new DialogueOption(p.Dial_WhoAreYou().Text, p.Dial_WhoAreYou(), c.Dial_SayName, KindOfDialogue.Name));

            //if there are quests which wait for the player or a quest should be shown
            if (QuestMaster.NpcHasOpenQuests(c) != null || QuestMaster.NpcIsReferenceCharacter(c))
            {
                // Quest options are added only when the NPC has open quests or is a reference
                // character for one.
                List<DialogueOption> DialogueOptionsFromQuests = QuestMaster.GetDialogueOptionsForNpc(c, p);
                foreach (DialogueOption quest in DialogueOptionsFromQuests)
                    AddDialogueOption(quest);
            }

            // Teachers get an extra special-skill option, and every NPC type except wizard gets
            // the general one.
            if (c.typeNPC == KindOfNPC.teacher)
                AddDialogueOption(new DialogueOption(p.Dial_Super_Special_Teacher.Text, p.Dial_Super_Special_Teacher, c.Dial_Super_Special(), KindOfDialogue.SpecialSkill));

            if (c.typeNPC != KindOfNPC.wizard)
                AddDialogueOption(new DialogueOption(p.Dial_Special(c.typeNPC).Text, p.Dial_Special(c.typeNPC), c.Dial_SpecialSkill, KindOfDialogue.SpecialSkill));

            AddDialogueOption(new DialogueOption("[ENDE] " + p.Dial_SayGoodBye().Text, p.Dial_SayGoodBye(), c.Dial_SayGoodBye, KindOfDialogue.Bye));
        }

        public static void SwitchFocusToNextDialogueOption()
        {
            // Focus moves only while the option box is visible; moving past the last option wraps
            // back to the first.
            if (ShowSelectionBox)
            {
                DiaOptionSelectionIndex++;

                if (DiaOptionSelectionIndex > DialogueOptions.Count - 1)
                    DiaOptionSelectionIndex = 0;
            }
        }

        public static void SwitchFocusToLastDialogueOption()
        {
            if (ShowSelectionBox)
            {
                DiaOptionSelectionIndex--;

                // Stepping back from the first option wraps to the last.
                if (DiaOptionSelectionIndex == -1)
                    DiaOptionSelectionIndex = DialogueOptions.Count - 1;
            }
        }

        public static void SelectDialogueOption(Level level, GameTime gameTime)
        {
            if (ShowSelectionBox)
            {
                // WaitingForSelection is cleared first, so once the queued sentences have played,
                // Update builds a fresh option list instead of showing the old one again.
                WaitingForSelection = false;
                ReworkDialogueSelection(level, gameTime);
                ShowSelectionBox = false;
            }
        }

        // Exists for possible future improvements
        static void AddDialogueOption(DialogueOption obj)
        {
            DialogueOptions.Add(obj);
        }

        public static void ReworkDialogueSelection(Level level, GameTime time)
        {
            // The highlighted option is taken and removed from the list before it is acted on.
            DialogueOption way = DialogueOptions[DiaOptionSelectionIndex];
            Quest q = way.refQuest;

            DialogueOptions.Remove(way);

            // The player's line is queued before the NPC's reply, so they play in that order.
            AddSentenceToQue(way.sentencePlayer);
            AddSentenceToQue(way.sentenceNPC);

            // A quest option passes its option index to the linked quest. The goodbye option
            // clears the list and ends the player's interaction. Other kinds only play their
            // sentences.
            switch (way.type)
            {
                case KindOfDialogue.Quest: q.ReworkDialogueOptionForQuest(level, way.option); break;
                case KindOfDialogue.Bye: DialogueOptions.Clear(); level.Player.StopInteraction(); break;
            }
        }
    }
}
