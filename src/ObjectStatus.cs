/*
 * Lists the states an interactive object can be in; LAST_INDEX counts them.
 */
namespace RolePlaying
{
    public enum ObjectStatus
    {
        Idle,
        Deactivated,
        Destroyed,
        Interacting,
        PlayerNear,
        Busy,
        LAST_INDEX
    }
}
