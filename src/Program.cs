/*
 * Entry point on an STA thread: creates a DravaRex instance, runs it, and disposes it when Run
 * returns.
 */
using System;

namespace RolePlaying
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            using (DravaRex world = new DravaRex())
            {
                world.Run();
            }
        }
    }
}
