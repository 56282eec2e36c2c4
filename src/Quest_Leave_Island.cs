/*
 * Quest whose directory is supplied by the caller rather than fixed. Starting it sets
 * ShallExitLevel on the level reached through the player, not on the level passed in. Failing
 * throws, and the other steps do nothing.
 */
using System;
using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    /// <summary>
    /// Wizard's reason to explore the island during the game.
    /// </summary>
    public class Quest_Leave_Island : Quest
    {
        public Quest_Leave_Island( int index , ContentManager content , string directory )
        {
            this.index = index;
            this._directory = directory;
            ReadQuestInformationFromFiles();
            LoadContent(content);
        }

        public override void Start_Individual(Level level)
        {
            level.Player.Level.ShallExitLevel = true;
        }

        public override void Introduction_Individual(Level level)
        {
           
        }

        public override void Fail_Individual(Level level)
        {
            throw new Exception("This quest -leave- can't fail!");
        }

        public override void Done_Individual(Level level)
        {
          
        }
    }
}
