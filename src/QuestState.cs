namespace RolePlaying
{
    public enum QuestState
    {
        Waiting,            //Waiting until Requirements are full filled.
        New,                //Quest may be taken at any time.
        Known,              //The Player knows how to get the quest.
        Running,            //The Player started the Quest by taking.
        ReadyToFinish,      //The Player did everything what's required, no equipment is needed, task finished.
        Finished,           //The Player taked the quest, and is finished.
        Failed,             //The Player failed the quest.
        LAST_INDEX          //LAST_INDEX for testing and fabrication purpose only!
    }                       //Don't forget to set the LAST_INDEX to the end of your list !
}
