/*
 * Static sprite that draws its texture untinted at Position and reports bounds the size of the
 * texture; Update does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    public class Sprite : Component
    {
        // Fields
        protected Texture2D _texture;

        // Properties to Get Position and Dimensions
        public Vector2 Position
        {
            get; set;
        }

        public Rectangle Rectangle
        {
            get
            {
                // Position is truncated to int, so (10.7, 3.2) with a 32x16 texture gives a
                // rectangle at (10, 3) with size 32x16.
                return new Rectangle((int)Position.X, (int)Position.Y, _texture.Width, _texture.Height);
            }
        }

        // Constructor
        public Sprite(Texture2D texture)
        {
            this._texture = texture;
        }

        // Draw
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_texture, Position, Color.White);
        }

        // Update
        public override void Update(GameTime gameTime)
        {
        }
    }
}
