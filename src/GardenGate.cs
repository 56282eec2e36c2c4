/*
 * A gate that opens or shuts when the player interacts while holding its key. Opening removes its
 * tile's collider, swaps to the inactive texture and plays the open sound; shutting restores the
 * collider and the active texture. Without the key it plays the locked sound and queues the
 * player's missing-key line. Each interaction ends at once through OnStopInteract.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    public class GardenGate : GameObject
    {
        /// <summary>
        /// Set from the constructor's keyIndex; the same key both opens and shuts the gate.
        /// </summary>
        int Key_ID { get; set; }

        // Sounds
        SoundEffect Sound_OpenGate;
        SoundEffect Sound_GateLocked;

        public GardenGate(Level level, Vector2 tilePosition, Vector2 centerPos, int keyIndex)
        {
            Name = "Gartentor";
            this.level = level;
            TilePosition = tilePosition;
            type = eGameObjectType.Gardengate;
            state = eObjectStatus.kIdle;
            Key_ID = keyIndex;

            LoadContent(level.Content);
            currentTexture = Tex_active;

            Sound_OpenGate = level.Content.Load<SoundEffect>("Sounds/sfx/open_door");
            Sound_GateLocked = level.Content.Load<SoundEffect>("Sounds/sfx/door_locked");
        }

        protected override void StartedInteraction()
        {
            // kIdle in statusBeforeInteraction means shut and kDeactivated means open; each branch
            // flips it only when the key is held.
            if (statusBeforeInteraction == eObjectStatus.kIdle)
            {
                if (level.Player.HasKey(Key_ID))
                {
                    statusBeforeInteraction = eObjectStatus.kDeactivated;
                    currentTexture = Tex_inactive;
                    // Dividing the position by 64 gives the tile index whose collider is removed,
                    // so the player can pass through.
                    level.tiles[(int)TilePosition.X/64,(int)TilePosition.Y/64].RemoveCollider();
                    Sound_OpenGate.Play(Global.VolumeEffects,0.0f,0.0f);
                }
                else
                {
                    //sound key missing
                    Sound_GateLocked.Play(Global.VolumeEffects, 0.0f, 0.0f);
                    DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingKey);
                }
                OnStopInteract();
            }
            else
            {
                if (level.Player.HasKey(Key_ID))
                {
                    statusBeforeInteraction = eObjectStatus.kIdle;
                    currentTexture = Tex_active;
                    //set tile back to collide
                    
                    level.tiles[(int)TilePosition.X/64, (int)TilePosition.Y/64].SetCollider(64, 12);
                    Sound_OpenGate.Play(Global.VolumeEffects,0.0f,0.0f);
                }
                else
                {
                    // sound key missing
                    Sound_GateLocked.Play(Global.VolumeEffects, 0.0f, 0.0f);
                    DialogueMaster.AddSentenceToQue(level.Player.Dial_MissingKey);
                }
                OnStopInteract();
            }
        }
    }
}
