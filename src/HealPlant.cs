/*
 * HealPlant item. The constructor sets level, count and kind first, because LoadContent needs the
 * kind to find files. UsedItem does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class HealPlant : Item
    {
         public HealPlant(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.HealPlant;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
