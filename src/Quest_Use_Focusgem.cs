/*
 * Quest stored under use_focus. Completion takes ItemAmountToGet of the reference item and grants
 * UseFocusGem knowledge, one of the two knowledge entries a FocusStand requires. Failing throws,
 * and the introduction and start steps do nothing.
 */
using System;
using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    /// <summary>
    /// Using a focusgem to activate a focus stand.
    /// </summary>
    public class Quest_Use_Focusgem : Quest
    {
        public Quest_Use_Focusgem( int index , ContentManager content)
        {
            this.index = index;
            this._directory = "use_focus";
            ReadQuestInformationFromFiles();
            LoadContent(content);
        }


        public override void Introduction_Individual(Level level)
        {

        }

        public override void Start_Individual(Level level)
        {

        }

        public override void Done_Individual(Level level)
        {
            level.Player.RemoveItem(referenceItem, ItemAmountToGet);
            level.Player.AddKnowledge(new Knowledge(Knowledge_Index.UseFocusGem));
        }

        public override void Fail_Individual(Level level)
        {
            throw new Exception("This quest -beer- can't fail!");
        }
    }
}
