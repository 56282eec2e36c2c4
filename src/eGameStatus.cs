/*
 * Lists whether the game is running, paused or being left.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum eGameStatus
    {
        kRunning,
        kPaused,
        kLeave,
        LAST_INDEX
    }
}
