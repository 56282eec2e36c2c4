/*
 * Floating system messages. Add places each message at a start point below screen centre. Update
 * moves it up 1.5 units per call and hides it once it reaches an end point the same distance above
 * centre. Draw shows each visible message on a scroll made of a left cap, repeated 64-wide middle
 * tiles and a right cap, with shadowed text centred on it. Debug messages only move and draw while
 * Global.ShowDebugInformation is on. Initialize must run first, because it sets both points and
 * loads the scroll textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace RolePlaying
{
    public static class MessageManager
    {
        public static Vector2 startPosition;
        public static Vector2 endPosition;

        public static Texture2D diaScroll_Left;
        public static Texture2D diaScroll_Right;
        public static Texture2D diaScroll_Center;

        public static List<SystemMessage> Messages = new List<SystemMessage>();

        public static void Initialize(Vector2 screenSize, ContentManager c)
        {
            // Start is a tenth of the screen height below centre and end a tenth above. On a
            // 720-high screen that is 432 and 288, so a message rises 144 units, which takes 96
            // calls at 1.5 per call.
            startPosition = new Vector2(screenSize.X / 2.0f, screenSize.Y / 2.0f + screenSize.Y / 10.0f);
            endPosition = new Vector2(screenSize.X / 2.0f, screenSize.Y / 2.0f - screenSize.Y / 10.0f);

            diaScroll_Left = c.Load<Texture2D>("Tiles/HUD/diaScroll_Left");
            diaScroll_Right = c.Load<Texture2D>("Tiles/HUD/diaScroll_Right");
            diaScroll_Center = c.Load<Texture2D>("Tiles/HUD/diaScroll_Middle");
        }

        public static void Update()
        {
            // Messages are never removed here, and hidden ones keep moving up; display only
            // controls whether Draw shows them.
            foreach (SystemMessage n in Messages)
            {
                // Debug messages stay in place while debug information is hidden, then resume
                // rising from where they stopped.
                if (n.debug)
                {
                    if (Global.ShowDebugInformation)
                    {
                        n.position -= new Vector2(0, 1.5f);
                        if (n.position.Y <= endPosition.Y)
                            n.display = false;
                    } 
                }
                else
                {
                    n.position -= new Vector2(0, 1.5f);
                    if (n.position.Y <= endPosition.Y)
                        n.display = false;
                }
            }
            
        }

        public static void Add(SystemMessage s)
        {
            float w = Global.debugFont.MeasureString(s.text).X;
            // Each added message is made visible and placed at the start point, overwriting any
            // position it already had.
            s.display = true;
            s.position = startPosition;

            Messages.Add(s);
        }

        public static void Draw(SpriteBatch batch)
        {
            // c counts foreach steps, so Messages[c] is always the same entry as n.
            int c = 0;
            foreach (SystemMessage n in Messages)
            {
                if (n.display && (!n.debug || Global.ShowDebugInformation))
                {
                    // The text width beyond 60 sets how many middle tiles are needed. The height
                    // comes from a fixed sample string, so every message gets the same vertical
                    // offset.
                    float w = Global.messageFont.MeasureString(Messages[c].text).X;
                    float h = Global.messageFont.MeasureString("Lorem Ipsum").Y;
                    int textDif = (int)w - 60;
                    // Rounds up to whole tiles. Width 200 gives 140 / 64 = 2.19, so 3 tiles. Text
                    // 60 wide or less rounds up to 0, so only the two caps are drawn.
                    int numberOfTiles = (int)Math.Ceiling((decimal)textDif / 64);

                    Vector2 leftSidePoint = Vector2.Zero;
                    // Centres the middle tiles on the message position. An even count shifts left
                    // by half the tiles; an odd count shifts an extra 32 for the half tile. For 3
                    // tiles the shift is 64 + 32 = 96, so the tiles span from -96 to +96.
                    if (numberOfTiles % 2 == 0)
                    {
                        leftSidePoint = Messages[c].position - new Vector2((numberOfTiles / 2) * 64, 0);
                    }
                    else
                    {
                        leftSidePoint = Messages[c].position - new Vector2((numberOfTiles / 2) * 64 + 32f, 0);
                    }
                    // The left cap sits 79 units left of the first tile, and the right cap starts
                    // just after the last tile.
                    Vector2 leftDiaPoint = leftSidePoint - new Vector2(79, 0);
                    Vector2 rightDiaPoint = leftSidePoint + new Vector2(numberOfTiles * 64, 0);

                    for (int i = 1; i <= numberOfTiles; i++)
                    {
                        batch.Draw(diaScroll_Center, leftSidePoint, null,
                            Color.White, 0, new Vector2(0), 1, SpriteEffects.None, 0);
                        leftSidePoint += new Vector2(64, 0);
                    }
                    batch.Draw(diaScroll_Left, leftDiaPoint, null,
                            Color.White, 0, new Vector2(0), 1, SpriteEffects.None, 0);
                    batch.Draw(diaScroll_Right, rightDiaPoint, null,
                            Color.White, 0, new Vector2(0), 1, SpriteEffects.None, 0);

                    // The text is centred horizontally on the position and placed half the sample
                    // height, minus 5, below it.
                    Vector2 textStart = Messages[c].position + new Vector2((w / 2.0f) * -1, (h / 2.0f) - 5);
                    Global.DrawShadowedString(batch, Global.messageFont, Messages[c].text, textStart, Messages[c].color);
                }
                c++;
            }
        }
    }

    /// <summary>
    /// Message data. MessageManager.Add sets position and display; the two-argument constructor
    /// sets type, text and color.
    /// </summary>
    public class SystemMessage
    {
        public Vector2 position { get; set; }
        public string text { get; set; }
        public KindOfSystemMessage type { get; set; }
        public Color color { get; set; }
        public bool display { get; set; }
        /// <summary>
        /// When true, the message only moves and draws while Global.ShowDebugInformation is on.
        /// </summary>
        public bool debug { get; set; }
 

        /// <summary>
        /// Sets only the text. color keeps its default value, so callers set a colour themselves.
        /// </summary>
        public SystemMessage(string t)
        {
            text = t;
        }

        public SystemMessage(string t, KindOfSystemMessage k)
        {
            type = k;

            // Each kind puts the given name into a fixed template and picks a colour. Information
            // shows the text unchanged, and any other kind throws.
            switch (k)
            {
                case KindOfSystemMessage.QuestStartet:
                    text = String.Format("Quest \"{0}\" gestartet...", t);
                    color = Color.BlueViolet;
                    break;
                case KindOfSystemMessage.FinishedQuest:
                    text = String.Format("Quest \"{0}\" beendet...", t);
                    color = Color.BlueViolet;
                    break;
                case KindOfSystemMessage.FailedQuest:
                    text = String.Format("Quest \"{0}\" abgebrochen...", t);
                    color = Color.Crimson;
                    break;
                case KindOfSystemMessage.NewQuest:
                    // This template has no placeholder, so the given name is not included in the
                    // text.
                    text = String.Format("Neue Quest verfügbar!", t);
                    color = Color.BlueViolet;
                    break;
                case KindOfSystemMessage.AddKnowledge:
                    text = String.Format("Wissen \"{0}\" erlangt...", t);
                    color = Color.Gold;
                    break;
                case KindOfSystemMessage.Information:
                    text = t;
                    color = Color.Sienna;
                    break;
                default:
                    throw new Exception("Nicht abgefangener SystemMessge-Type");
            }
        }
    }


}
