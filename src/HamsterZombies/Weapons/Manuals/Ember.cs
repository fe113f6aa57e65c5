/*
 * Burning state that FlameSpread attaches to a zombie. StartBurn must run before the first Update,
 * because Update reads _Data, _Host and the controller that StartBurn sets up. After that, every
 * FireWeaponTickTime seconds the ember spreads flames from the zombie's position under the same
 * weapon ID and damages its host by the weapon's base damage. Once the elapsed time passes
 * baseUseTime, it calls GoOut, which clears the host's burning flag and stops its flame particles.
 */
using HamsterZombies.Utils;
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Weapons.Manuals
{
    public class Ember : MonoBehaviour
    {
        public int CurrentWeaponID => _CurrentWeaponID;

        private Zombie _Host;
        private FlameSpread _FlameSpread;

        private Model.ManualWeaponData _Data;

        private int _CurrentWeaponID;

        private float _Time;
        private int _TimePulsated;

        private ZombieController zombieController;

        private void Update()
        {
            _Time += Time.deltaTime;
            // Counts whole ticks. With a tick time of 0.5 and _Time at 1.2, the ratio is 2.4, so a
            // tick fires while _TimePulsated is 0 or 1. At most one tick fires per frame.
            if((_Time / GameConfig.FireWeaponTickTime) - _TimePulsated >= 1f)
            {
                if (burning)
                {
                    _FlameSpread.Spread(_Data, _Host.transform.position, _CurrentWeaponID);
                    _TimePulsated++;
                    zombieController.AttackZombie(_Host, _Data.baseDamage);
                }
            }

            if (_Time > _Data.baseUseTime)
            {
                // Pushing _Time far negative stops this branch from calling GoOut again on later
                // frames; a later StartBurn resets it to zero.
                _Time = -9999;
                GoOut();
            }
        }

        private bool burning = true;

        /// <summary>
        /// Finds the ZombieController through the "controller" tag, records the data and weapon ID,
        /// and marks the host as burning. The tick counters are reset, so a re-lit ember starts a
        /// fresh burn.
        /// </summary>
        public void StartBurn(Model.ManualWeaponData weaponData, int weaponID)
        {
            GameObject controller = GameObject.FindGameObjectWithTag("controller");
            if (controller != null)
            {
                zombieController = controller.GetComponent<ZombieController>();
            }
            _Data = weaponData;
            _FlameSpread = new FlameSpread();
            _CurrentWeaponID = weaponID;
            _Host = GetComponent<Zombie>();
            _Host.IsBurning = true;
            _Host.FlameParticles?.Play();
            burning = true;
            _Time = 0f;
            _TimePulsated = 0;
        }

        /// <summary>
        /// Leaves the component on the zombie, so FlameSpread can relight it later under a
        /// different weapon ID.
        /// </summary>
        public void GoOut()
        {
            _Host.IsBurning = false;
            _Host.FlameParticles?.Stop();
            burning = false;
        }
    }
}
