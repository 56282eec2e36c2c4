/*
 * Sets up a nerd NPC. Unlike the other NPC constructors shown, it also sets a neutral mood before
 * loading content. Its overrides return fixed German lines for each dialogue hook.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    class Nerd : NPC
    {
        public Nerd(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.nerd;
            CharIndex = index;
            // Only this NPC constructor among the files shown sets a mood, and it sets it before
            // LoadContent runs.
            currentMood = CharacterMood.Neutral;
            // Content loads after the kind, index and mood are set.
            LoadContent();
        }

        internal override string Text_Hello()
        {
            return "Hallo!";
        }
        internal override string Text_HelloPlayer()
        {
            return "Hallo! Kennst du Linux?";
        }
        internal override string Text_Goodbye()
        {
            return "Wir sehen uns.";
        }
        internal override string Text_SayName()
        {
            return "Ich bin ein Java-Nerd!";
        }
        internal override string Text_Trade()
        {
            return "Mein Zeug möchtest du nicht kaufen.";
        }
        internal override string Text_SpecialSkill()
        {
            return "Das sind Teile für einen bastelrechner.example!";
        }

    }
}
