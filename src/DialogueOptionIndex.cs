/*
 * Lists the choices that can be picked in dialogue, with notYetSet first; LAST_INDEX equals the
 * number of real entries.
 */
namespace RolePlaying
{
    public enum DialogueOptionIndex
    {
        notYetSet,
        nothing,
        whatIsTask,
        acceptTask,
        denieTask,
        needHelp,
        backLater,
        finishQuest,
        QuitRunning,
        acceptQuit,
        denieQuit,
        AcceptFail,
        denieRepeat,
        acceptRepeat,
        LAST_INDEX
    }
}
