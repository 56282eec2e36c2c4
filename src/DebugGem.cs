/*
 * Debug gem item. After Item.UseItem's shared checks, using it gives the player both focus-related
 * knowledge entries and one focus gem, created for the player's current level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    class DebugGem : Item
    {
         public DebugGem(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.DebugGem;
            LoadContent();
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
            actor.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusStand));
            actor.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusGem));
            actor.AddToInventory(new FocusGem(actor.Level, 1));
        }
    }
}
