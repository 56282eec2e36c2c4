/*
 * Lists the four facing directions; kLAST_INDEX equals four.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum eFaceDirection
    {
        kDown,
        kUp,
        kRight,
        kLeft,
        kLAST_INDEX,
    }
}
