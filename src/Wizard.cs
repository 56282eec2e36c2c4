using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    /// <summary>
    /// Sets up a wizard NPC. The constructor stores the level, position, name and index, sets the
    /// wizard kind and loads content. Each text override returns one fixed German line for its
    /// dialogue hook.
    /// </summary>
    class Wizard : NPC
    {
        public Wizard(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.wizard;
            CharIndex = index;
            // Runs after the kind and index are set.
            LoadContent();
        }

        internal override string Text_Hello()
        {
            return "Hallo!";
        }
        internal override string Text_HelloPlayer()
        {
            return "Sei gegrüßt!";
        }
        internal override string Text_Goodbye()
        {
            return "Wir sehen uns.";
        }
        internal override string Text_SayName()
        {
            return "Ich bin Fredo, der Zauberer!";
        }
        internal override string Text_Trade()
        {
            return "Ich habe nichts zum Handeln.";
        }
        internal override string Text_SpecialSkill()
        {
            // The special-skill reply says the wizard has no skill.
            return "Ich kann nichts.";
        }

    }
}
