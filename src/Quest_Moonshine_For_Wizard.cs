using System;
using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    // In this quest you give the mixed moonshine to the wizard via parchment clarence complainded about the wasting time of colleting
    // Reward: the master gives you the magic ring to allow use of focus table
    public class Quest_Moonshine_For_Wizard : Quest
    {
        public Quest_Moonshine_For_Wizard( int index , ContentManager content)
        {
            this.index = index;
            this._directory = "moons_wizard";
            ReadQuestInformationFromFiles();
            LoadContent( content);
        }

        public override void Done_Individual(Level level)
        {
            level.Player.RemoveItem(referenceItem, ItemAmountToGet);
            level.Player.AddToInventory(new OldRing(level, 1));
        }

        public override void Introduction_Individual(Level level)
        {

        }

        public override void Start_Individual(Level level)
        {

        }

        public override void Fail_Individual(Level level)
        {
            throw new Exception("This quest can not fail!");
        }
    }
}
