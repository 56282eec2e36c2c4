/*
 * Moonshine item. The constructor stores level, count and kind, then calls LoadContent, which
 * builds content paths from that kind. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Moonshine : Item
    {
         public Moonshine(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Moonshine;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
