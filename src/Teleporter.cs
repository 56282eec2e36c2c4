/*
 * A level object that either moves the player to a target tile or, as an end teleporter, reports
 * the level exit. Using it requires UseTeleporter knowledge and an Idle saved state; a Deactivated
 * one only queues the missing-item line. Every interaction ends immediately through
 * OnStopInteract.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
namespace RolePlaying {
    public class Teleporter : GameObject {

        public TeleportType tType { get; private set; }
        public Vector2 targetPosition { get; private set; }

        public Teleporter(Level level, Vector2 tilePosition, ObjectStatus state, TeleportType teletype, Vector2 target) {
            this.Name = "Teleporter";
            this.level = level;
            this.TilePosition = tilePosition;
            this.type = GameObjectType.Teleporter;
            this.tType = teletype;
            this.state = state;
            this.CanBeGrabbed = false;

            // targetPosition is kept in tile units and is only set for ordinary teleporters.
            if (teletype == TeleportType.Teleport)
                this.targetPosition = target;



            LoadContent(level.Content);           // loading all textures the teleport uses
        }

        #region GameObject Overrides

        public override void StartedInteraction(Level level) {

            if (level.Player.ContainsKnowledge(Knowledge_Index.UseTeleporter))
            {

                if (this.statusBeforeInteraction == ObjectStatus.Idle)
                {
                    if (this.tType == TeleportType.End) this.level.OnExitReached();
                    else {
                        // The tile target becomes the pixel center of that tile: target (5, 7)
                        // with a tile size of 32 gives (160, 224), plus (16, 16), which is (176,
                        // 240).
                        Vector2 teleportTarget = targetPosition * Global.tileSize;
                        level.Player.TeleportTo(teleportTarget + new Vector2(Global.halfTileSize, Global.halfTileSize));
                    }
                } else if ( this.statusBeforeInteraction == ObjectStatus.Deactivated)
                {
                    DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingItem);
                }
            }
            else
            {
                DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingKnowledge);
            }

            OnStopInteract();
        }

        public override void StoppedInteraction(Level level) {

        }
        #endregion
    }
}
