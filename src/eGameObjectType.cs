/*
 * Lists kinds of world object; GardenGate uses Gardengate, and LAST_INDEX equals seven.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum eGameObjectType
    {
        Dummy,
        Chest,
        Plant,
        DroppedItem,
        Teleporter,
        FocusStand,
        Gardengate,
        LAST_INDEX,
    }
}
