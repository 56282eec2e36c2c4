using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying
{
    /// <summary>
    /// Sets up an orc knight NPC. The constructor assigns the inherited fields, sets the orc knight
    /// kind and loads content. All six text overrides return an empty string instead of a line.
    /// </summary>
    class Orc_Knight : NPC
    {
        public Orc_Knight(Level level, Vector2 position, string name, int index)
        {
            this.level = level;
            this.RealPosition = position;
            this.Name = name;
            typeNPC = KindOfNPC.orc_knight;
            CharIndex = index;
            // The kind and index are already set when this call runs.
            LoadContent();
        }

        internal override string Text_Hello()
        {
            return "";
        }
        internal override string Text_HelloPlayer()
        {
            return "";
        }
        internal override string Text_Goodbye()
        {
            return "";
        }
        internal override string Text_SayName()
        {
            return "";
        }
        internal override string Text_Trade()
        {
            return "";
        }
        internal override string Text_SpecialSkill()
        {
            return "";
        }

    }
}
