/*
 * Zombie holds one enemy's health, steers its NavMeshAgent2D toward the hamster king or a manual
 * weapon, and handles damage and death. The spawn methods set health, the health bar, a random
 * grab offset and the live tag and layer. The Life setter keeps the animator's "life" value and
 * the agent's stopped flag in step with health. On death it pays the reward through Player,
 * switches to the dead tag and layer, and disables itself unless an animator death behaviour is
 * linked.
 */
namespace HamsterZombies.Zombies
{
    using System;

    using HamsterZombies.Hamsters;
    using HamsterZombies.Scriptables;
    using HamsterZombies.UI;
    using HamsterZombies.Weapons.Manuals;

    using UnityEngine;
    using UnityEngine.UI;

    public class Zombie : MonoBehaviour
    {
        /// <summary>
        /// Starts at float.MaxValue, so an unspawned zombie counts as alive.
        /// </summary>
        [SerializeField] private float life = Single.MaxValue;

        public ZombieObject zombieObject;
        public Slider lifeSlider;

        /// <summary>
        /// An exact 0 is stored as -1, so the animator always sees a value below zero on death; the
        /// agent stops at 0 or below and resumes above 0.
        /// </summary>
        public float Life
        {
            get => life;
            private set
            {
                float currentLife = value;
                if (currentLife == 0)
                {
                    currentLife = -1;
                }

                life = currentLife;

                if (animator != null)
                {
                    animator.SetFloat("life", currentLife);
                }

                if (NavMeshAgent != null)
                {
                    if (NavMeshAgent.isStopped && currentLife > 0)
                    {
                        NavMeshAgent.isStopped = false;
                    }
                    else if (!NavMeshAgent.isStopped && currentLife <= 0)
                    {
                        NavMeshAgent.isStopped = true;
                    }
                }
            }
        }

        private Animator animator;
        private ZombieDeathBehaviour deathBehaviour;
        private Vector3 grabModifier;
        private float initialLifeValue;

        public bool Alive => life > 0;
        public NavMeshAgent2D NavMeshAgent { get; private set; }

        public ParticleSystem FlameParticles;
        public bool IsBurning;

        public float AttackCooldown;

        private void Awake()
        {
            NavMeshAgent = GetComponent<NavMeshAgent2D>();
            NavMeshAgent.speed = zombieObject.Speed;
        }

        private void OnEnable()
        {
            this.SetupDeathBehaviour();
        }

        public void SpawnZombie(int currentDay)
        {
            // Health grows with the day through ZombieCalculations.ZombieLife.
            Life = ZombieCalculations.ZombieLife(zombieObject, currentDay);
            SetSpawnDefaults();
        }

        public void SpawnCustomZombie(float life, float speedMultiplier)
        {
            Life = life;
            NavMeshAgent.speed = zombieObject.Speed * speedMultiplier;
            SetSpawnDefaults();
        }

        public void MoveZombie(HamsterKing king, float time)
        {
            if (life <= 0)
            {
                return;
            }

            if (NavMeshAgent != null && NavMeshAgent.enabled)
            {
                // A stopping distance of 0 makes the agent reach the king's grab point itself,
                // while weapons are approached to within 0.5.
                NavMeshAgent.stoppingDistance = 0f;
                NavMeshAgent.destination = king.grabPoint.position;
            }
        }

        public void MoveZombie(ManualWeapon weapon, float time)
        {
            if (life <= 0)
            {
                return;
            }

            if (NavMeshAgent != null)
            {
                NavMeshAgent.stoppingDistance = 0.5f;
                NavMeshAgent.destination = weapon.transform.position;
            }
        }

        public void UpdateTick(float time)
        {
            if (AttackCooldown > 0)
            {
                AttackCooldown -= time;
            }
        }

        /// <summary>
        /// Returns true only for the hit that kills. With life 10, a hit of 4 leaves 6 and a bar of
        /// 0.6; a hit of 6 reaches 0, is stored as -1 and kills. Later hits are ignored and return
        /// false.
        /// </summary>
        public bool GetHit(float damage)
        {
            if (life > 0)
            {
                Life = life - damage;

                if (lifeSlider != null)
                {
                    lifeSlider.value = life / initialLifeValue;
                }

                if (life <= 0)
                {
                    if (lifeSlider != null)
                    {
                        lifeSlider.gameObject.SetActive(Alive);
                    }

                    KillZombie();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Leaves the object active while the animator's base layer is in the "Death" state.
        /// </summary>
        public void DisableZombie()
        {
            if (animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
            {
                return;
            }

            NavMeshAgent.enabled = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// initialLifeValue is recorded only when a bar exists, as it only scales the bar. The grab
        /// offset is random in x from -0.25 to 0.25 and in y from -0.1 to 0.1.
        /// </summary>
        private void SetSpawnDefaults()
        {
            if (lifeSlider != null)
            {
                lifeSlider.gameObject.SetActive(Alive);
                lifeSlider.value = 1f;
                initialLifeValue = life;
            }

            grabModifier = Vector3.zero;
            grabModifier.x += UnityEngine.Random.Range(0, 0.5f) - 0.25f;
            grabModifier.y += UnityEngine.Random.Range(0, 0.2f) - 0.1f;
            tag = "zombie";
            gameObject.layer = LayerMask.NameToLayer("zombie");
        }

        /// <summary>
        /// Bosses pay no money here. Without a death behaviour the zombie is disabled at once; with
        /// one it stays active for the animation.
        /// </summary>
        private void KillZombie()
        {
            if (IsBurning)
            {
                GetComponent<Ember>().GoOut();
            }

            tag = "deadZombie";
            gameObject.layer = LayerMask.NameToLayer("deadZombie");

            if (!zombieObject.isBoss)
            {
                ulong reward = Player.Instance.AddPlayerMoney(zombieObject.Reward);
                FloatingTextsController.Instance.ShowAddMoney(reward, transform);
            }

            NavMeshAgent.enabled = false;
            if (deathBehaviour == null)
            {
                DisableZombie();
            }
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Runs on every enable and links the animator's death behaviour back to this zombie.
        /// </summary>
        private void SetupDeathBehaviour()
        {
            animator = GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }

            var behaviour = animator.GetBehaviour<ZombieDeathBehaviour>();
            if (behaviour != null)
            {
                behaviour.AssignedZombie = this;
            }

            this.deathBehaviour = behaviour;
        }
    }
}
