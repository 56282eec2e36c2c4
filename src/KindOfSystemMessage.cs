/*
 * Lists the kinds of system messages shown to the player; LAST_INDEX counts them.
 */
namespace RolePlaying
{
    public enum KindOfSystemMessage
    {
        QuestStartet,
        Information,
        AddKnowledge,
        FinishedQuest,
        FailedQuest,
        MissingKnowledge,
        NewQuest,
        LAST_INDEX
    }
}
