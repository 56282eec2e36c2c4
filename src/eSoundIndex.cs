namespace RolePlaying
{
    /// <summary>
    /// Names the thirteen ambient effects AmbientSoundMaster loads, in the order its fields are
    /// declared, and is the parameter type of its PlaySound.
    /// </summary>
    public enum eSoundIndex
    {
        kUhu,
        kBird1,
        kBird2,
        kBird3,
        kBird4,
        kCrow,
        kInsects,
        kAmbientForest,
        kAmbientForest2,
        kAmbientPlains,
        kAmbientPlateau,
        kAmbientRuins,
        kAmbientCaveEntry,
        LAST_INDEX
    }
}
