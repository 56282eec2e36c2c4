/*
 * Holds static state and helpers that the other classes share: the level list, volumes, fonts, HUD
 * textures, movement constants, screen geometry and the inventory slot layout tables. Its helpers
 * parse positions and item kinds from text, pick a weighted random facing direction and draw text
 * with a drop shadow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RolePlaying
{
    public static class Global
    {
        public static Level currentLevel;
        public static SoundEffect Sound_LevelFinished;

        public static List<LevelInfo> Levels = new List<LevelInfo>();
        public static List<string> levelNames = new List<string> { "forest", "city", "dungeon", "debug" };
        public static float Volume = .25f;
        public static float VolumeAmbient = .25f;

        /// <summary>
        /// Parses "x/y" text into a vector, e.g. "3/7" gives (3, 7). Convert.ToInt32 throws on a
        /// non-numeric part, and a missing second part throws an index error.
        /// </summary>
        public static Vector2 GetPositionFromXml(string line)
        {
            string[] parts = line.Split('/');
            return new Vector2(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
        }

        public static KindOfItem GetItemFromString(string line)
        {
            // Compares the line with the name of each enum value below LAST_INDEX, so a match must
            // be exact and case-sensitive; an unknown name throws.
            for (int i = 0; i < (int)KindOfItem.LAST_INDEX; i++)
            {
                if (((KindOfItem)i).ToString() == line)
                    return (KindOfItem)i;
            }

            throw new Exception("KindOfItem not handled!");
        }

        //////////////////
        // CONST //

        #region CONST

        public const float MoveAcceleration_NPC = 7500.0f;

        public const float MaxMoveSpeed = 1750.0f;

        public const float GroundDragFactor = 0.48f;

        public const int tileSize = 64;
        public const int halfTileSize = 32;

        public static int MapWidth;
        public static int MapHeight;

        #endregion

        public static Texture2D effect_newQuest;
        public static Texture2D effect_pendQuest;
        public static Texture2D effect_doneQuest;

        public const int INVENTORY_SIZE = 10;

        public static SpriteFont debugFont;
        public static SpriteFont infoFont;
        public static SpriteFont invFont;
        public static SpriteFont invTitleFont;
        public static SpriteFont messageFont;
        public static SpriteFont nameFont;

        public static bool ShowDebugInformation = false;
        public static bool ShowKeyBindings = false;
        public static bool HideLevelImage = false;

        public static string consoleInput { get; set; }
        public static Keys pressedConsoleKey { get; set; }

        public static void ExecuteConsoleCommand()
        {

            MessageManager.Add(new SystemMessage("Debug-Text"));

            consoleInput = "";
        }

        public static TimeSpan TimeBetweenNPC_Hello { get { return new TimeSpan(0, 0, 12); } }

        public static float MoveAcceleration_Player { get { return 13000.0f; } }

        public static Vector2 baseScreenSize { get; set; }
        /// <summary>
        /// Midpoint of the base screen size, e.g. (960, 540) for 1920 × 1080.
        /// </summary>
        public static Vector2 center { get { return new Vector2(baseScreenSize.X / 2, baseScreenSize.Y / 2); } }

        public static Texture2D[] layers = new Texture2D[7];
        public static readonly int textLayerCount = 7;

        public static Vector2 uiScale = new Vector2(2, 2);

        public static readonly int SpriteWidth = 64;
        public static readonly int SpriteHeight = 64;

        /// <summary>
        /// Pixel offsets of the four inventory columns and the six rows, measured from the
        /// inventory overlay's top-left corner.
        /// </summary>
        public static readonly int[] Inventory_X_Self = { 170, 248, 327, 405 };

        public static readonly int[] Inventory_Y_Self = { 77, 153, 229, 306, 382, 458 };

        /// <summary>
        /// The 24 slots combine the column and row offsets row by row, so slot i sits in column i %
        /// 4 and row i / 4; for example, slot 5 is (248, 153).
        /// </summary>
        public static readonly Vector2[] InventoryPositions_Self = { new Vector2(170, 77), new Vector2(248, 77), new Vector2(327, 77), new Vector2(405, 77),
                                                                     new Vector2(170, 153), new Vector2(248, 153), new Vector2(327, 153), new Vector2(405, 153),
                                                                     new Vector2(170, 229), new Vector2(248, 229), new Vector2(327, 229), new Vector2(405, 229),
                                                                     new Vector2(170, 306), new Vector2(248, 306), new Vector2(327, 306), new Vector2(405, 306),
                                                                     new Vector2(170, 382), new Vector2(248, 382), new Vector2(327, 382), new Vector2(405, 382),
                                                                     new Vector2(170, 458), new Vector2(248, 458), new Vector2(327, 458), new Vector2(405, 458)};
    
        public static Dictionary<KindOfNPC, Color> NPC_Colors = new Dictionary<KindOfNPC, Color>
        {
            { KindOfNPC.teacher, Color.White},
            { KindOfNPC.girl, Color.White},
            { KindOfNPC.wizard, Color.White},
            { KindOfNPC.orcfighter, Color.White}

        };

        public static bool DisplaySkipIntro = false;

        /// <summary>
        /// Weights used by GetRandomFaceDirection; they start at 50/50, and each pick moves 5 from
        /// one to the other, so their sum stays the same.
        /// </summary>
        public static int chanceOne = 50;
        public static int chanceTwo = 50;

        /// <summary>
        /// Picks one of two directions and makes the one just chosen less likely next time.
        /// Example: with weights 50/50, a roll from 0 to 50 returns dOne and changes the weights to
        /// 45/55. A weight that has reached 0 is reset to 5 before the roll, so that side keeps a
        /// small chance.
        /// </summary>
        public static FaceDirection GetRandomFaceDirection(FaceDirection dOne, FaceDirection dTwo, int salt, GameTime time)
        {
            Random rand = new Random(GetSeed(time, salt));
            int chance = rand.Next(100);

            if (chanceOne == 0)
            {
                chanceOne = 5;
                chanceTwo = 95;
            }

            if (chanceTwo == 0)
            {
                chanceTwo = 5;
                chanceOne = 95;
            }

            if (chance <= chanceOne)
            {
                chanceOne = chanceOne - 5;
                chanceTwo = chanceTwo + 5;
                return dOne;
            }
            else
            {
                chanceOne = chanceOne + 5;
                chanceTwo = chanceTwo - 5;
                return dTwo;
            }
        }

        /// <summary>
        /// The seed multiplies the seconds part of game time, the current wall-clock second and
        /// salt, so it is 0 whenever either second is 0.
        /// </summary>
        public static int GetSeed(GameTime gameTime, int salt) { return gameTime.TotalGameTime.Seconds * DateTime.Now.Second * salt; }

        public static string[] Knowledge_Comments = new string[] { "Undefined", "Fokussteine benutzen", "Fokusstände benutzen", "Teleporter benutzen" };

        public static void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
        {
            if (value != null)
            {
                // The black copy, one pixel down and right, is drawn first so that the colored
                // text lands on top of it; null text draws nothing.
                batch.DrawString(font, value, position + new Vector2(1, 1), Color.Black, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
                batch.DrawString(font, value, position, color, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
            }
        }

        public static TimeSpan WaitTime { get { return new TimeSpan(0, 0, 0, 0, 800 / 2); } }
    }
}
