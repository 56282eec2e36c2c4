/*
 * Lists character moods; LAST_INDEX equals the five moods' count.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum eCharacterMood
    {
        kNeutral,
        kAggressive,
        kAngry,
        kFriendly,
        kLovely,
        LAST_INDEX
    }
}
