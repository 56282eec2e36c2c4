namespace RolePlaying
{
    /// <summary>
    /// Lists the quest icons that can show over a character; kNone means no icon.
    /// </summary>
    public enum eOverheadIconIndex
    {
        kNone,
        kNewQuest,
        kRunningQuest,
        kFinishQuest,
        LAST_INDEX
    }
}
