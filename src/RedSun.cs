/*
 * RedSun item. The constructor sets level, count and kind before LoadContent reads its named
 * content. UsedItem adds no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class RedSun : Item
    {
         public RedSun(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.RedSun;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
