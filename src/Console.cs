/*
 * Holds a global on/off flag for the in-game console and draws the current Global.consoleInput
 * text with a shadow; Draw does not check Enabled, so the caller decides when to draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using System;

namespace RolePlaying
{
    public static class Console
    {
        public static bool Enabled { get; private set; }

        public static void Enable()
        {
            Enabled = true;
        }

        public static void Unenable()
        {
            Enabled = false;
        }

        public static void Draw(SpriteBatch batch, Vector2 loc)
        {
            // One text line's height in the debug font, used to place the console thirteen lines
            // below loc.
            float fontHeight = Global.debugFont.MeasureString("Console").Y;

            OverlayMaster.DrawShadowedString(batch, Global.debugFont, "Console: " + Global.consoleInput, loc + new Vector2(0,  fontHeight*13), Color.Wheat);
        }
    }
}
