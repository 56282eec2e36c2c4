/*
 * Mana potion item. Its kind is the lowercase manapotion, so its XML and texture paths use that
 * exact spelling. UsedItem does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class ManaPotion : Item
    {
         public ManaPotion(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.manapotion;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
