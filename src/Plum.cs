using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    /// <summary>
    /// Sets up a plum NPC. The constructor stores the level, position, name and index, sets the
    /// plum kind, then loads content. The text overrides return fixed German lines, with a
    /// different line for each hook.
    /// </summary>
    class Plum : NPC
    {
        public Plum(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.plum;
            CharIndex = index;
            // Last step, after the kind and index are set.
            LoadContent();
        }
        internal override string Text_Hello()
        {
            // Returns a different line from Text_HelloPlayer below.
            return "Kaffeebecher weg!";
        }
        internal override string Text_HelloPlayer()
        {
            return "Hallo! Wo ist dein Testat";
        }
        internal override string Text_Goodbye()
        {
            return "Mach's gut!";
        }
        internal override string Text_SayName()
        {
            return "Ich bin ein Pflaumenlecker!";
        }
        internal override string Text_Trade()
        {
            return "Ich nehme dir gern was ab.";
        }
        internal override string Text_SpecialSkill()
        {
            return "Nein! Mach die nochmal! Alles falsch. Wo ist eigentlich dein Partner?";
        }

    }
}
