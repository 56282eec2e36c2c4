/*
 * ManaGem item. The constructor sets level, count and kind before LoadContent, which finds its XML
 * and texture by that kind. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class ManaGem : Item
    {
         public ManaGem(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.ManaGem;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
