/*
 * SunStem item. The constructor sets level, stack count and kind, then LoadContent loads the
 * settings and texture named after that kind. UsedItem does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class SunStem : Item
    {
         public SunStem(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.SunStem;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
