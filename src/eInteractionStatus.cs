using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// Lists how far the player is into an interaction, from none to interacting.
    /// </summary>
    public enum eInteractionStatus
    {
        kNone,
        kNearObjectNpc,
        kInteracting,
        LAST_INDEX
    }
}
