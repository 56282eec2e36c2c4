/*
 * Level gem item. After Item.UseItem's shared checks, using it teleports the player to the fixed
 * world position 256, 1600.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class LevelGem : Item
    {
        public LevelGem(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.LevelGem;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
            actor.TeleportTo(new Vector2(256, 1600));
        }
    }
}
