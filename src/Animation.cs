using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public class Animation
    {
        private Texture2D texture;
        private float frameTime; //How long will it take to switch to another frame
        private bool isLooping; //Will the animation loop?

        /// <summary>
        /// The Animation class manages frame sequences of sprites in a spritesheeet.
        /// </summary>
        /// <param name="texture">Our animation</param>
        /// <param name="frameTime">How fast do the frames switch</param>
        /// <param name="isLooping">Will the animation loop?</param>
        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }

        //Catch-up functions

        public Texture2D Texture
        {
            get { return texture; }
        }

        public float FrameTime
        {
            get { return frameTime; }
        }

        public bool IsLooping
        {
            get { return isLooping; }
        }

        public int FrameCount
        {
            get { return Texture.Width / FrameWidth; }
        }

        public int FrameWidth
        {
            // Assume square animations. 
            get { return Texture.Height; }
        }

        public int FrameHeight
        {
            get { return Texture.Height; }
        }
    }
    public struct AnimationPlayer
    {
        // The animation currently being played.
        Animation animation;

        // The current frame of the momentarily played animation
        int frameIndex;

        float time;

        public Animation Animation
        {
            get { return animation; }
        }

        public int FrameIndex
        {
            get { return frameIndex; }
        }

        public Vector2 Origin
        {
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
        }

        /// <summary>
        /// This method starts a new animation.
        /// </summary>
        /// <param name="anim">The animation we want to play</param>
        public void PlayAnimation(Animation anim)
        {
            // If this animation is already running, do not restart it.
            if (Animation == anim)
                return;

            if (anim == null)
            {
            }
            else
            {
                // plays the actual animation
                animation = anim;
                frameIndex = 0;
                time = 0.0f;
            }
        }

        /// <summary>
        /// Draws the animation
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            if (Animation == null)
                return;

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Should the animation loop itself?
                if (Animation.IsLooping && Animation.FrameCount != 0)
                {
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    frameIndex = (int)MathHelper.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }
            // Calculate the source rectangle of the current frame
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);

            // drawing
            spriteBatch.Draw(animation.Texture, position, source , Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
    }
}
