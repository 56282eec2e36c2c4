/*
 * Lists the border shapes a tile can have, such as sides, corners, center and split; LAST_INDEX
 * counts them.
 */
namespace RolePlaying
{
    public enum KindOfBorder
    {
        Full,
        Left,
        Right,
        Top,
        Bottom,
        Center,
        Split,
        Top_Left,
        Top_Right,
        BBottom_Left,
        Bottom_Right,
        LAST_INDEX
    }
}
