/*
 * Drives each manual weapon through the live SampleScene by saving a start state, issuing UI
 * commands through Do, stepping the engine and then asserting on zombies, money and grid cells.
 * Day2, Nukes and the two last tests seed the save through W.Save with money "1000", so money
 * checks read as 1000 plus 5 for each zombie killed. Place opens the usables menu, picks a slot,
 * taps a world point, optionally waits and confirms, then returns the spawned object. Tests that
 * need to see the exact frame of an event call EngineHost.Step one frame at a time instead of
 * using timed waits, and sample state between frames.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using HamsterZombies;
using HamsterZombies.Model;
using HamsterZombies.Zombies;
using UnityEngine;
using Xunit;

namespace Tests.Scenes
{
    // Each manual weapon at work on day 2, whose level 1 sends four Zombie1 (life 13.3, reward 5) down the field.
    public class ManualWeaponsTests : GameTest
    {
        /// <summary>
        /// The save key is built from the weapon name plus "_manualWeaponLevel", so the names
        /// passed in must match the save's key prefix, as ManualWeaponType.ToString() does in the
        /// barrier test.
        /// </summary>
        static void Day2(string weapon, int level = 1) =>
            Start("SampleScene", () => W.Save(2, 1, "1000", (weapon + "_manualWeaponLevel", level)));

        // Uses usables slot N at that point and confirms.
        static GameObject Place(string name, int slot, Vector3 at, float think = 0)
        {
            // The optional wait sits between the tap and Confirm, so a test can stretch the time
            // before confirmation without moving the tap.
            Do("click usablesWeapnsButton", "click useButton " + slot, W.Tap(at), "wait " + think, "click Confirm");
            // Looks the instance up by the "(Clone)" suffix the engine gives instantiated objects,
            // so it finds the placed weapon and not its prefab.
            return W.Get(name + "(Clone)");
        }

        /// <summary>
        /// Same save as Day2, but with a chosen day and level, and an explicit nuke stock through
        /// Nuke_manualCount.
        /// </summary>
        static void Nukes(int day, int level, int count) =>
            Start("SampleScene", () => W.Save(day, level, "1000", ("Nuke_manualWeaponLevel", 1), ("Nuke_manualCount", count)));

        /// <summary>
        /// Vector2 drops z, so sorting depth never affects the range checks.
        /// </summary>
        static float Dist(Component a, GameObject b) => Vector2.Distance(a.transform.position, b.transform.position);

        [Fact]
        public void Mine_BlowsUpWhenAZombieComesNear()
        {
            Day2("Mine");
            Do("wait 1");
            var mine = Place("Mine", 1, SampleScene.Cell(2, 0));
            // Gives the zombies time to walk toward the mine; the loop below then catches the
            // frame of the kill.
            Do("wait 11");
            Zombie hit = null;
            // The list is taken before each step and checked after it, so hit is the zombie that
            // died during that frame; the loop gives up after 300 frames.
            for (int i = 0; i < 300 && hit == null; i++)
            {
                var alive = W.Zombies();
                EngineHost.Step();
                hit = alive.FirstOrDefault(z => !z.Alive);
            }
            Assert.NotNull(hit);
            Assert.InRange(Dist(hit, mine), 0f, 0.8f); // 0.5 plus the zombie's radius 0.3
            // One kill at reward 5: 1000 + 5 = 1005.
            Assert.Equal(1005UL, W.Money);
            // The sprite hides and the grid cell is released at once, while the mine object itself
            // stays for a while.
            Assert.False(W.Child<SpriteRenderer>(mine, "mineSprite").gameObject.activeSelf);
            Assert.True(W.Free(2, 0));
            Do("wait 6");
            // Unity's bool conversion is false for a destroyed object, so this checks that the
            // mine was destroyed within the 6 s.
            Assert.False(mine);
        }

        [Fact]
        public void Bomb_BlastsEveryZombieWithinOneAtOnce()
        {
            Day2("Bomb");
            Do("wait 10");
            var zombies = W.Zombies();
            // Dropped on the first zombie's position, so at least that one is inside the blast.
            var bomb = Place("Bomb", 2, zombies[0].transform.position);
            var near = zombies.Where(z => Dist(z, bomb) < 1f).ToArray();
            // Zombies between 1 and 1.35 from the bomb fall in neither set, a band around the
            // blast edge that is left unchecked.
            var far = zombies.Where(z => Dist(z, bomb) > 1.35f).ToArray();
            // Without this, Assert.All would pass on an empty array.
            Assert.True(near.Length > 0 && far.Length > 0);
            Assert.All(near, z => Assert.False(z.Alive));
            Assert.All(far, z => Assert.True(z.Alive));
            // Pays 5 for each zombie dead in the same snapshot; for example, two dead give 1010.
            Assert.Equal(1000UL + 5 * (ulong)zombies.Count(z => !z.Alive), W.Money);
            Assert.False(W.Child<SpriteRenderer>(bomb, "sprite").gameObject.activeSelf);
            Do("wait 3.1");
            Assert.False(bomb);
        }

        [Theory]
        [InlineData(ManualWeaponType.BarbedWire, 3)]
        [InlineData(ManualWeaponType.Roadblock, 4)]
        public void Barrier_WearsDownByZombieContact_ThenIsRemoved(ManualWeaponType type, int slot)
        {
            Day2(type.ToString());
            Do("wait 12");
            var barrier = Place(type.ToString(), slot, SampleScene.Cell(1, 0)); // cells (1, 0) and (2, 0), across the zombies' path
            // UseTime is the barrier's life by the clock alone; the fill bar is expected to fall
            // faster than that while zombies press on it.
            var useTime = W.Manual(type).UseTime;
            var t0 = Time.time;
            var bar = W.Child<Transform>(barrier, "_Fillbar");
            Do("wait 5");
            // With a UseTime of 20, the clock alone would leave 0.75 after 5 s; the bar must be
            // under 0.70, and the 0.05 margin absorbs frame timing.
            Assert.True(bar.localScale.x < 1 - (Time.time - t0) / useTime - 0.05f, "faster than time alone");
            while (barrier && Time.time - t0 < useTime + 1) Do("wait 0.5");
            // The barrier must have been removed before UseTime ran out, which shows that wear
            // from contact ended it, not the timer.
            Assert.True(!barrier && Time.time - t0 < useTime);
            Assert.True(W.Free(1, 0) && W.Free(2, 0));
        }

        // The wool's use button stays off while a ball is out. The ten seconds count from the
        // confirmation, however long (real seconds at a tenth of the speed) the player took to place it.
        [Theory]
        [InlineData(0)]
        [InlineData(30)]
        public void WoolBall_ZombiesChaseItForTenSeconds(float think)
        {
            Day2("Wool", 11); // two a day
            Do("wait 10");
            var ball = Place("Wool", 5, SampleScene.Cell(2, 2), think);
            var manager = Player.Instance.ManualWeaponManager;
            var controller = Object.FindObjectOfType<ZombieController>();
            Do("wait 1");
            // One second after the ball is placed, the controller has switched to the ball and
            // every zombie's agent is headed for it.
            Assert.True(controller.UseBall);
            Assert.Same(ball.GetComponent<WoolBall>(), manager.CurrentWoolBall);
            Assert.All(W.Zombies(), z => Assert.True(Vector2.Distance(ball.transform.position, z.NavMeshAgent.destination) < 0.01f));
            // One of the two left after placing.
            Assert.Equal(1, W.Manual(ManualWeaponType.Wool).count);
            Assert.False(W.Usable("useButton", 5));

            // 1 + 8.5 = 9.5 s after confirmation the ball still holds; after 0.7 s more, at 10.2
            // s, it is gone, which brackets the ten-second life.
            Do("wait 8.5");
            Assert.True(ball && controller.UseBall);
            Do("wait 0.7");
            Assert.False(ball || controller.UseBall || manager.CurrentWoolBall);
            Assert.True(W.Usable("useButton", 5));
            // Once the ball is gone, the zombies are sent back to the king's grab point.
            var king = Object.FindObjectOfType<HamsterZombies.Hamsters.HamsterKing>().grabPoint.position;
            Assert.All(W.Zombies(), z => Assert.True(Vector2.Distance(king, z.NavMeshAgent.destination) < 0.01f));
        }

        [Fact]
        public void NinjaHamster_ChasesAndStrikes_SpinsAfterFiveStrikes_LeavesAfterItsTime()
        {
            Day2("Ninja");
            Do("wait 10");
            var ninja = Place("Ninja", 7, SampleScene.Cell(2, 3));
            var start = ninja.transform.position;
            var animator = ninja.GetComponent<Animator>();
            // moved keeps the farthest distance from the drop point reached so far.
            float t0 = Time.time, moved = 0;
            bool spun = false;
            // Capped at 13 s; the loop also ends as soon as the ninja object is destroyed.
            while (ninja && Time.time - t0 < 13)
            {
                EngineHost.Step();
                // Checked again after the step, since the ninja can be destroyed during it and its
                // animator must not be read then.
                if (!ninja) break;
                // Accumulates, so a single frame with a positive spinning value is enough.
                spun |= animator.GetFloat("spinning") > 0;
                moved = Mathf.Max(moved, Vector2.Distance(start, ninja.transform.position));
            }
            Assert.True(moved > 1f);
            Assert.True(spun);
            // At least two kills at 5 each above the starting 1000.
            Assert.True(W.Money >= 1010UL);
            // The ninja's time on the field must end between 9.5 and 12 s.
            Assert.InRange(Time.time - t0, 9.5f, 12f);
        }

        [Fact]
        public void Fire_SetsEmbersThatBurnAndSpread_ThenGoesOut()
        {
            Day2("Fire");
            Do("wait 10");
            var fire = Place("Fire", 6, SampleScene.Cell(1, 2));
            var lit = new Dictionary<Zombie, float>(); // distance from the patch when set alight
            var burnt = new HashSet<Zombie>();
            // patchTime stays 0 until the fire object is first seen gone, then keeps that elapsed
            // time.
            float t0 = Time.time, patchTime = 0;
            for (int i = 0; i < 300; i++)
            {
                EngineHost.Step();
                if (!fire && patchTime == 0) patchTime = Time.time - t0;
                foreach (var z in Object.FindObjectsOfType<Zombie>())
                    if (z.IsBurning && !lit.ContainsKey(z)) lit[z] = Vector2.Distance(z.transform.position, SampleScene.Cell(1, 2));
                // burnt collects the lit zombies that have died so far.
                burnt.UnionWith(lit.Keys.Where(z => !z.Alive));
            }
            Assert.Contains(lit.Values, d => d <= 1f); // caught at the patch (0.7 plus 0.3)
            Assert.Contains(lit.Values, d => d > 1.1f); // caught from a burning zombie
            Assert.Equal(lit.Count, burnt.Count); // the embers burnt them all
            // Each lit zombie pays 5.
            Assert.Equal(1000UL + 5 * (ulong)lit.Count, W.Money);
            Assert.InRange(patchTime, 4.9f, 5.5f);
        }

        [Fact]
        public void Nuke_AfterConfirmation_KillsAllPaysTheQueuedAndEndsTheLevel()
        {
            Nukes(2, 2, 1);
            // Opening the nuke and then cancelling must leave time running and the nuke stock
            // untouched.
            Do("wait 2", "click usablesWeapnsButton", "click useButton 8", "click _CancleBtn");
            Assert.False(W.Shown("_DialogPanel"));
            Assert.Equal((1f, 1), (Time.timeScale, W.Manual(ManualWeaponType.Nuke).count));
            // Pressing again opens the dialog, which pauses the game with timeScale 0.
            Do("click useButton 8");
            Assert.Equal("_InfoText: You are about to nuke level, are you sure?", W.Text("_InfoText"));
            Assert.Equal(0f, Time.timeScale);
            var zombies = W.Zombies();
            Assert.InRange(zombies.Length, 1, 3); // one at least still queued
            // The total remaining life of those on the field, compared below with the damage
            // recorded.
            var life = zombies.Sum(z => z.Life);

            // An empty reply from Do means the click went through without a message.
            Assert.Equal("", Do("click _ConfirmationBtn"));

            Assert.All(zombies, z => Assert.False(z.Alive));
            Assert.Equal(life, PlayerState.GameState.DamageInCurrentPlay, 3); // the lives it took, not more
            Assert.Equal(1020UL, W.Money); // all four of the level, 5 each
            // Ending level 2 of day 2 rolls over to day 3, level 1.
            Assert.Equal((3, 1), (PlayerState.GameState.Day, PlayerState.GameState.Level));
            Assert.True(!W.Shown("_DialogPanel") && Time.timeScale == 1f);
        }

        [Fact]
        public void Nuke_RefusedOnABossLevel()
        {
            // Day 5, level 5 is a boss level.
            Nukes(5, 5, 1);
            Do("wait 2", "click usablesWeapnsButton", "click useButton 8");
            Assert.Equal("_InfoText: You can't nuke boss level.", W.Text("_InfoText"));
            // Only the confirmation button is offered, and it just closes the dialog.
            Assert.False(W.Shown("_CancleBtn"));
            var zombies = W.Zombies();
            Do("click _ConfirmationBtn");
            Assert.True(!W.Shown("_DialogPanel") && Time.timeScale == 1f);
            Assert.All(zombies, z => Assert.True(z.Alive));
            // Nothing paid, the nuke kept and the level unchanged.
            Assert.Equal((1000UL, 1, 5), (W.Money, W.Manual(ManualWeaponType.Nuke).count, PlayerState.GameState.Level));
        }

        // The nuke ends its own level and no more: a next level that starts at once keeps its first zombie,
        // and a new day keeps its restocked nuke.
        [Theory]
        [InlineData(1, 0)]
        [InlineData(2, 1)]
        public void Nuke_LeavesTheNextLevelAlone(int level, int nukesAfter)
        {
            // From level 1 the nuke leads into level 2 of the same day and is spent (0 left); from
            // level 2 it ends the day, and the new day restocks one.
            Nukes(2, level, 1);
            Do("wait 8", "click usablesWeapnsButton", "click useButton 8", "click _ConfirmationBtn");
            // Only the four zombies of the nuked level are paid, not the next level's first
            // zombie.
            Assert.Equal(1020UL, W.Money);
            Assert.Equal(nukesAfter, W.Manual(ManualWeaponType.Nuke).count);
        }

        // With the field empty and three zombies still queued, the nuke pays them and ends the level.
        [Fact]
        public void Nuke_WithTheFieldEmpty_EndsTheLevel()
        {
            // The manual gun at level 10 kills the lone zombie on the field with one tap.
            Start("SampleScene", () => W.Save(2, 2, "1000", ("Manual_weaponLevel", 10), ("Nuke_manualWeaponLevel", 1), ("Nuke_manualCount", 1)));
            Do("wait 0.2");
            // 0.2 s in, only one zombie is on the field; the other three are still queued.
            Do(W.Tap(W.Zombies().Single().transform.position), "wait 0.1");
            Assert.Equal((1005UL, 0), (W.Money, W.Zombies().Length));
            Do("click usablesWeapnsButton", "click useButton 8", "click _ConfirmationBtn");
            // 1005 plus 3 queued zombies at 5 each gives 1020.
            Assert.Equal((1020UL, 3, 1), (W.Money, PlayerState.GameState.Day, PlayerState.GameState.Level));
        }

        // A nuke in the countdown after a level won by kills finds no zombie left to pay.
        [Fact]
        public void Nuke_BetweenLevels_PaysNothingAgain()
        {
            // A shooter at level 10 wins the level by kills, which ends day 2 and leads into the
            // countdown of day 3.
            Start("SampleScene", () => W.Save(2, 2, "1000", ("StandardShooter_weaponLevel", 10), ("Nuke_manualWeaponLevel", 1)));
            Assert.True(WaitFor(() => PlayerState.GameState.Day == 3, 30));
            var money = W.Money;
            Do("click usablesWeapnsButton", "click useButton 8", "click _ConfirmationBtn");
            // The nuke is used up but pays nothing, since no zombie is left.
            Assert.Equal((money, 0), (W.Money, W.Manual(ManualWeaponType.Nuke).count));
        }
    }
}
