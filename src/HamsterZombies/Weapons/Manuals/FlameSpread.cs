/*
 * Finds zombies on the "zombie" layer inside a 0.7-unit circle around a point and lights an Ember
 * on each. A zombie is skipped if it is already burning, or if its ember was last lit under the
 * same weapon ID.
 */
using HamsterZombies.Model;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons.Manuals
{
    public class FlameSpread
    {
        public FlameSpread()
        {

        }

        public void Spread(ManualWeaponData data, Vector3 orgin, int weaponID)
        {
            LayerMask mask = LayerMask.GetMask("zombie");
            RaycastHit2D[] hits = Physics2D.CircleCastAll(orgin, .7f, Vector3.forward, 1f, mask);
            Zombie zombie;
            for(int i = 0; i < hits.Length; i++)
            {
                // Looks for the Zombie on the collider's object or one of its parents, so hits on
                // child colliders still count.
                zombie = hits[i].collider.gameObject.GetComponentInParent<Zombie>();
                if (zombie != null)
                    AttachEmber(zombie, data, weaponID);
            }
        }

        private void AttachEmber(Zombie zombie, ManualWeaponData data, int weaponID)
        {
            // Burning zombies are skipped, so a running burn is never restarted and its timer is
            // never reset.
            if (zombie.IsBurning)
                return;

            var ember = zombie.gameObject.GetComponent<Ember>();
            if (ember == null)
            {
                ember = zombie.gameObject.AddComponent<Ember>();
            }
            else if (ember.CurrentWeaponID == weaponID)
            {
                return;
            }

            ember.StartBurn(data, weaponID);
        }
    }
}
