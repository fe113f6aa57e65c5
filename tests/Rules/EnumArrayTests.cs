using System;
using HamsterZombies.Hamsters;
using HamsterZombies.Model;
using Xunit;

namespace Tests.Rules
{
    public class EnumArrayTests
    {
        [Fact]
        public void HasASlotPerEnumValue_ClearKeepsTheLength_RejectsNonEnumKeys()
        {
            var array = new EnumArray<string, ManualWeaponType>();
            Assert.Equal(9, array.Count);

            array[ManualWeaponType.Bomb] = "bomb";
            array[ManualWeaponType.Nuke] = "nuke";
            Assert.Equal("bomb", array.Array[2]);
            Assert.Equal("nuke", array.Array[8]);
            Assert.Equal("nuke", array[ManualWeaponType.Nuke]);
            Assert.Null(array[ManualWeaponType.Mine]);

            array.Clear();
            Assert.Equal(9, array.Count);
            Assert.Null(array[ManualWeaponType.Bomb]);

            var error = Assert.Throws<Exception>(() => new EnumArray<int, int>());
            Assert.Equal("Not enum key", error.Message);
        }
    }
}
