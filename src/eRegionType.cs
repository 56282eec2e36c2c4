namespace RolePlaying
{
    /// <summary>
    /// Lists the ambient regions; kNone is zero, so an unset region means outside all of them.
    /// </summary>
    public enum eRegionType
    {
        kNone,
        kPlains,
        kForest,
        kCave,
        kRuins,
        kPlateau,
        LAST_INDEX
    }
}
