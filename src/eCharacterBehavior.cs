/*
 * Lists what a character can be doing; LAST_INDEX equals the six actions' count.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum eCharacterBehavior
    {
        kStanding,
        kJump,
        kChilling,
        kInteracting,
        kTalking,
        kWalking,
        LAST_INDEX
    }
}
