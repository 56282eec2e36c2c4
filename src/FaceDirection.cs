/*
 * Lists the four facing directions; LAST_INDEX equals four, not a direction.
 */
namespace RolePlaying
{
    public enum FaceDirection
    {
        Left,
        Right,
        Up,
        Down,
        LAST_INDEX
    }
}
