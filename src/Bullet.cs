/*
 * Moves a projectile in one of four directions at a fixed speed and removes it in two steps. The
 * constructor loads the fly and explosion animations and two sounds through the level's content
 * manager. Update moves the bullet by speed times frame time and calls Destroy once the bullet
 * leaves the level area or has flown more than 12 whole seconds. Destroy sets shallDestroy and
 * switches to the explosion animation. The next Draw renders the sprite and then sets isDestroyed,
 * which is the flag the owner can use to drop the bullet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using RolePlaying;

namespace RolePlaying
{
    public class Bullet
    {
        private SoundEffect createdSound;
        private SoundEffect impactSound;
        private Animation anim_explode;
        private Animation anim_fly;
        private AnimationPlayer sprite;
        private Animation animation;
        /// <summary>
        /// Holds this frame's displacement, already scaled by elapsed time, not a per-second speed.
        /// </summary>
        private Vector2 velocity;

        public FaceDirection fireDirection;
        public int attackPoints;
        /// <summary>
        /// Whole seconds of game time at creation; the fraction is truncated away.
        /// </summary>
        private int startFlightTime;
        public int flightDuration;
        /// <summary>
        /// Distance per second; Update multiplies it by the frame's elapsed seconds.
        /// </summary>
        private const float MoveSpeed = 300.0f;
        private Level level;
        public Level Level { get { return level; } }
        private Rectangle localBounds;

        public Rectangle BoundingRectangle
        {
            get
            {
                // Shifts localBounds from the sprite's top-left corner, which is Position minus
                // the animation origin, rounded to whole pixels.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Circle BoundingCircle
        {
            get
            {
                // Radius 64/3 is about 21.33, centred on Position rather than on the sprite's
                // top-left corner.
                return new Circle(Position, 64f / 3);
            }
        }
        public readonly Color Color = Color.Blue;

        public Vector2 Position;
        public bool isDestroyed = false;
        public bool shallDestroy = false;
        public bool isLower = false;
        int maxFlightTime = 10;


        public Bullet(GameTime time, Level level,Vector2 position, NPC sender_npc, Player sender_player, FaceDirection direction)
        {
            // level must be assigned before LoadContent runs, because LoadContent reaches the
            // content manager through it.
            this.level = level;
            this.Position = position;
            this.fireDirection = direction;
            this.startFlightTime = (int)time.TotalGameTime.TotalSeconds;
            LoadContent();
            // Relies on LoadContent having just created anim_fly; moving this above that call
            // would store null.
            animation = anim_fly;
        }

        /// <summary>
        /// Loads the bullet's sprite sheets and sounds.
        /// </summary>
        public void LoadContent()
        {
            this.createdSound = Level.Content.Load<SoundEffect>("Sounds/FireballFired");
            this.impactSound = Level.Content.Load<SoundEffect>("Sounds/FireballHit");
            anim_explode = new Animation(level.Content.Load<Texture2D>("Sprites/Bullets/Fireball/explosion"), 0.2f, false);
            anim_fly = new Animation(level.Content.Load<Texture2D>("Sprites/Bullets/Fireball/fly"), 0.1f, true);
        }

        public void Destroy()
        {
            // Only flags the bullet; isDestroyed is set later, in Draw.
            shallDestroy = true;
            sprite.PlayAnimation(anim_explode);
        }

        public void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Both terms are truncated; for example, created at 3.9 s gives start 3, and at 16.0 s
            // this is 13, which passes the 12 second limit below.
            flightDuration = (int)gameTime.TotalGameTime.TotalSeconds - startFlightTime;
            // Re-selects the fly animation every frame. Destroy is called after this line, so the
            // explosion is what the following Draw shows.
            sprite.PlayAnimation(anim_fly);
            switch (fireDirection)
            {
                case FaceDirection.Left:
                    // At 60 frames per second, elapsed time is about 0.0167 s, so each step is
                    // about 5 units.
                    velocity = new Vector2(-MoveSpeed * elapsedTime, 0.0f);
                    break;
                case FaceDirection.Right:
                    velocity = new Vector2(MoveSpeed * elapsedTime, 0.0f);
                    break;
                case FaceDirection.Up:
                    velocity = new Vector2(0.0f, -MoveSpeed * elapsedTime);
                    break;
                case FaceDirection.Down:
                    velocity = new Vector2(0.0f, MoveSpeed * elapsedTime);
                    break;
            }
            Position += velocity;
            // The edges count as outside: a bullet at exactly X = 0 or X = width is destroyed.
            if (Position.X <= 0 || Position.X >= level.lvlInfo.width || Position.Y <= 0 || Position.Y >= level.lvlInfo.height || flightDuration > 12)
            {
                Destroy();
            }
        }

        public void OnHit(Player collectedBy)
        {
            // A hit kills the player outright, then starts the bullet's own explosion.
            collectedBy.OnKilled();
            Destroy();
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Right and Up draw unflipped; Left mirrors horizontally and Down mirrors vertically.
            var flip = SpriteEffects.None;

            switch (fireDirection)
            {
                case FaceDirection.Right:
                    break;
                case FaceDirection.Left:
                    flip = SpriteEffects.FlipHorizontally;
                    break;
                case FaceDirection.Up:
                    break;
                case FaceDirection.Down:
                    flip = SpriteEffects.FlipVertically;
                    break;

            }
            if (sprite.Animation != null)
                sprite.Draw(gameTime, spriteBatch, Position, flip);
            // The sprite is drawn before this flag is set, so the frame that marks the bullet
            // destroyed still renders its explosion once.
            if (shallDestroy)
            {
                isDestroyed = true;
            }
        }
    }
}
