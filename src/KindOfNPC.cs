/*
 * Lists NPC kinds, with none explicitly 0; LAST_INDEX equals the member count before it.
 */
namespace RolePlaying
{
    public enum KindOfNPC
    {
        none = 0,
        teacher,        // Alchyma-Lehrer
        orcfighter,
        wizard,
        girl,
        orc_knight,
        boy,
        plum,
        nerd,
        LAST_INDEX
    }
}
