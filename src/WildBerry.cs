/*
 * WildBerry item. Level, count and kind must be set before LoadContent, since it needs the kind
 * and the level's content manager. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class WildBerry : Item
    {
         public WildBerry(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.WildBerry;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
