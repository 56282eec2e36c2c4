/*
 * A pickup that gives the player one WildBerry item when used, then removes itself from the level
 * and ends the interaction. Its Collectable type makes LoadContent load nothing, and it starts
 * Deactivated, which Update treats like Idle when the player comes close.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
namespace RolePlaying {
    public class WildBerryObj : GameObject {

        public List<Item> Inventory { get; set; }

        public WildBerryObj(Level level, Vector2 tilePosition, Vector2 centerPos, string name) {

            this.Name = name;
            this.level = level;
            this.TilePosition = tilePosition;
            this.type = GameObjectType.Collectable;
            this.state = ObjectStatus.Deactivated;
            this.CanBeGrabbed = true;

            LoadContent(level.Content);           // loading all textures the object uses
        }

        #region GameObject Overrides

        public override void StartedInteraction(Level level) {

            level.Player.AddToInventory(new WildBerry(this.level, 1));
            this.Destroy();

            OnStopInteract();
        }

        public override void StoppedInteraction(Level level) {

        }
        #endregion
    }
}
