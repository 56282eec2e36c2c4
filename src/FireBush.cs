/*
 * FireBush item. Level, count and kind must be set before LoadContent, which builds content paths
 * from the kind. UsedItem adds no effect of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class FireBush : Item
    {
         public FireBush(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.FireBush;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
