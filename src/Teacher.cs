using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    /// <summary>
    /// Sets up a teacher NPC. Besides the usual constructor that sets the kind and index before
    /// loading content, it overrides Dial_Super_Special so that a dialogue option exists. Its text
    /// methods return fixed German lines.
    /// </summary>
    class Teacher : NPC
    {
        public Teacher(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.teacher;
            CharIndex = index;
            // Called once every field above is assigned.
            LoadContent();
        }
        /// <summary>
        /// Each call builds a new Sentence that pairs the Speak_Super_Special handler with a fixed
        /// German greeting.
        /// </summary>
        public override Sentence Dial_Super_Special()
        {
            return new Sentence(Speak_Super_Special, "Hallo, hier ist der Herr Wendel!");
        }
        internal override string Text_Hello()
        {
            return "Sei gegrüßt!";
        }
        internal override string Text_HelloPlayer()
        {
            return "Sei gegrüßt!";
        }
        internal override string Text_Goodbye()
        {
            return "Ich verabschiede mich!";
        }
        internal override string Text_SayName()
        {
            return "Ich bin der Lehrer.";
        }
        internal override string Text_Trade()
        {
            return "Ich habe verlernt zu rechnen und kann nicht handeln.";
        }
        internal override string Text_SpecialSkill()
        {
            return "Ich bringe dir gern was bei.";
        }

    }
}
