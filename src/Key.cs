/*
 * Key item, always a single unit carrying an ID. LoadContent runs first so that
 * GetDescriptionFromKeyIndex can then replace the XML description for known IDs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Key : Item
    {
        public Key(Level level, int ID)
        {
            Level = level;
            this.Count = 1;
            type = KindOfItem.Key;
            this.KeyID = ID;
            LoadContent();
            GetDescriptionFromKeyIndex(ID);
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
        }
    }
}
