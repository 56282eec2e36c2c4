/*
 * Lists what the player can be doing or viewing; LAST_INDEX counts these.
 */
using System;

namespace RolePlaying
{
    public enum PlayerBehavior
    {
        Idle,
        NearObject,
        Interacting,
        Talking,
        Inventory,
        QuestBook,
        Console,
        LAST_INDEX
    }
}
