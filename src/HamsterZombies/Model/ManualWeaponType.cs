namespace HamsterZombies.Model
{
    /// <summary>
    /// Manual weapons, None first. ManualWeaponManager indexes its list with value - 1.
    /// </summary>
    public enum ManualWeaponType
    {
        None,
        Mine,
        Bomb,
        BarbedWire,
        Roadblock,
        Wool,
        Fire,
        Ninja,
        Nuke
    }
}
