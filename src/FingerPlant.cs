/*
 * FingerPlant item. The constructor stores level, stack count and kind, then calls LoadContent,
 * which finds its content by that kind. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class FingerPlant : Item
    {
        public FingerPlant(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.FingerPlant;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
