/*
 * Lists the topics a dialogue can cover, with NotSet first; LAST_INDEX counts.
 */
namespace RolePlaying
{
    public enum KindOfDialogue
    {
        NotSet,
        Name,
        Quest,
        Trade,
        SpecialSkill,
        Hello,
        Bye,
        LAST_INDEX
    }
}
