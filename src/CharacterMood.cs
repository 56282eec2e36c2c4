/*
 * Lists a character's possible moods; LAST_INDEX equals the number of moods.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum CharacterMood
    {
        Neutral,
        Aggressive,
        Angry,
        Friendly,
        Lovely,
        LAST_INDEX
    }
}
