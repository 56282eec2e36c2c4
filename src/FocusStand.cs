/*
 * A stand that, on first use, activates another level object named by ID_ofObjectToActivate. The
 * player must hold both UseFocusGem and UseFocusStand knowledge and carry a FocusGem, which stays
 * in the inventory. Missing knowledge or a missing gem only queues a dialogue line, and every
 * interaction ends in the same final call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace RolePlaying {
    public class FocusStand : GameObject {

        public List<Item> Inventory { get; set; }


        private string objectToActive { get; set; }

        public FocusStand(Level level, Vector2 tilePosition, Vector2 centerPos, string ID_ofObjectToActivate) {

            this.Name = "Fokusstand";
            this.level = level;
            this.TilePosition = tilePosition;
            this.type = GameObjectType.FocusStand;
            this.state = ObjectStatus.Deactivated;
            this.currentTexture = Tex_inactive;
            this.CanBeGrabbed = false;
            this.objectToActive = ID_ofObjectToActivate;


            LoadContent(level.Content);           // loading all textures the object uses
        }


        #region GameObject Overrides

        public override void StartedInteraction(Level level) {

         
            // The state saved in OnEnter is checked here, because by now state is already
            // Interacting.
            if (this.statusBeforeInteraction == ObjectStatus.Deactivated)
            {
                if (level.Player.ContainsKnowledge(Knowledge_Index.UseFocusGem) && level.Player.ContainsKnowledge(Knowledge_Index.UseFocusStand)) {
                    // InvContainsItemAt reports -1 when the player carries no FocusGem.
                    if (level.Player.InvContainsItemAt(KindOfItem.FocusGem) != -1) { // does he also have the specific item?
                        if (this.statusBeforeInteraction == ObjectStatus.Deactivated) {
                            // Setting the saved state to Idle makes OnLeave restore Idle, so the
                            // stand stays activated and this branch never runs again.
                            this.statusBeforeInteraction = ObjectStatus.Idle;
                            level.ActivateObject(objectToActive);
                        }
                    } else {
                        DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingItem);
                    }
                } else
                {
                    DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingKnowledge);
                }
                
            } else if (this.statusBeforeInteraction == ObjectStatus.Idle) {
                // Once the stand is active, a player with the stand knowledge gets no effect;
                // without it, the missing-knowledge line is queued.
                if (level.Player.ContainsKnowledge(Knowledge_Index.UseFocusStand))
                {
                }
                else
                {
                    DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingKnowledge);
                }
            }

            OnStopInteract();
        }

        public override void StoppedInteraction(Level level) {

        }
        #endregion
    }
}
