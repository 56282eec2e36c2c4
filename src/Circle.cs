/*
 * Circle with a center and radius that tests overlap against an axis-aligned rectangle, using the
 * rectangle point closest to its center.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public struct Circle
    {
        public Vector2 Center;
        public float Radius;

        // Constructors
        public Circle(Vector2 position, float radius)
        {
            Center = position;
            Radius = radius;
        }

        // Circle-Rectangle Collison
        public bool Intersects(Rectangle rectangle)
        {
            // Clamping each coordinate into the rectangle's span gives its nearest point; e.g.
            // center (-3, 5) against Left 0, Right 10 yields (0, 5).
            var v = new Vector2(MathHelper.Clamp(this.Center.X, rectangle.Left, rectangle.Right), MathHelper.Clamp(this.Center.Y, rectangle.Top, rectangle.Bottom));
            var distance = this.Center - v;
            var distanceSquared = distance.LengthSquared();

            // Comparing squared lengths avoids a square root; strict less-than means a circle that
            // only touches an edge does not count.
            return (distanceSquared < this.Radius * this.Radius);
        }
    }
}
