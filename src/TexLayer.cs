/*
 * Lists texture layers from background to HUD in order; LAST_INDEX counts them.
 */
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public enum TexLayer
    {
        Background,
        GroundTexture,
        Items,
        Player,
        HideTexture,
        ItemsTop,
        HUD,
        LAST_INDEX
    }
}
