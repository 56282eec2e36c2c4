/*
 * Builds a view matrix that puts the camera's world position at the centre of the screen, scaled
 * by a zoom, and works out the world rectangle that this view shows. UpdateCamera runs once per
 * frame: it copies the viewport bounds, rebuilds Transform and VisibleArea from the current
 * Position and Zoom, and reads the mouse wheel to change the zoom in steps of 0.05 between 1.5 and
 * 2. It then moves Position onto the player. The matrix is rebuilt before the position and zoom
 * change, so each frame draws with the previous frame's values.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public class Camera
    {
        /// <summary>
        /// The amount of zoom for the camera.  1f is normal.
        /// </summary>
        public float Zoom { get; set; }

        /// <summary>
        /// The position of the camera
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// The bounds of the window or frustum of the camera.
        /// </summary>
        public Rectangle Bounds { get; protected set; }

        /// <summary>
        /// The visible area that the camera can see.
        /// </summary>
        public Rectangle VisibleArea { get; protected set; }

        /// <summary>
        /// Transformation matrix, that the sprite batch uses when drawn.
        /// </summary>
        public Matrix Transform { get; protected set; }

        /// <summary>
        /// Wheel readings from this frame and the last one, plus a copy of Zoom used to spot and
        /// log zoom changes.
        /// </summary>
        private float currentMouseWheelValue, previousMouseWheelValue, zoom, previousZoom;

        public Camera(Viewport viewport)
        {
            // Transform and VisibleArea stay at their default values until the first UpdateCamera
            // call.
            Bounds = viewport.Bounds;
            Zoom = 2f;
            Position = Vector2.Zero;
        }

        private void UpdateVisibleArea()
        {
            // Maps screen points back into the world and takes their min and max. For example,
            // with 800x600 bounds, Zoom 2 and Position (100,50), the top-left corner maps to
            // (-100,-100) and the bottom-right to (300,200), which gives a 400x300 area.
            var inverseViewMatrix = Matrix.Invert(Transform);
            var tl = Vector2.Transform(Vector2.Zero, inverseViewMatrix);
            var tr = Vector2.Transform(new Vector2(Bounds.X, 0), inverseViewMatrix);
            var bl = Vector2.Transform(new Vector2(0, Bounds.Y), inverseViewMatrix);
            var br = Vector2.Transform(new Vector2(Bounds.Width, Bounds.Height), inverseViewMatrix);

            Vector2 _min = new Vector2(MathHelper.Min(tl.X, MathHelper.Min(tr.X, MathHelper.Min(bl.X, br.X))), MathHelper.Min(tl.Y, MathHelper.Min(tr.Y, MathHelper.Min(bl.Y, br.Y))));
            Vector2 _max = new Vector2(MathHelper.Max(tl.X, MathHelper.Max(tr.X, MathHelper.Max(bl.X, br.X))), MathHelper.Max(tl.Y, MathHelper.Max(tr.Y, MathHelper.Max(bl.Y, br.Y))));
            VisibleArea = new Rectangle((int)_min.X, (int)_min.Y, (int)(_max.X - _min.X), (int)(_max.Y - _min.Y));
        }

        private void UpdateMatrix()
        {
            // Order matters: move the camera position to the origin, scale, then shift to the
            // screen centre. With the values above, world point (110,50) becomes (10,0), then
            // (20,0), then (420,300).
            Transform = Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
                                        Matrix.CreateScale(Zoom) *
                                        Matrix.CreateTranslation(new Vector3(Bounds.Width * 0.5f, Bounds.Height * 0.5f, 0));
            UpdateVisibleArea();
        }

        /// <summary>
        /// Centers the camera on the target player.
        /// </summary>
        public void MoveCamera(Vector2 movePosition, Player _target)
        {

            // The new position only takes effect when the next call rebuilds the matrix.
            Position = _target.RealPosition;
        }
    
        /// <summary>
        /// Changes the zoom by the given amount, kept between 1.5 and 2.
        /// </summary>
        public void AdjustZoom(float zoomAmount)
        {
            // For example, 1.97 plus 0.05 gives 2.02, which is clamped to 2.
            Zoom += zoomAmount;
            if (Zoom < 1.5f)
                Zoom = 1.5f;
            if (Zoom > 2f)
                Zoom = 2f;
        }

        /// <summary>
        /// Update the camera using framework agnostic methods
        /// </summary>
        public void UpdateCamera(Viewport bounds, Player _player)
        {

            Bounds = bounds.Bounds;

            // Uses Position and Zoom as they were before this frame's input and player follow.
            UpdateMatrix();
            Vector2 movePosition = Vector2.Zero;

            int moveSpeed;

            // The final else is reached only when Zoom is exactly 0.8 or NaN; with Zoom inside 1.5
            // to 2 the speed is 15.
            if (Zoom > 0.8f)
            {
                moveSpeed = 15;
            }
            else if ((Zoom < 0.8f) && (Zoom >= 0.6f))
            {
                moveSpeed = 20;
            }
            else if ((Zoom < 0.6f) && (Zoom > 0.35f))
            {
                moveSpeed = 25;
            }
            else if (Zoom <= 0.35f)
            {
                moveSpeed = 30;
            }
            else
            {
                moveSpeed = 10;
            }

            // Checks run in sequence, so Down overrides Up and Right overrides Left when both are
            // held.
            if (Keyboard.GetState().IsKeyDown(Keys.Up))
                movePosition.Y = -moveSpeed;

            if (Keyboard.GetState().IsKeyDown(Keys.Down))
                movePosition.Y = moveSpeed;

            if (Keyboard.GetState().IsKeyDown(Keys.Left))
                movePosition.X = -moveSpeed;

            if (Keyboard.GetState().IsKeyDown(Keys.Right))
                movePosition.X = moveSpeed;

            // ScrollWheelValue is a running total, so comparing it with last frame's value gives
            // the scroll direction.
            previousMouseWheelValue = currentMouseWheelValue;
            currentMouseWheelValue = Mouse.GetState().ScrollWheelValue;
            if (currentMouseWheelValue > previousMouseWheelValue)
            {
                AdjustZoom(0.05f);
                Console.WriteLine(moveSpeed);
            }

            if (currentMouseWheelValue < previousMouseWheelValue)
            {
                AdjustZoom(-0.05f);
                Console.WriteLine(moveSpeed);
            }

            // The copy starts at 0, so the first call logs the starting zoom.
            previousZoom = zoom;
            zoom = Zoom;
            if (previousZoom != zoom)
                Console.WriteLine(zoom);

            MoveCamera(movePosition, _player);
        }
    }
}
