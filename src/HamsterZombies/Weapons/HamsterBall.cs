/*
 * Automatic weapon that creates a new ball from ballPrefab on every shot. It gives the ball the
 * zombie controller, the computed damage, and the left, right and top stop positions read from
 * this weapon's marker transforms. It then plays the sound and the "shoot" animation when those
 * components exist.
 */
using HamsterZombies.Common;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class HamsterBall : AutomaticWeapon
    {
        #region Serializeable variables
        [SerializeField]
        private Transform spawnPoint;
        [SerializeField]
        private Transform leftStop;
        [SerializeField]
        private Transform rightStop;
        [SerializeField]
        private Transform topStop;
        #endregion
        public BallScript ballPrefab;

        protected override void Start()
        {
            base.Start();
        }

        protected override void Shoot()
        {
            // The ball is instantiated under this weapon's parent and only then moved to
            // spawnPoint. Each shot creates a new object rather than taking one from a pool.
            var ball = Instantiate(ballPrefab, transform.parent, false);
            ball.ZombieController = zombieController;
            ball.Damage = CalculateDamage();
            ball.LeftStop = leftStop.position;
            ball.RightStop = rightStop.position;
            ball.TopStop = topStop.position;
            ball.transform.position = spawnPoint.position;
            
            if(audioSource != null)
            {
                audioSource.Play();
            }
            if (animator != null)
            {
                animator.SetTrigger("shoot");
            }
            time = 0f;
        }
    }
}
