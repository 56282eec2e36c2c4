/*
 * Lists which menu is open; kNone, the zero default, means none.
 */
namespace RolePlaying
{
    public enum eMenuIndex
    {
        kNone,
        kConsole,
        kQuestBook,
        kInventory,
        kPauseMenu,
        LAST_INDEX
    }
}
