/*
 * Lists the criteria for finishing a quest; LAST_INDEX equals their count.
 */
namespace RolePlaying
{
    public enum FinishCriterium
    {
        UseItem,
        TalkToNPC,
        ItemToGet,
        UseObject,
        LAST_INDEX
    }
}
