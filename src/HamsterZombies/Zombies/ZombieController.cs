/*
 * Runs the zombie side of each level. Start builds one spawn pool per regular zombie type plus one
 * shared boss pool. StartLevel and StartCustomLevel set each pool's count and add it to
 * zombieCount, the number of kills still needed. Pools hand each spawned zombie to
 * ZombieGenerated, which adds it to allZombieList, and Update moves and ticks every listed zombie
 * each frame. AttackZombie applies damage and counts kills. When zombieCount hits zero,
 * FinishLevel stops the pools and disables the remaining zombies, and the player wins if still
 * alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HamsterZombies.Common;
using HamsterZombies.Hamsters;
using HamsterZombies.Model;
using HamsterZombies.Model.Modes;
using HamsterZombies.Scriptables;
using HamsterZombies.UI;
using HamsterZombies.Weapons.Manuals;
using HamsterZombies.Zombies.Effects;
using UnityEngine;

namespace HamsterZombies.Zombies
{
    public class ZombieController : MonoBehaviour
    {
        [SerializeField]
        private HamsterKing hamsterKing;

        [SerializeField]
        private List<ZombieObject> zombieObjects;

        [SerializeField]
        private List<ZombieObject> zombieBosses;

        [SerializeField]
        private ZombiePoolController poolPrefab;

        [SerializeField]
        private Transform zombieSpawnPoint;

        /// <summary>
        /// One pool per zombieObjects entry, in the same order, each created in Start.
        /// </summary>
        private List<ZombiePoolController> zombiePools;

        /// <summary>
        /// Its AssignedZombie is replaced whenever a boss level or a custom level picks a boss.
        /// </summary>
        private ZombiePoolController bossPool;

        /// <summary>
        /// Snapshot of zombieCount taken right after a level is filled; KillProgress divides by it.
        /// </summary>
        private ulong currentLevelTotalCount;
        /// <summary>
        /// Zombies still to be killed in this level, counting those not yet spawned.
        /// </summary>
        private ulong zombieCount;

        /// <summary>
        /// When true, Update steers zombies toward the player's current wool ball instead of the
        /// hamster king.
        /// </summary>
        public bool UseBall = false;
        /// <summary>
        /// Set by FinishLevel. UseNuke checks it so that a level already finished by a kill is not
        /// finished again.
        /// </summary>
        private bool levelCleared;

        public List<ZombieObject> ZombieObjects => zombieObjects;

        public List<ZombieObject> ZombieBosses => zombieBosses;

        /// <summary>
        /// For example, 40 zombies at the start with 10 left gives 1 - 10/40 = 0.75.
        /// </summary>
        public float KillProgress => 1.0f - ((float)zombieCount / currentLevelTotalCount);

        private List<Zombie> allZombieList = new List<Zombie>();

        /// <summary>
        /// False both before the first level and after FinishLevel.
        /// </summary>
        public bool LevelInProgress => zombieCount != 0;

        public ulong TotalLevelReward
        {
            get;
            private set;
        }

        /// <summary>
        /// Matches FillLevelBosses, which fills a boss only when DaysToNextBoss is 0 and level
        /// equals day.
        /// </summary>
        public bool IsBossLevel => DaysToNextBoss(PlayerState.GameState.Day) == 0 && (PlayerState.GameState.Level / PlayerState.GameState.Day >= 1);

        /// <summary>
        /// Counts spawned zombies that are not yet killed or cleared. The regular pools compare it
        /// to GameConfig.MaxZombieOnScreen before each spawn.
        /// </summary>
        public int ActiveZombies => allZombieList.Count;

        void Start()
        {
            // Sorting by startingDay is what lets DaysToNextBoss and FillLevelBosses take the
            // first boss at or after a day. First() there needs at least one boss.
            zombieBosses = zombieBosses.OrderBy(z => z.startingDay).ToList();

            zombiePools = new List<ZombiePoolController>();
            for (int i = 0; i < zombieObjects.Count; i++)
            {
                ZombiePoolController pool = Instantiate(poolPrefab, gameObject.transform);
                pool.AssignedZombie = zombieObjects[i];
                pool.SpawnPosition = zombieSpawnPoint.position;
                zombiePools.Add(pool);
                pool.GenerateZombieCallback = ZombieGenerated;
                // The lambda reads ActiveZombies at every spawn attempt, so regular pools pause
                // while the screen cap is reached.
                pool.CanGenerate = () => ActiveZombies < GameConfig.MaxZombieOnScreen;
            }

            bossPool = Instantiate(poolPrefab, gameObject.transform);
            bossPool.name = "Boss Pool";
            bossPool.SpawnPosition = zombieSpawnPoint.position;
            bossPool.GenerateZombieCallback = ZombieGenerated;
            // The boss pool ignores the on-screen cap.
            bossPool.CanGenerate = () => true;
        }

        void Update()
        {
            if (allZombieList != null)
            {
                // Each frame every listed zombie first moves toward its target, scaled by the
                // frame time, and then runs its own tick.
                for (int i = 0; i < allZombieList.Count; i++)
                {
                    var zombie = allZombieList[i];
                    if (!UseBall)
                    {
                        allZombieList[i].MoveZombie(hamsterKing, Time.deltaTime);
                    }
                    else
                    {
                        allZombieList[i].MoveZombie(Player.Instance.ManualWeaponManager.CurrentWoolBall, Time.deltaTime);
                    }
                    allZombieList[i].UpdateTick(Time.deltaTime);
                }
            }
        }

        public void StartLevel(int day, int level)
        {
            // The fill methods add to zombieCount and TotalLevelReward, so both are zeroed before
            // filling.
            zombieCount = 0;
            TotalLevelReward = 0;
            levelCleared = false;
            
            FillLevelZombies(day, level);
            FillLevelBosses(day, level);

            // Taken after both fills, so the total includes the boss.
            currentLevelTotalCount = zombieCount;
            Debug.Log($"Day: {day}, Level: {level}, Zombies count: {zombieCount}, days to Boss: {DaysToNextBoss(day)}");
        }

        /// <summary>
        /// Resets counters before filling, then snapshots the filled count as the level total, as
        /// StartLevel does.
        /// </summary>
        public void StartCustomLevel(int level, ZombieModes zombieModes)
        {
            zombieCount = 0;
            TotalLevelReward = 0;
            levelCleared = false;
            // Indexed by level. Custom fills add to zombieCount but never to TotalLevelReward, and
            // no boss is added by day.
            FillCustomZombies(zombieModes.ZombieLevelsData[level]);
            currentLevelTotalCount = zombieCount;
        }

        public void UseNuke()
        {
            var nuke = PlayerState.GameState.ManualWeapons[ManualWeaponType.Nuke];
            // The reward is computed from the regular pools' unspawned zombies before
            // ForceClearQueues zeroes their counts, and it is paid at once because those zombies
            // will never spawn.
            RecalculateTotalLevelReward();
            Player.Instance.AddPlayerMoney(TotalLevelReward);
            ForceClearQueues();
            // After the queues are cleared only the zombies on the field remain to be killed. For
            // example, with 3 on the field the 3 kills below bring the count from 3 to 0.
            zombieCount = (ulong)allZombieList.Count;
            nuke.count--;
            // The zombies on the field are killed from a copy: the last kill wins the level, and a
            // next level that starts at once adds its first zombie to the list. Each takes its own
            // life as damage, so the play's damage total stays finite.
            foreach (var zombie in allZombieList.ToArray())
            {
                AttackZombie(zombie, zombie.Life);
            }

            // With no zombie on the field no kill ends the running level, so the nuke ends it.
            if (zombieCount == 0 && !levelCleared)
            {
                FinishLevel();
                if (Player.Instance.Alive)
                {
                    Player.Instance.LevelWon();
                }
            }
        }

        public void FinishLevel()
        {
            // Both null checks let FinishLevel run before Start has built the pools.
            if (zombiePools != null)
            {
                foreach (var pool in zombiePools)
                {
                    pool.FinishLevel();
                }
            }

            bossPool?.FinishLevel();
            if (allZombieList.Count > 0)
            {
                for (int i = 0; i < allZombieList.Count; i++)
                {
                    Zombie zomb = allZombieList[i];
                    // Only zombies still active in the hierarchy are disabled; the list is emptied
                    // either way.
                    if (zomb.gameObject.activeInHierarchy)
                    {
                        zomb.DisableZombie();
                    }
                }
            }

            // Emptying the list stops Update from moving these zombies and brings ActiveZombies to
            // 0 for the next level.
            allZombieList.Clear();

            zombieCount = 0;
            levelCleared = true;
        }

        /// <summary>
        /// Searches the sorted bosses for the first one starting on or after currentDay. For
        /// example, with bosses on days 5, 10 and 15: day 3 gives 2, day 5 gives 0, day 7 gives 3,
        /// and day 20 gives int.MaxValue, meaning no later boss.
        /// </summary>
        public int DaysToNextBoss(int currentDay)
        {
            var zCheck = zombieBosses.First();
            if (currentDay <= zCheck.startingDay)
            {
                return zCheck.startingDay - currentDay;
            }

            for (int i = 1; i < zombieBosses.Count; i++)
            {
                ZombieObject z = zombieBosses[i];
                if (z.startingDay >= currentDay)
                {
                    return z.startingDay - currentDay;
                }
            }

            return int.MaxValue;
        }

        /// <summary>
        /// Same search as the other overload, but also returns the boss found, or null with
        /// int.MaxValue when no boss starts on or after currentDay.
        /// </summary>
        public int DaysToNextBoss(int currentDay, out ZombieObject nextBoss)
        {
            var zCheck = zombieBosses.First();
            if (currentDay <= zCheck.startingDay)
            {
                nextBoss = zCheck;
                return zCheck.startingDay - currentDay;
            }

            for (var i = 1; i < zombieBosses.Count; i++)
            {
                zCheck = zombieBosses[i];
                if (zCheck.startingDay >= currentDay)
                {
                    nextBoss = zCheck;
                    return nextBoss.startingDay - currentDay;
                }
            }

            nextBoss = null;
            return int.MaxValue;
        }

        /// <summary>
        /// Registered by Start as every pool's GenerateZombieCallback. This is how spawned zombies
        /// enter movement, targeting and damage.
        /// </summary>
        public void ZombieGenerated(Zombie zombie)
        {
            allZombieList.Add(zombie);
        }

        /// <summary>
        /// Compares navigation remainingDistance, the path left to each zombie's own destination,
        /// rather than distance to the weapon.
        /// </summary>
        public Zombie GetClosestTarget(float distanceMultiplier = 1)
        {
            if (allZombieList.Count == 0)
            {
                return null;
            }

            Zombie closestZombie = null;
            float closestDistance = float.MaxValue;
            // For example, a DistanceToGate of 10 with a multiplier of 1.5 accepts only zombies
            // whose remaining distance is under 15.
            float maxDistance = hamsterKing.DistanceToGate * distanceMultiplier;
            foreach (var zomb in allZombieList)
            {
                // Skips inactive, dead or agent-disabled zombies, and those whose remaining
                // distance reads exactly 0.
                if (zomb.gameObject.activeSelf == false || !zomb.Alive || zomb.NavMeshAgent.enabled == false || zomb.NavMeshAgent.remainingDistance == 0)
                {
                    continue;
                }

                float distance = zomb.NavMeshAgent.remainingDistance;
                if (distance < closestDistance && distance < maxDistance)
                {
                    closestDistance = distance;
                    closestZombie = zomb;
                }
            }

            // Null when every zombie is skipped or out of range.
            return closestZombie;
        }

        public List<Zombie> GetZombiesInRange(float yPosition, float range)
        {
            var zombiesInRange = new List<Zombie>();
            if (allZombieList.Count == 0)
            {
                // An empty field gives null, not an empty list, so callers need to handle both
                // results.
                return null;
            }

            foreach (var zomb in allZombieList)
            {
                // Keeps living, active zombies strictly inside the band. For example, y 2 with
                // range 1 keeps only positions between 1 and 3, excluding both ends.
                if (zomb.gameObject.activeSelf == false || zomb.transform.position.y >= yPosition + range ||
                    zomb.transform.position.y <= yPosition - range || !zomb.Alive)
                {
                    continue;
                }

                zombiesInRange.Add(zomb);
            }

            return zombiesInRange;
        }

        public void AttackZombie(Zombie zombie, float damage)
        {
            if (zombie == null)
            {
                return;
            }

            // Ignoring dead zombies keeps a second hit on a corpse from counting a kill twice.
            if (!zombie.Alive)
            {
                return;
            }

            // GetHit's result tells whether this hit killed the zombie; the blood effect and the
            // damage total below apply either way.
            var killed = zombie.GetHit(damage);
            BloodEffectsController.Instance.DisplayBlood(zombie.transform.position);
            // The full damage value is added even when it exceeds the zombie's remaining life.
            PlayerState.GameState.DamageInCurrentPlay += damage;
            if (killed)
            {
                zombieCount--;
                // Removing the zombie lowers ActiveZombies, which lets the regular pools spawn
                // again under the screen cap.
                allZombieList.Remove(zombie);
                GameGrind.Journal.Increment("The day has come", 1);
                GameGrind.Journal.Increment("Cats? No problem!", 1);
                GameGrind.Journal.Increment("Is this a horde?", 1);
                GameGrind.Journal.Increment("Zombie Cat-a-strophy", 1);
                GameGrind.Journal.Increment("Zombie Cat-o-palypse", 1);
                // The first defeat of a zombie type is reported to the player.
                if (PlayerState.DefeatedCats[zombie.zombieObject.ZombieName] == false)
                {
                    Player.Instance.DefeatedNewCat(zombie.zombieObject);
                }
            }
            else
            {
                FloatingTextsController.Instance.ShowDamage(damage, zombie.transform);
            }

            // zombieCount is unsigned, so this holds only at exactly zero. The check runs after
            // every hit, and the level ends on the hit that kills the last zombie.
            if (zombieCount <= 0)
            {
                FinishLevel();

                if (Player.Instance.Alive)
                {
                    Player.Instance.LevelWon();
                }
            }
        }

        public SimulatedLevel SimulateDayLevel(int day, int level)
        {
            // Selects the same zombie types FillLevelZombies would, so the estimate matches a real
            // level without spawning anything.
            var zombieUsed = zombieObjects.Where(z => z.startingDay <= day).OrderByDescending(zp => zp.startingDay).Take(GameConfig.ZombieHealthProportions.Last().Length).Reverse().ToList();
            SimulatedLevel sim = new SimulatedLevel();

            double totalHealth = ZombieCalculations.TotalZombiesLife(day, level);
            float frequency = ZombieCalculations.GenerationFrequency(day);
            sim.TotalHealth = totalHealth;
            for (int i = 0; i < zombieUsed.Count; i++)
            {
                ZombieObject zom = zombieUsed[i];
                // Uses the ZombieHealthProportions row for the number of types and the column for
                // this type's position, ordered by ascending startingDay.
                double healthForZombie = totalHealth * GameConfig.ZombieHealthProportions[zombieUsed.Count - 1][i];
                var count = ZombieCalculations.ZombieCount(zom, day, healthForZombie);
                // The frequency depends only on the day, so every type spawns at the same rate
                // here. For example, counts of 10 and 20 at 1.5 s give 15 s and 30 s, and
                // LevelTime becomes 30 + 15 = 45.
                var totalSpawntime = count * frequency;
                if (totalSpawntime > sim.LevelTime)
                {
                    float endDelay = 15;

                    sim.LevelTime = totalSpawntime + endDelay;
                }
            }

            return sim;
        }

        private void FillLevelZombies(int day, int level)
        {
            // Picks at most as many types as the last ZombieHealthProportions row has entries,
            // taking those with the latest startingDay up to this day. The result is then reversed
            // into ascending startingDay order, so index i lines up with the proportion columns.
            var poolsUsed = zombiePools.Where(z => z.AssignedZombie.startingDay <= day).OrderByDescending(zp => zp.AssignedZombie.startingDay).Take(GameConfig.ZombieHealthProportions.Last().Length).Reverse().ToList();
            float totalTimeOfSpawn = 0f;
            double totalHealth = ZombieCalculations.TotalZombiesLife(day, level);
            for (int i = 0; i < poolsUsed.Count; i++)
            {
                var z = poolsUsed[i];
                double healthForZombie = totalHealth * GameConfig.ZombieHealthProportions[poolsUsed.Count - 1][i];
                // This first pass sets each pool's count and frequency and finds the longest spawn
                // time among them.
                z.CalculateZombieCount(day, healthForZombie);
                z.CalculateGenerationFrequency(day);
                float totalSpawntime = z.TotalSpawnTime;
                if (totalSpawntime > totalTimeOfSpawn)
                {
                    totalTimeOfSpawn = totalSpawntime;
                }
            }

            for (int i = 0; i < poolsUsed.Count; i++)
            {
                var z = poolsUsed[i];
                // Pools that would finish early get a random extra interval so they spread over
                // the longest spawn time. For example, with a longest time of 30 s, a count of 10
                // and a frequency of 1 s, spawnDelay is 30/10 - 1 = 2. The added delay falls
                // between 1 and 2, so the spawns take 20 to 30 s.
                if (z.TotalSpawnTime < totalTimeOfSpawn)
                {
                    float spawnDelay = (totalTimeOfSpawn / z.Count) - z.Frequency;
                    z.DelayGenerationFrequency(UnityEngine.Random.Range(spawnDelay / 2f, spawnDelay > 0 ? spawnDelay : 0f));
                }
                // Each pool starts spawning only after its frequency is final, then adds its count
                // and reward to the level totals.
                z.StartLevel(day, level);
                zombieCount += z.Count;
                TotalLevelReward += z.AssignedZombie.Reward * z.Count;
            }
        }

        /// <summary>
        /// Counts only the regular pools' zombies not yet spawned; the boss pool is left out.
        /// </summary>
        private void RecalculateTotalLevelReward()
        {
            TotalLevelReward = 0;
            for (int i = 0; i < zombiePools.Count; i++)
            {
                var pool = zombiePools[i];
                TotalLevelReward += pool.RemainingZombies * pool.AssignedZombie.Reward;
            }
        }

        private void ForceClearQueues()
        {
            for (int i = 0; i < zombiePools.Count; i++)
            {
                zombiePools[i].ForceClearQueue();
            }
        }

        private void FillLevelBosses(int day, int level)
        {
            // Only the boss level itself fills a boss, with level equal to day on a day when a
            // boss starts.
            if (DaysToNextBoss(day) == 0 && level == day)
            {
                // Because the list is sorted and DaysToNextBoss returned 0, this is the boss whose
                // startingDay equals day.
                var boss = zombieBosses.FirstOrDefault(z => z.startingDay >= day);
                if (boss != null)
                {
                    // Destroys the previously pooled boss instances, which may be of another type,
                    // before the pool is reassigned.
                    bossPool.ForceClearQueue();
                    Debug.Log("Filling boss " + boss.ZombieName);
                    bossPool.AssignedZombie = boss;
                    // The boss's own Life serves as the health budget for its count.
                    bossPool.CalculateZombieCount(day, boss.Life);
                    bossPool.CalculateGenerationFrequency(day);
                    bossPool.StartLevel(day, level);
                    zombieCount += bossPool.Count;
                    TotalLevelReward += bossPool.AssignedZombie.Reward * bossPool.Count;
                }
            }
        }

        private void FillCustomZombies(List<ZombieData> zombies)
        {
            foreach (var custZ in zombies)
            {
                // Names with no matching regular or boss type are skipped and not counted toward
                // the level.
                var pool = FindMatchingPool(custZ.ZombieName);
                if (pool == null)
                {
                    continue;
                }
                zombieCount += custZ.Count;
                pool.StartCustomLevel(custZ);
            }
        }

        private ZombiePoolController FindMatchingPool(string zombieName)
        {
            // Regular types are searched first, so a name shared with a boss resolves to the
            // regular pool.
            var zombiePool = zombiePools.FirstOrDefault(zp => zp.AssignedZombie.ZombieName == zombieName);
            if (zombiePool != null)
            {
                return zombiePool;
            }

            var zombieBoss = ZombieBosses.FirstOrDefault(b => b.ZombieName == zombieName);
            if (zombieBoss != null)
            {
                // Every boss match reassigns the one shared boss pool.
                bossPool.AssignedZombie = zombieBoss;
                return bossPool;
            }

            return null;
        }
    }
}
