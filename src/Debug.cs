/*
 * Static holder for debug values that any code can read or change: a float, a vector, a layer
 * depth, a counter, a flag, fifteen text slots and six textures. Initialize, Update and Draw have
 * empty bodies, so calling them has no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace RolePlaying
{
    public static class Debug
    {
        public static float debFloat = 0.0f;
        public static Vector2 debVector = new Vector2(0, 0);
        public static float testLayer = 0.1f;
        public static int fireBallCount = 0;

        public static bool testFlag = false;

        /// <summary>
        /// Fifteen slots, each null until some code assigns it.
        /// </summary>
        public static string[] debugtext = new string[15]; 

        public static Texture2D effect_up;
        public static Texture2D effect_down;
        public static Texture2D effect_left;
        public static Texture2D effect_right;
        public static Texture2D effect_wait;
        public static Texture2D effect_player;

        public static void Initialize()
        {

        }

        public static void Update()
        {

        }

        public static void Draw(SpriteBatch batch)
        {

        }
    }
}
