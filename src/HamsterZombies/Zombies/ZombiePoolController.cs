/*
 * Spawns a single zombie type over a level. It keeps a queue of inactive, pre-built zombies capped
 * at GameConfig.MaxZombiePool, plus a coroutine. Every generationFrequency seconds the coroutine
 * activates the next free zombie near SpawnPosition and passes it to GenerateZombieCallback. The
 * owner sets AssignedZombie, SpawnPosition and both callbacks first. It then sets the count and
 * frequency through the Calculate and Delay methods before StartLevel, or passes ZombieData to
 * StartCustomLevel. FinishLevel and ForceClearQueue end the spawning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using UnityEngine;

namespace HamsterZombies.Zombies
{
    public class ZombiePoolController : MonoBehaviour
    {
        public ZombieObject AssignedZombie { get; set; }
        public Vector3 SpawnPosition { get; set; }
        private ulong zombieCount;
        private ulong generatedZombies;
        private int currentLevel;

        public Action<Zombie> GenerateZombieCallback { get; set; }
        public Func<bool> CanGenerate { get; set; }
        private float generationFrequency;

        private Queue<Zombie> zombieQueue = new Queue<Zombie>();

        public ulong Count => zombieCount;

        public float Frequency => generationFrequency;

        /// <summary>
        /// For example, 12 zombies at 2.5 s apart give 30 s.
        /// </summary>
        public float TotalSpawnTime => zombieCount * generationFrequency;

        /// <summary>
        /// Zombies not yet spawned in this level; UseNuke pays rewards for these.
        /// </summary>
        public ulong RemainingZombies => zombieCount - generatedZombies;

        private Coroutine generationCoroutine;
        private int currentDay = 1;
        /// <summary>
        /// Non-null only during a custom level; it switches spawning to SpawnCustomZombie.
        /// </summary>
        private ZombieData customZombieData = null;

        public void StartLevel(int day, int level)
        {
            currentDay = day;
            currentLevel = level;

            PrepareZombies();
            generationCoroutine = StartCoroutine(ZombieGeneration());
        }

        public void StartCustomLevel(ZombieData zombieData)
        {
            zombieCount = zombieData.Count;
            generationFrequency = zombieData.Frequency;
            customZombieData = zombieData;

            PrepareZombies();
            generationCoroutine = StartCoroutine(ZombieGeneration());
        }

        /// <summary>
        /// Stops spawning and resets progress but keeps the queue for reuse. A finished pool has no
        /// zombies left.
        /// </summary>
        public void FinishLevel()
        {
            // The coroutine is stopped only if one was started.
            if (generationCoroutine != null)
            {
                StopCoroutine(generationCoroutine);
            }

            generatedZombies = 0;
            zombieCount = 0;
            customZombieData = null;
        }

        public ulong CalculateZombieCount(int day, double health)
        {
            var count = ZombieCalculations.ZombieCount(AssignedZombie, day, health);

            zombieCount = count;
            return count;
        }

        public float CalculateGenerationFrequency(int day)
        {
            var frequency = ZombieCalculations.GenerationFrequency(day);
            generationFrequency = frequency;
            return frequency;
        }

        public void DelayGenerationFrequency(float delay)
        {
            generationFrequency += delay;
        }

        /// <summary>
        /// Active zombies stay in the queue after spawning, so this destroys every instance the
        /// pool made. The zero count also ends the generation loop at its next check.
        /// </summary>
        public void ForceClearQueue()
        {
            while (zombieQueue.Count > 0)
            {
                Destroy(zombieQueue.Dequeue().gameObject);
            }
            zombieCount = 0;
        }

        private void PrepareZombies()
        {
            // Only the shortfall is created, up to the cap, and the queue is kept across levels.
            // For example, with 5 queued, a count of 12 and a cap of 8, three more are created.
            if ((ulong)zombieQueue.Count < zombieCount && zombieQueue.Count < GameConfig.MaxZombiePool)
            {
                ulong count = zombieCount - (ulong)zombieQueue.Count;
                if ((ulong)zombieQueue.Count + count > (ulong)GameConfig.MaxZombiePool)
                {
                    count = (ulong)GameConfig.MaxZombiePool - (ulong)zombieQueue.Count;
                }

                for (ulong i = 0; i < count; i++)
                {
                    Zombie zomb = Instantiate(AssignedZombie.zombie, transform.position, Quaternion.identity);
                    zomb.transform.parent = gameObject.transform;
                    zomb.gameObject.SetActive(false);
                    zomb.NavMeshAgent.enabled = true;
                    zombieQueue.Enqueue(zomb);
                }
            }
        }

        private IEnumerator ZombieGeneration()
        {
            // generatedZombies rises only when a zombie is actually activated. A tick where
            // CanGenerate fails, or where the next pooled zombie is still active, just waits
            // another interval.
            while (generatedZombies < zombieCount)
            {
                if (CanGenerate())
                {
                    var zomb = GetObjectFromPool();
                    if (zomb != null)
                    {
                        generatedZombies++;
                        zomb.NavMeshAgent.enabled = true;
                        zomb.gameObject.SetActive(true);

                        if (customZombieData == null)
                        {
                            zomb.SpawnZombie(currentDay);
                        }
                        else
                        {
                            zomb.SpawnCustomZombie(customZombieData.Health, customZombieData.SpeedModifier);
                        }

                        // The cast to Vector2 drops z before warping the agent to the randomized
                        // point.
                        zomb.NavMeshAgent.Warp((Vector2)RandomSpawnPosition());
                        GenerateZombieCallback(zomb);
                    }
                }

                yield return new WaitForSeconds(generationFrequency);
            }
        }

        private Zombie GetObjectFromPool()
        {
            Zombie zomb = null;
            // Rotates the queue on every call. With fewer pooled zombies than the level count,
            // spawning waits until earlier zombies are disabled.
            zomb = zombieQueue.Dequeue();

            zombieQueue.Enqueue(zomb);

            if (zomb.gameObject.activeInHierarchy)
            {
                zomb = null;
            }

            return zomb;
        }

        private Vector3 RandomSpawnPosition()
        {
            // Spreads spawns across 1.5 units either side of SpawnPosition on x.
            float offsetX = UnityEngine.Random.Range(-1.5f, 1.5f);
            Vector3 spawnPos = SpawnPosition;
            spawnPos.x += offsetX;
            return spawnPos;
        }
    }
}
