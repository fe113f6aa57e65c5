/*
 * Mortar shell that moves in a straight line from a start point to a target. It grows during the
 * first half of the trip and shrinks during the second, so it looks largest mid-flight. On landing
 * it moves the shared MortarDamager to its own position, triggers the damage, and deactivates
 * itself so the mortar's pool can reuse it. ShootMissle sets all the state, and Update does
 * nothing until it has been called.
 */
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons
{
    public class MissleScript : MonoBehaviour
    {
        [SerializeField]
        private float missileSpeed = 3;
        private Vector3 targetPosition;
        private bool shooting;  
        private float distance;
        private float startDistance;
        private float damage;
        private MortarDamager damageMaker;

        public void ShootMissle(Vector3 startPos, Vector3 targetPos, MortarDamager damager, float damage)
        {
            transform.position = startPos;
            targetPosition = targetPos;
            damageMaker = damager;
            this.damage = damage;
            // startDistance is measured once, before any movement, and stays fixed as the
            // reference for the half-way scale switch.
            startDistance = CalculateDistance();
            Aim(transform, targetPos);
            shooting = true;
        }
        void Update()
        {
            if (shooting)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, missileSpeed * Time.deltaTime);
                distance = CalculateDistance();
                // Grows by 0.005 per frame while at least half the start distance remains, then
                // shrinks. With a start distance of 4, it grows until 2 units are left. The steps
                // are per frame, so the peak size depends on frame rate.
                if (distance >= startDistance/2)
                {
                    transform.localScale += new Vector3(0.005f,0.005f);
                }
                else
                {
                    transform.localScale -= new Vector3(0.005f, 0.005f);
                }
                // Lands at whichever comes first: being within 0.02 units of the target, or having
                // its scale drop below 0.01 on both axes.
                if(distance <= 0.02f || (transform.localScale.x < 0.01 && transform.localScale.y < 0.01))
                {
                    damageMaker.transform.position = transform.position;
                    damageMaker.StartDamage(damage);
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Distance in the XY plane only; z is ignored.
        /// </summary>
        private float CalculateDistance()
        {
            float xDist = Mathf.Abs(targetPosition.x - transform.position.x);
            float yDist = Mathf.Abs(targetPosition.y - transform.position.y);
            return Mathf.Sqrt(Mathf.Pow(xDist, 2) + Mathf.Pow(yDist, 2));
        }

        /// <summary>
        /// Turns the shell so its local up axis faces the target, using the Atan2 angle minus 90
        /// degrees.
        /// </summary>
        private void Aim(Transform rotationTransfom, Vector3 targetPosition)
        {
            Vector3 direction = targetPosition - rotationTransfom.position;
            direction.Normalize();
            float rotZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            rotationTransfom.rotation = Quaternion.Euler(0, 0, rotZ - 90);
        }
    }

}
