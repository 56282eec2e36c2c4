/*
 * Lists the map effects and the NPC effects, each starting with None; LAST_INDEX counts the
 * members.
 */
namespace RolePlaying
{
    public enum EffectIndex
    {
        None,
        Teleport,
        LAST_INDEX
    }
    public enum EffectIndexNPC
    {
        None,
        Angry,
        NewQuest,
        RunningQuest,
        FinishQuest,
        LAST_INDEX
    }
}
