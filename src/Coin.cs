/*
 * Coin item. Level, count and kind are set before LoadContent, because that kind names the files
 * it reads. UsedItem does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    class Coin : Item
    {
        public Coin(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Coin;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
