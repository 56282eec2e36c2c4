/*
 * Lists the ways a map exit can work, with Undefined first; LAST_INDEX counts.
 */
using System;

namespace RolePlaying
{
    public enum KindOfExit
    {
        Undefined,
        Teleport,
        Marker,
        Object,
        NPC,
        LAST_INDEX
    }
}
