/*
 * Public dummy item. It uses KindOfItem.Dummy, like Dummy, so it loads the same XML settings and
 * texture. UsedItem has no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    public class DummyItem : Item
    {
         public DummyItem(Level level, int count)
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
