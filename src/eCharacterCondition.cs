/*
 * Lists a character's health states; kDead is the zero default.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum eCharacterCondition
    {
        kDead,
        kInsensible,
        kPoisened,
        kAlive
    }
}
