/*
 * TechJunk item. The amount becomes the stack count, and the kind is set before LoadContent, which
 * builds content paths from it. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class TechJunk : Item
    {
        public TechJunk(Level level, int amount)
        {
            Level = level;
            Count = amount;
            type = KindOfItem.TechJunk;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
            
        }
    }
}
