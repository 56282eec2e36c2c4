namespace RolePlaying
{
    public enum KindOfItem
    {
        Undefined,
        Gem,
        Key,
        Beer,
        OldRing,
        FocusGem,
        Coin,       
        //Steine sind bis hier abgeschlossen!

        manapotion,     //buchstaben der herstellenden anderen kräuter
        WildBerry,     //Kräuter
        SunStem,       //1
        HealPlant,     //Kräuter
        ManaGem,       //buchstaben des mana-tranks
        Moonshine,     //Kräuter
        healpotion,        //buchstaben der herstellenden anderen kräuter
        Strawberry,    //Kräuter
        LevelGem,      //buchstaben des heal-trank
        DebugGem,       //DEBUG_STONE
        RedSun,         //1
        DarkFarn,       //2
        DragonEye,      //3
        Crossfarn,      //6
        FingerPlant,    //13
        FireBush,       //7
        WildRose,       //4
        TechJunk,       //Gerümpel
        Dummy,
        Lavender,
        LAST_INDEX
    }
}
