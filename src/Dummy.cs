/*
 * Dummy item. Level, count and KindOfItem.Dummy are set before LoadContent loads its settings.
 * UsedItem has no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    class Dummy : Item
    {
        public Dummy(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Dummy;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
