using System;
using HamsterZombies.Hamsters;
using HamsterZombies.Model;
using Xunit;

namespace Tests.Rules;

public class EnumArrayTests
{
    [Fact]
    public void HasASlotPerEnumValue_ClearKeepsTheLength_RejectsNonEnumKeys()
    {
        var array = new EnumArray<string, ManualWeaponType>();
        array[ManualWeaponType.Bomb] = "bomb";
        array[ManualWeaponType.Nuke] = "nuke";
        // Nine slots, one per ManualWeaponType value; Bomb sits at 2 and Nuke at 8.
        Assert.Equal(new[] { null, null, "bomb", null, null, null, null, null, "nuke" }, array.Array);
        Assert.Equal("nuke", array[ManualWeaponType.Nuke]);

        array.Clear();
        Assert.Equal(new string[9], array.Array);

        // A key type that is not an enum is rejected in the constructor.
        Assert.Equal("Not enum key", Assert.Throws<Exception>(() => new EnumArray<int, int>()).Message);
    }
}
