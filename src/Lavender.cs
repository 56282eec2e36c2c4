/*
 * Defines the lavender item, which stores its level, its stack count and its kind, and loads its
 * content when built.
 */
namespace RolePlaying
{
    class Lavender : Item
    {
        public Lavender(Level level, int count)
        {
            this.Level = level;
            Count = count;
            this.type = KindOfItem.Lavender;
            LoadContent();
        }

        public override void UsedItem(Player actor, Microsoft.Xna.Framework.GameTime gameTime)
        {

        }
    }
}
