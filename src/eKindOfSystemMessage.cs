namespace RolePlaying
{
    /// <summary>
    /// Lists the kinds of system message, covering quest events, information and knowledge.
    /// </summary>
    public enum eKindOfSystemMessage
    {
        kQuestStartet,
        kInformation,
        kAddKnowledge,
        kFinishedQuest,
        kFailedQuest,
        kMissingKnowledge,
        kNewQuest,
        LAST_INDEX
    }
}
