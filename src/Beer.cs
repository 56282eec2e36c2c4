/*
 * Beer item. The constructor sets level, stack count and item kind before LoadContent. UsedItem
 * adds no effect of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    class Beer : Item
    {
        public Beer(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Beer;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
