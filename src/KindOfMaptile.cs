namespace RolePlaying
{
    public enum KindOfMaptile
    {
        Ground,
        Border,
        Exit,   //Exit = kann je nach Art und Ruleset auch begehbar sein. Aber nicht immer!
        Start,  //Startfeld am aktuellen Level
        LAST_INDEX
    }
}
