public class Define
{
    /// <summary>
    /// Data row types: the item tables' type field, PlayerSettingsData's loadout row and ETCData's tip group.
    /// </summary>
    public enum Type
    {
        Character = 0,
        Elevator = 1,
        Pet = 2,
        PlayerSettings = 3,
        Staff = 4,
        Tip = 5
    }
}
