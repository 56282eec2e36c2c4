/*
 * Sets up a boy NPC. The constructor copies the level, position, name and index into fields
 * inherited from NPC, marks the kind as boy, then loads content. Six overrides each return one
 * fixed German dialogue line.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    class Boy : NPC
    {
        public Boy(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.boy;
            CharIndex = index;
            // Runs last, so the kind and index assigned above already hold their values when
            // content loading starts.
            LoadContent();
        }

        internal override string Text_Hello()
        {
            return "Hallo!";
        }
        internal override string Text_HelloPlayer()
        {
            return "Hey!";
        }
        internal override string Text_Goodbye()
        {
            return "Dann mach's mal gut.";
        }
        internal override string Text_SayName()
        {
            return "Ich bin ein Junge!";
        }
        internal override string Text_Trade()
        {
            // Even the trade text is a spoken line that turns the player down.
            return "Ich bin noch zu jung zum Handeln.";
        }
        internal override string Text_SpecialSkill()
        {
            return "Bist du schon durch alle Leute iteriert und hast Lenny besucht?";
        }

    }
}
