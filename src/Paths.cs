/*
 * Holds the levels content folder path as a compile-time constant string.
 */
using System;

namespace RolePlaying
{
    public static class Paths
    {
        public const String levels = "Content/Levels";

    }
}
