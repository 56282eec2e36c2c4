/*
 * Gem item. It sets the inherited Color tint to pale violet red before LoadContent, and its
 * UsedItem adds no effect of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Gem : Item
    {
        public Gem(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.Gem;
            Color = Color.PaleVioletRed;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
