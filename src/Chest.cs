/*
 * A locked container object. While the player holds the key whose id equals Key_ID, interacting
 * plays the open sound, hands the chest's item list to InventoryMaster as the second inventory and
 * switches the player into inventory mode. Otherwise a missing-key line is queued and the
 * interaction ends at once. Closing plays the close sound and hides that view. Contents come from
 * the constructor plus whatever the level loader appends.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;


namespace RolePlaying {
    public class Chest : GameObject {

        #region properties

        public List<Item> Inventory { get; set; }

        /// <summary>
        /// The corresponding ID_of the key is stored here.
        /// </summary>
        public int Key_ID { get; set; }
        #endregion

        #region Constructors

        public Chest(Level level, Vector2 tilePosition, string name, int key_ID) {

            this.Name = name;
            this.level = level;
            this.TilePosition = tilePosition;
            this.type = GameObjectType.Chest;
            this.state = ObjectStatus.Idle;
            this.CanBeGrabbed = false;

            Key_ID = key_ID;

            // create content of chest
            Inventory = new List<Item>();
            // Every chest starts with this single mana potion; items read from the level XML are
            // appended after it.
            Inventory.Add(new ManaPotion(level, 1) );


            // load textures of chest
            LoadContent(level.Content);


        }
        #endregion
        #region methods

        public override void StartedInteraction(Level level) {
            if (level.Player.HasKey(Key_ID)) {
                DialogueMaster.AddSentenceToQue(new Sentence(Sound_startInteract, ""));
                // The list itself is shared, so changes made through the second inventory act
                // directly on this chest's contents.
                InventoryMaster.SecondInventory = this.Inventory;
                InventoryMaster.DisplaySecondInventory = true;

                level.Player.StartInteractionWithObject(this);
                level.Player.ChangeBehavior(PlayerBehavior.Inventory);
            }
            else {
                level.Player.StopInteraction();
                DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingKey);
                OnStopInteract();
            }
        }

        public override void StoppedInteraction(Level level) {

            if (level.Player.HasKey(Key_ID)) {
                DialogueMaster.AddSentenceToQue(new Sentence(Sound_stopInteract, ""));
                InventoryMaster.DisplaySecondInventory = false;
            }
        }

        public override List<Item> GetInventory() {
            return this.Inventory;
        }

        public override void AddToInventory(Item i) {
            // An entry that the list's equality check matches absorbs the incoming count at its
            // first index; for example, 2 held plus 3 added leaves one entry of 5.
            if (this.Inventory.Contains(i)) {
                int index = this.Inventory.IndexOf(i);
                this.Inventory[index].Count += i.Count;
            } else {
                this.Inventory.Add(i);
            }
        }

        #endregion
    }
}
