/*
 * Quest stored under the heal_boy directory, with its data and content loaded on construction.
 * Completion rewards one ManaGem and then removes ItemAmountToGet of the reference item from the
 * player. The introduction, start and fail steps do nothing.
 */
using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    /// <summary>
    /// Spike gives the player a Manapotion to heal the sick boy on the second island.
    /// </summary>
    public class Quest_Heal_For_Boy : Quest
    {
        public Quest_Heal_For_Boy( int index , ContentManager content )
        {
            this.index = index;
            this._directory = "heal_boy";
            ReadQuestInformationFromFiles( );
            LoadContent( content );
        }

        public override void Introduction_Individual(Level level)
        {

        }

        public override void Start_Individual(Level level)
        {

        }

        public override void Done_Individual(Level level)
        {
            level.Player.AddToInventory(new ManaGem(level, 1));
            level.Player.RemoveItem(referenceItem, ItemAmountToGet);
           
        }

        public override void Fail_Individual(Level level)
        {

        }
    }
}
