/*
 * Lists the kinds of interactive map objects; LAST_INDEX equals their count.
 */
namespace RolePlaying
{
    public enum GameObjectType
    {
        Dummy,
        Chest,
        Collectable,
        Teleporter,
        FocusStand,
        LAST_INDEX
    }
}
