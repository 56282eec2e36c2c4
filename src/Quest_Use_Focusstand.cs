/*
 * Quest stored under use_stand that grants UseFocusStand knowledge as soon as it starts, not when
 * it is done, so a FocusStand can check that knowledge while the quest is still running. Failing
 * throws, and the other steps do nothing.
 */
using System;
using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    /// <summary>
    /// Wizard tells the player how to use the focusstand
    /// </summary>
    public class Quest_Use_Focusstand : Quest
    {
        public Quest_Use_Focusstand( int index , ContentManager content)
        {
            this.index = index;
            this._directory = "use_stand";
            ReadQuestInformationFromFiles();
            LoadContent(content);
        }


        public override void Introduction_Individual(Level level)
        {

        }

        public override void Start_Individual(Level level)
        {
            level.Player.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusStand));
        }

        public override void Done_Individual(Level level)
        {
            
        }

        public override void Fail_Individual(Level level)
        {
            throw new Exception("This quest -use_stand- can't fail!");
        }
    }
}
