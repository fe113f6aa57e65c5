namespace HamsterZombies.Model
{
    /// <summary>
    /// Automatic weapons in unlock order, None first. Values run 0..n-1: EnumArray and the mode
    /// arrays are indexed by them, and WeaponData.BaseCost grows with them.
    /// </summary>
    public enum WeaponType
    {
        None,
        Manual,
        StandardShooter,
        Shotgun,
        Mortar,
        Cannon,
        Laser,
        HamsterBall
    }
}
