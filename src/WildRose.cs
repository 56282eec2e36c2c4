/*
 * WildRose item. The constructor sets level, stack count and kind before LoadContent, which finds
 * its XML and texture by that kind. UsedItem does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class WildRose : Item
    {
         public WildRose(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.WildRose;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
