/*
 * Strawberry item. Level, count and kind are stored first, because LoadContent derives its XML and
 * texture paths from the kind. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Strawberry : Item
    {
         public Strawberry(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Strawberry;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
