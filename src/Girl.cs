/*
 * Sets up a girl NPC. The constructor fills the inherited level, position, name and index fields,
 * sets the kind to girl, and loads content. The text overrides give fixed German replies for the
 * dialogue hooks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    class Girl : NPC
    {
        public Girl(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.girl;
            CharIndex = index;
            // Called only after every field above is assigned, including the girl kind and the
            // index.
            LoadContent();
        }

        internal override string Text_Hello()
        {
            return "Hallo!";
        }
        internal override string Text_HelloPlayer()
        {
            return "Guten Tag!";
        }
        internal override string Text_Goodbye()
        {
            return "Auf Wiedersehen.";
        }
        internal override string Text_SayName()
        {
            return "Ich bin ein Mädchen!";
        }
        internal override string Text_Trade()
        {
            // The trade reply refuses instead of offering goods.
            return "Ich möchte nicht handeln.";
        }
        internal override string Text_SpecialSkill()
        {
            return "Nein. Geh lieber und riech hart an Bertram!";
        }

    }
}
