/*
 * Lists why a quest can end unsuccessfully, with None first; LAST_INDEX counts.
 */
namespace RolePlaying
{
    public enum FailReason
    {
        None,
        Fail,
        Quit,
        LAST_INDEX
    }
}
