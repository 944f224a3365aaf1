/*
 * Velocity in pixels per physics update, with positive Y pointing down, plus a ground flag set by
 * PhysicsEngine. UnitVector leaves a zero velocity as it is rather than divide by zero.
 */
using Microsoft.Xna.Framework;

namespace GameResources.Models.Physics
{
    public class Motion
    {
        public float VelocityX { get; set; }
        public float VelocityY { get; set; }
        public bool IsOnGround { get; set; }

        public Vector2 UnitVector
        {
            get
            {
                var vector = new Vector2(VelocityX, VelocityY);
                if (vector != Vector2.Zero) vector.Normalize();
                return vector;
            }
        }
    }
}
