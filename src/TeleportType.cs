/*
 * Lists the two teleport kinds, Teleport and End; LAST_INDEX equals two.
 */
namespace RolePlaying
{
    public enum TeleportType
    {
        Teleport,
        End,
        LAST_INDEX
    }
}
