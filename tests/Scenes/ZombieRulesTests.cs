using System;
using System.Linq;
using Example;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using HamsterZombies.Zombies;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Scenes
{
    // The rules of the scene's ZombieController that levels, banners, the boss timer and the weapons rest on.
    public class ZombieRulesTests : GameTest
    {
        static ZombieController Controller => Object.FindObjectOfType<ZombieController>();

        [Theory]
        [InlineData(1, 4, "Boss5")]
        [InlineData(5, 0, "Boss5")]       // a boss's own day
        [InlineData(6, 4, "Boss10")]
        [InlineData(200, 0, "Boss200")]   // the last boss
        [InlineData(201, int.MaxValue, null)]   // past the last boss: none
        public void DaysToNextBoss_CountsToTheNextBossDay_BothOverloadsAgree(int day, int days, string boss)
        {
            Start("SampleScene");
            Do("wait 0.1");

            Assert.Equal(days, Controller.DaysToNextBoss(day));
            Assert.Equal(days, Controller.DaysToNextBoss(day, out ZombieObject next));
            Assert.Equal(boss, next?.ZombieName);
        }

        // Each unlocked type gets its share of the level's total health (the newest the largest), a boss one of its own.
        [Theory]
        [InlineData(1, 1, "Zombie1:3")]                       // 28 / 10
        [InlineData(3, 1, "Zombie1:2,Zombie2:2")]             // 68 x 0.4 / 16.7, 68 x 0.6 / 33.3
        [InlineData(10, 1, "Zombie1:2,Zombie2:2,Zombie3:1,Zombie4:1")]
        [InlineData(5, 5, "Zombie1:4,Zombie2:3,Boss5:1")]     // the boss day's last level
        [InlineData(5, 4, "Zombie1:4,Zombie2:3")]
        public void LevelZombies_SplitTheDaysHealthByTypeProportions(int day, int level, string counts)
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", day); PlayerPrefs.SetInt("level", level); });
            Do("wait 5.2");

            var pools = Controller.GetComponentsInChildren<ZombiePoolController>().Where(p => p.Count > 0);
            Assert.Equal(counts, string.Join(",", pools.Select(p => p.AssignedZombie.ZombieName + ":" + p.Count)));
        }

        [Fact]
        public void Targeting_ClosestByRemainingPathWithinTheGateDistance_InRangeByYExclusive_SkipsTheDead()
        {
            Start("SampleScene");
            Do("wait 1");
            Assert.Null(Controller.GetClosestTarget());
            Assert.Null(Controller.GetZombiesInRange(0, 10));   // no zombies yet: null, not empty

            Assert.True(WaitFor(() => Controller.ActiveZombies == 3, 12));
            var z = Commands.All().Where(g => g.name == "Zombie1(Clone)").Select(g => g.GetComponent<Zombie>()).ToArray();
            z[0].NavMeshAgent.Warp(new Vector2(0, 3));
            z[1].NavMeshAgent.Warp(new Vector2(0, 1));
            z[2].NavMeshAgent.Warp(new Vector2(0, 5));

            Assert.Equal(new[] { z[1] }, Controller.GetZombiesInRange(1.2f, 0.5f));
            Assert.Empty(Controller.GetZombiesInRange(1.5f, 0.5f));          // y 1 is on the edge: out
            Assert.Equal(3, Controller.GetZombiesInRange(3f, 2.5f).Count);
            Assert.Null(Controller.GetClosestTarget());                        // just warped: no path yet

            Do("wait 0.04");
            Assert.Same(z[1], Controller.GetClosestTarget());                  // 2.65 to the king's grab point
            Assert.Null(Controller.GetClosestTarget(0.25f));                   // beyond a quarter of the 8.65 to the gate

            var p = z[1].transform.position;
            Do(FormattableString.Invariant($"tap {p.x} {p.y}"));               // the manual gun kills it
            Assert.False(z[1].Alive);
            Assert.Same(z[0], Controller.GetClosestTarget());
            Assert.DoesNotContain(z[1], Controller.GetZombiesInRange(1f, 1f));
        }
    }
}
