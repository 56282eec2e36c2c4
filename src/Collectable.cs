/*
 * A pickup lying in the level that turns into an inventory item. Each constructor builds the Item
 * it will hand over, sets the display name and count, and reuses the item's texture as the
 * object's own, since LoadContent loads nothing for the Collectable type. The key constructor
 * always yields one key item, while the other maps a type string to an item class and takes the
 * count from the level data. Interacting queues the collect line, gives the item to the player,
 * removes the object from the level and ends the interaction.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace RolePlaying {
    public class Collectable : GameObject {
        private Item itemToGet;
        private int amountToGet = 1;
        public List<Item> Inventory { get; set; }
        public KindOfItem typeOfCollectableItem { get; set; }
        private string fileName;
        private bool isAnimated = false;

        #region Constructors
        /// <summary>
        /// Builds a key pickup. The id string is converted to the key's integer id, so a
        /// non-numeric value throws a FormatException, and the count is fixed at amountToGet, which
        /// is 1.
        /// </summary>
        public Collectable(Level level, Vector2 tilePosition, string id)
        {
            this.TilePosition =tilePosition;
            this.Name = "Schlüssel";
            this.fileName = "key";
            this.itemToGet = new Key(level, Convert.ToInt32(id));
            this.itemToGet.Count = amountToGet;
            this.typeOfCollectableItem = KindOfItem.Key;
            this.level = level;
            
            this.Tex_inactive = this.itemToGet.texture;
            this.type = GameObjectType.Collectable;
            this.state = ObjectStatus.Idle;

            this.CanBeGrabbed = true;

            LoadContent(level.Content);
        }

        /// <summary>
        /// Builds an item pickup for the types GetTypeAndNameOfItem knows. Items are created with
        /// amountToGet and their Count is then overwritten with amount, so a level entry with
        /// amount 4 yields one item of count 4.
        /// </summary>
        public Collectable(Level level, Vector2 tilePosition, string objectType, int amount) {
            this.TilePosition = tilePosition;
            this.level = level;

            GetTypeAndNameOfItem(objectType);
            
            this.itemToGet.Count = amount;

            this.Tex_inactive = this.itemToGet.texture;
            this.type = GameObjectType.Collectable;
            this.state = ObjectStatus.Idle;
            this.CanBeGrabbed = true;


            LoadContent(level.Content);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Maps the level's type string to a display name, a fresh item and its KindOfItem, and
        /// keeps the string as fileName. Matching is case-sensitive, and both spellings of each
        /// potion type lead to the same item. Only the potions set isAnimated.
        /// </summary>
        private void GetTypeAndNameOfItem(string type) {
            fileName = type;
            switch (type)
            {
                case "cross_farn":
                    this.Name = "Kreuzfarn";
                    this.itemToGet = new CrossFarn(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.Crossfarn;
                    break;
                case "finger_plant":
                    this.Name = "Fingerpflanze";
                    this.itemToGet = new FingerPlant(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.FingerPlant;
                    break;
                case "fire_bush":
                    this.Name = "Feuerbusch";
                    this.itemToGet = new FireBush(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.FireBush;
                    break;
                case "wild_rose":
                    this.Name = "Wilde Rose";
                    this.itemToGet = new WildRose(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.WildRose;
                    break;
                case "dragon_eye":
                    this.Name = "Drachenauge";
                    this.itemToGet = new DragonEye(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.DragonEye;
                    break;
                case "dark_farn":
                    this.Name = "Dunkelfarn";
                    this.itemToGet = new DarkFarn(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.DarkFarn;
                    break;
                case "red_sun":
                    this.Name = "Rote Sonne";
                    this.itemToGet = new RedSun(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.RedSun;
                    break;
                case "sunstem":
                    this.Name = "Sonnenstengel";
                    this.itemToGet = new SunStem(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.SunStem;
                    break;
                case "beer":
                    this.Name = "Bier";
                    this.itemToGet = new Beer(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.Beer;
                    break;
                case "gem":
                    this.Name = "Edelstein";
                    this.itemToGet = new Gem(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.Gem;
                    break;
                case "manaPoison":
                case "manaPotion":
                    isAnimated = true;
                    this.Name = "Mana-Trank";
                    this.itemToGet = new ManaPotion(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.manapotion;
                    break;
                case "healPoison":
                case "healPotion":
                    isAnimated = true;
                    this.Name = "Heiltrank";
                    this.itemToGet = new HealPoiton(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.healpotion;
                    break;
                case "moonshine":
                    this.Name = "Mondschimmer";
                    this.itemToGet = new Moonshine(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.Moonshine;
                    break;
                case "healplant":
                    this.Name = "Heilplfanze";
                    this.itemToGet = new HealPlant(level, amountToGet);
                    this.typeOfCollectableItem = KindOfItem.HealPlant;
                    break;
                // An unknown type string aborts object creation with an exception that names the
                // string.
                default:
                    throw new Exception(String.Format("Unbekannter Collectable-Typ in XML-Datei! {0}", type));
            }
        }

        #region GameObjectOverrides
        public override void StartedInteraction(Level level) {
            DialogueMaster.AddSentenceToQue(level.Player.Dial_CollectItem);
            // The same item instance is passed on, so the player's inventory receives the object
            // built in the constructor, together with its count.
            level.Player.AddToInventory(this.itemToGet);

            // Removal comes before OnStopInteract, which still runs StoppedInteraction and resets
            // the state on the now detached object.
            this.Destroy();
            OnStopInteract();
        }

        public override void StoppedInteraction(Level level) {
        }
        #endregion

        #endregion
    }
}
