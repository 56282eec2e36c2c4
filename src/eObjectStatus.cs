using Microsoft.Xna.Framework;

namespace RolePlaying
{
    /// <summary>
    /// Lists object states; GardenGate treats kIdle as shut and kDeactivated as open.
    /// </summary>
    public enum eObjectStatus
    {
        kIdle,
        kDeactivated,
        kDestroyed,
        kInteracting,
        kPlayerNear,
        kBusy,
        LAST_INDEX
    }
}
