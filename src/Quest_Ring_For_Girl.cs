using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    /// <summary>
    /// The great final quest. Reward is, to be the master and having the right to use the focus table.
    /// </summary>
    public class Quest_Ring_For_Girl : Quest
    {
        public Quest_Ring_For_Girl( int index , ContentManager content)
        {
            this.index = index;
            this._directory = "ring_girl";
            ReadQuestInformationFromFiles();
            LoadContent(content);
        }

        public override void Done_Individual(Level level)
        {
            level.Player.RemoveItem(referenceItem, ItemAmountToGet);
            level.Player.AddToInventory(new FocusGem(level, 1));
        }

        public override void Introduction_Individual(Level level)
        {

        }

        public override void Start_Individual(Level level)
        {

        }

        public override void Fail_Individual(Level level)
        {

        }
    }
}
