/*
 * Keeps inactive, pre-instantiated effect objects (muzzle flashes, projectile rigidbodies and
 * impacts) for each EffectType, so weapons reuse them instead of creating new ones for every shot.
 * Awake publishes the component in the static Instance field and builds one EffectPoolsPack for
 * each golden effect type from the prefabs assigned in the inspector. Weapons must not read
 * Instance before this Awake has run. A weapon takes an object through an EffectPoolsPack property
 * and passes it to PlaceObject, which moves and activates it.
 */
using HamsterZombies.Hamsters;
using System.Collections.Generic;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class EffectsPool : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if several pools exist, the last one to wake is the one stored here.
        /// </summary>
        public static EffectsPool Instance;
        /// <summary>
        /// Indexed by EffectType; only the types filled in Awake have a pack.
        /// </summary>
        public EnumArray<EffectPoolsPack, EffectType> effectsPoolPack { get; private set; } = new EnumArray<EffectPoolsPack, EffectType>();

        [SerializeField]
        private Transform poolSpace;

        #region Serializeable variables
        [SerializeField]
        private EffectPack goldenBigFireEffects;
        [SerializeField]
        private EffectPack goldenMediumFireEffects;
        [SerializeField]
        private EffectPack goldenSmallFireEffects;
        #endregion

        public class EffectPoolsPack
        {
            public Queue<GameObject> muzzleFire = new Queue<GameObject>();
            public Queue<Rigidbody> projectileBomb = new Queue<Rigidbody>();
            public Queue<GameObject> impactEffect = new Queue<GameObject>();
            public Queue<GameObject> explosion = new Queue<GameObject>();

            /// <summary>
            /// Round-robin: takes the front object and puts it straight back at the end, so the
            /// queue never shrinks. With a pool of N, request N+1 returns the first object again,
            /// even if it is still active. Dequeue throws on an empty queue.
            /// </summary>
            private T GetObject<T>(Queue<T> targetQueue)
            {
                T result = targetQueue.Dequeue();
                targetQueue.Enqueue(result);
                return result;
            }

            public GameObject MuzzleFire { get { return GetObject(muzzleFire); } }
            public Rigidbody ProjectileBomb { get { return GetObject(projectileBomb); } }
            public GameObject Impact { get { return GetObject(impactEffect); } }
            public GameObject Explosion { get { return GetObject(explosion); } }
        }

        [System.Serializable]
        public class EffectPack
        {
            public GameObject muzzleFire;
            public Rigidbody projectileBomb;
            public GameObject impactEffect;
            public GameObject explosion;
        }

        private void Awake()
        {
            Instance = this;
            PrepareEffectsPack(EffectType.GoldenBig, goldenBigFireEffects);
            PrepareEffectsPack(EffectType.GoldenMedium, goldenMediumFireEffects);
            PrepareEffectsPack(EffectType.GoldenSmall, goldenSmallFireEffects);
        }

        /// <summary>
        /// Sets position and rotation before activating. The object stays active until something
        /// else disables it.
        /// </summary>
        public static void PlaceObject(GameObject effectObject, Vector3 pos, Quaternion rot)
        {
            effectObject.transform.position = pos;
            effectObject.transform.rotation = rot;
            effectObject.SetActive(true);
        }

        /// <summary>
        /// Zeroes the velocity so a reused projectile does not keep the speed of its previous
        /// flight before new force is added.
        /// </summary>
        public static void PlaceObject(Rigidbody rigidbody, Vector3 pos, Quaternion rot)
        {
            rigidbody.transform.position = pos;
            rigidbody.transform.rotation = rot;
            rigidbody.velocity = Vector3.zero;
            rigidbody.gameObject.SetActive(true);
        }

        /// <summary>
        /// Fills the muzzle fire, projectile and impact queues from the pack's prefabs, then stores
        /// the new pack under effectType, replacing any earlier pack for that type.
        /// </summary>
        private void PrepareEffectsPack(EffectType effectType, EffectPack effectPack)
        {
            var effectPool = new EffectPoolsPack();
            PrepareObjectsQueue(effectPool.muzzleFire, effectPack.muzzleFire);
            PrepareObjectsQueue(effectPool.projectileBomb, effectPack.projectileBomb);
            PrepareObjectsQueue(effectPool.impactEffect, effectPack.impactEffect);
            effectsPoolPack[effectType] = effectPool;
        }

        /// <summary>
        /// Creates GameConfig.EffectsPoolSize inactive copies parented under poolSpace. A pool size
        /// of zero leaves the queue empty, and later requests then throw.
        /// </summary>
        private void PrepareObjectsQueue(Queue<GameObject> targetQueue, GameObject prefab)
        {
            for (var i = 0; i < GameConfig.EffectsPoolSize; i++)
            {
                var go = Instantiate(prefab, poolSpace);
                go.gameObject.SetActive(false);
                targetQueue.Enqueue(go);
            }
        }

        private void PrepareObjectsQueue(Queue<Rigidbody> targetQueue, Rigidbody prefab)
        {
            for (var i = 0; i < GameConfig.EffectsPoolSize; i++)
            {
                var go = Instantiate(prefab, poolSpace);
                go.gameObject.SetActive(false);
                targetQueue.Enqueue(go);
            }
        }

    }
}
