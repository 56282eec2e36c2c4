/*
 * Quest stored under the beer_wizard directory, whose data and content are loaded on construction.
 * Finishing it hands the player a Key item with id 123 and takes away ItemAmountToGet of the
 * quest's reference item. Failing throws, and the introduction and start steps do nothing.
 */
using System;
using Microsoft.Xna.Framework.Content;


namespace RolePlaying
{
    /// <summary>
    /// Spike refused to give the player the key to the wizards doubledoor, because hes too drunk.
    /// </summary>
    public class Quest_Beer_For_Wizard : Quest
    {
        public Quest_Beer_For_Wizard( int index , ContentManager content)
        {
            this.index = index;
            this._directory = "beer_wizard";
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
            level.Player.AddToInventory(new Key(level, 123));
            level.Player.RemoveItem(referenceItem, ItemAmountToGet);
        }

        public override void Fail_Individual(Level level)
        {
            throw new Exception("This quest -beer- can't fail!");
        }
    }
}
