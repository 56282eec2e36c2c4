/*
 * Groups a character's special-skill and trader flags with two integer levels.
 */
namespace RolePlaying
{
    public struct CharacterInformation
    {
        public bool hasSpecialSkill;
        public bool isTrader;
        public int peaceLevel;
        public int friendLevel;
    }
}
