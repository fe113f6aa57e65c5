/*
 * Placed fire weapon. After Use, it spreads flames from its own position every FireWeaponTickTime
 * seconds and plays its particles. Once baseUseTime passes, it removes itself from the field
 * through the player's manual weapon manager. Each Use takes a new ID from a static counter shared
 * by all fire weapons, which lets embers tell which weapon lit them.
 */
using HamsterZombies.Model;
using HamsterZombies.Utils;
using HamsterZombies.Zombies;
using System.Collections.Generic;
using UnityEngine;

namespace HamsterZombies.Weapons.Manuals
{
    public class FireWeapon : ManualWeapon
    {
        public ParticleSystem Particles;

        private List<Zombie> _Targets;
        private List<Zombie> _AlreadyBurned;

        private Transform _OrginPoint;

        private FlameSpread _FlameSpread;

        private float _Time;
        private int _TimePulsated;

        private bool _Armed;

        /// <summary>
        /// Starts at int.MinValue and is pre-incremented, so the first ID handed out is
        /// int.MinValue + 1.
        /// </summary>
        private static int _CurrentWeaponID = int.MinValue;

        private int _CurrentID;

        private static int NextWeaponID => ++_CurrentWeaponID;

        private void Update()
        {
            // Nothing ticks until Use arms the weapon.
            if (!_Armed)
                return;

            _Time += Time.deltaTime;
            if((_Time / GameConfig.FireWeaponTickTime) - _TimePulsated >= 1f)
            {
                _FlameSpread.Spread(weaponData, _OrginPoint.position, _CurrentID);
                _TimePulsated++;
                Particles.Play();
            }

            if (_Time > weaponData.baseUseTime)
            {
                // The far-negative time stops the removal call from repeating on later frames.
                _Time = -9999;
                Player.Instance.ManualWeaponManager.RemoveWeaponFromField(this, false);
            }
        }

        public override void Use()
        {
            base.Use();
            _Targets = new List<Zombie>();
            _AlreadyBurned = new List<Zombie>();
            _FlameSpread = new FlameSpread();
            _OrginPoint = transform;
            _Armed = true;
            _CurrentID = FireWeapon.NextWeaponID;
        }
    }
}
