/*
 * OldRing item. Level, stack count and kind are set before LoadContent, which uses the kind to
 * find its XML and texture. UsedItem does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class OldRing : Item
    {
         public OldRing(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.OldRing;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
