/*
 * Lists the knowledge entries a player can gain; LAST_INDEX equals their count.
 */
namespace RolePlaying
{
    public enum Knowledge_Index
    {
        Undefined,
        UseFocusGem,
        UseFocusStand,
        UseTeleporter,
        LAST_INDEX
    }
}
