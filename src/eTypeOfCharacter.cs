using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// Lists kinds of character, with the player first; LAST_INDEX equals the nine kinds' count.
    /// </summary>
    public enum eTypeOfCharacter
    {
        Player,
        Teacher,
        OrcFighter,
        Wizard,
        Girl,
        OrcKnight,
        Boy,
        PlumLicker,
        Nerd,
        LAST_INDEX,
    }
}
