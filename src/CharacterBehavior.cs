/*
 * Lists the states a character can be in; LAST_INDEX equals their count.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum CharacterBehavior
    {
        Idle,
        Interacting,
        Talking,
        Waiting,
        Walking,
        PrepareAttack,
        Attack,
        LAST_INDEX 
    }
}
