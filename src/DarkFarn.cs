/*
 * DarkFarn item. Level, stack count and kind are stored first, because LoadContent builds its XML
 * and texture paths from the kind. UsedItem adds no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class DarkFarn : Item
    {
         public DarkFarn(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.DarkFarn;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
