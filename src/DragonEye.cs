/*
 * DragonEye item. The constructor sets level, count and kind before LoadContent, which reads the
 * XML settings and texture named after that kind. UsedItem adds nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class DragonEye : Item
    {
        public DragonEye(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.DragonEye;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
