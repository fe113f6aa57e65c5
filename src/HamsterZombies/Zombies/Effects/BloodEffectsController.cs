/*
 * Keeps a pool of blood particle systems under bloodField, sized from a saved player setting.
 * DisplayBlood moves the next one in rotation to a point and plays it. Awake publishes the static
 * Instance and Start builds the pool. FillQueue can be called again later to rebuild the pool
 * after the setting changes.
 */
using System.Collections;
using System.Collections.Generic;
using HamsterZombies.Common;
using UnityEngine;

namespace HamsterZombies.Zombies.Effects
{
    public class BloodEffectsController : MonoBehaviour
    {
        private Queue<ParticleSystem> bloodQueue = new Queue<ParticleSystem>();

        [SerializeField]
        private ParticleSystem zombieBloodPrefab;

        [SerializeField]
        private Transform bloodField;

        /// <summary>
        /// Set in Awake, so other objects can use it from their Start onward. A second controller
        /// would overwrite it.
        /// </summary>
        public static BloodEffectsController Instance;

        public int BloodsCount => bloodQueue.Count;
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            FillQueue();
        }

        public void DisplayBlood(Vector3 position)
        {
            // A saved amount of zero leaves the pool empty, so blood is silently skipped.
            if (bloodQueue.Count == 0)
            {
                return;
            }

            ParticleSystem blood = bloodQueue.Dequeue();
            blood.gameObject.SetActive(true);
            blood.transform.position = position;
            blood.Play();
            // The played system goes back to the end of the queue. Once every system is in use,
            // the oldest one is restarted at the new position.
            bloodQueue.Enqueue(blood);
        }

        public void FillQueue()
        {
            // Falls back to GameConfig.DefaultBloodPool when nothing is saved. A saved amount
            // equal to the current pool size, for example 30 and 30, returns without rebuilding.
            int amount = PlayerPrefs.GetInt(Consts.Settings_BloodCount, GameConfig.DefaultBloodPool);
            if (amount == bloodQueue.Count)
            {
                return;
            }
            // A changed amount discards the whole pool and builds it again at the new size.
            ClearEffectsPool();
            for (int i = 0; i < amount; i++)
            {
                // With worldPositionStays false, each instance keeps the prefab's local transform
                // under bloodField.
                var blood = Instantiate(zombieBloodPrefab, bloodField, false);
                blood.gameObject.SetActive(false);
                bloodQueue.Enqueue(blood);
            }
        }

        private void ClearEffectsPool()
        {
            while (bloodQueue.Count > 0)
            {
                Destroy(bloodQueue.Dequeue().gameObject);
            }
            bloodQueue.Clear();
        }
    }
}
