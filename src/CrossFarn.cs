/*
 * Crossfarn item. The constructor must set Level and the KindOfItem before LoadContent, since both
 * are needed to find and load its content. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class CrossFarn : Item
    {
         public CrossFarn(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Crossfarn;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
