using System;
using System.Globalization;
using Example;
using HamsterZombies;
using HamsterZombies.Model;
using UnityEngine;
using Xunit;

namespace Tests.Jobs
{
    public class WeaponsTests : GameTest
    {
        static string Tap(int x, int y) { var c = SampleScene.Cell(x, y); return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", c.x, c.y); }
        [Fact]
        public void Explore()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 2); PlayerPrefs.SetInt("Mine_manualWeaponLevel", 1); PlayerPrefs.SetString("money", "1000"); });
            var o = Do("wait 1", "click usablesWeapnsButton", "text useCount 1", "click useButton 1", Tap(2, 0), "where Mine(Clone)", "click Confirm", "where Mine(Clone)");
            o += "\nts " + Time.timeScale + " count " + PlayerState.GameState.ManualWeapons[ManualWeaponType.Mine].count + " grid " + MapGrid.Instance.IsGridActive;
            for (int i = 0; i < 30; i++) { o += Do("wait 1", "where Zombie1(Clone)", "where Mine(Clone)") + "t=" + Time.time + " money " + PlayerState.GameState.Money + "\n"; }
            System.IO.File.WriteAllText("/tmp/tB/out.txt", o + "\n-----LOG\n" + Log);
        }
    }
}
