// The game's assets as the engine's asset files would hold them: plain numbers, blank sprites and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using HamsterZombies;
using HamsterZombies.Common;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using HamsterZombies.UI;
using HamsterZombies.UI.Challenges;
using HamsterZombies.UI.Panels;
using HamsterZombies.Weapons;
using HamsterZombies.Weapons.Manuals;
using HamsterZombies.Zombies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    public static class Assets
    {
        // Regular zombie types: name, first day, life, reward, speed.
        public static readonly (string name, int day, float life, ulong reward, float speed)[] Zombies =
        {
            ("Zombie1", 1, 10, 5, 0.5f),
            ("Zombie2", 3, 20, 8, 0.6f),
            ("Zombie3", 6, 40, 12, 0.45f),
            ("Zombie4", 10, 80, 20, 0.55f),
        };

        // Bosses "Boss5", "Boss10", ... on every fifth day up to this one.
        public const int LastBossDay = 200;

        public static List<ZombieObject> RegularZombies() =>
            Zombies.Select(z => Zombie(z.name, false, z.day, z.life, z.reward, z.speed)).ToList();

        public static List<ZombieObject> Bosses()
        {
            var list = new List<ZombieObject>();
            for (int day = 5; day <= LastBossDay; day += 5)
                list.Add(Zombie("Boss" + day, true, day, 40 + 10 * day, (ulong)(100 * day), 0.35f));
            return list;
        }

        static ZombieObject Zombie(string name, bool boss, int day, float life, ulong reward, float speed)
        {
            var z = ScriptableObject.CreateInstance<ZombieObject>();
            z.name = name;
            z.ZombieName = name;
            z.Description = (boss ? "A boss cat that comes on day " : "A zombie cat that joins on day ") + day + ".";
            z.Life = life;
            z.Reward = reward;
            z.Speed = speed;
            z.isBoss = boss;
            z.startingDay = day;
            z.generation = 1;
            z.unlockedIcon = Sprite(name + "Icon");
            z.lockedIcon = Sprite(name + "Locked");
            z.bigImage = Sprite(name + "Big");
            z.bossIndicatorIcon = Sprite(name + "Marker");
            z.zombie = ZombiePrefab(z);
            return z;
        }

        // A zombie: walks on its agent, collides on a circle, its animator goes to "Death" (which disables it).
        static Zombie ZombiePrefab(ZombieObject asset)
        {
            var go = Obj(asset.ZombieName);
            go.AddComponent<SpriteRenderer>().sprite = Sprite(asset.ZombieName);
            go.AddComponent<NavMeshAgent2D>().speed = asset.Speed;
            var animator = go.AddComponent<Animator>();
            EngineHost.AddStateBehaviour(animator, "Death", new ZombieDeathBehaviour());
            go.AddComponent<ZombieAnimator>();
            go.AddComponent<CircleCollider2D>().radius = asset.isBoss ? 0.45f : 0.3f;
            var zombie = go.AddComponent<Zombie>();
            zombie.zombieObject = asset;
            zombie.lifeSlider = Widget<Slider>("lifeSlider", go.transform);
            zombie.FlameParticles = Particles("FlameParticles", go.transform);
            return Prefab(zombie);
        }

        // Automatic weapons: type, name, required day, base damage, base reload time, place beside the throne.
        static readonly (WeaponType type, string name, int day, float damage, float reload, float x, float y)[] weapons =
        {
            (WeaponType.Manual, "Manual Gun", 1, 5, 0.5f, -0.7f, 0.1f),
            (WeaponType.StandardShooter, "Shooter", 1, 4, 1f, 0.7f, 0.1f),
            (WeaponType.Shotgun, "Shotgun", 3, 6, 2f, -1.3f, 0.4f),
            (WeaponType.Mortar, "Mortar", 5, 10, 3f, 1.3f, 0.4f),
            (WeaponType.Cannon, "Cannon", 8, 15, 3f, -1.9f, 0f),
            (WeaponType.Laser, "Laser", 12, 8, 4f, 1.9f, 0f),
            (WeaponType.HamsterBall, "Hamster Ball", 16, 12, 5f, 0f, -0.8f),
        };

        public static List<AutomaticWeaponObject> AutomaticWeapons()
        {
            var list = new List<AutomaticWeaponObject>();
            foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
            {
                if (type == WeaponType.None) continue;
                var w = weapons.First(e => e.type == type);
                var o = ScriptableObject.CreateInstance<AutomaticWeaponObject>();
                o.name = type.ToString();
                o.weaponName = w.name;
                o.sprite = Sprite(type + "Icon");
                o.weaponType = type;
                o.requiredDay = w.day;
                o.baseDamage = w.damage;
                o.baseReloadTime = w.reload;
                o.damageIncreaseMultiplier = 1f;
                o.costIncraseMultiplier = 1.15f;
                o.automaticWeapon = WeaponPrefab(type, w.x, w.y);
                list.Add(o);
            }
            return list;
        }

        static AutomaticWeapon WeaponPrefab(WeaponType type, float x, float y)
        {
            var go = Obj(type.ToString(), null, x, y);
            go.AddComponent<SpriteRenderer>().sprite = Sprite(type.ToString());
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            Art("hamster", go.transform, "hamster", 0, -0.15f);
            var t = go.transform;
            switch (type)
            {
                case WeaponType.Manual:
                {
                    var gun = Obj("gatlingGun", t, 0, 0.1f);
                    var flare = Obj("spawnLocatorMuzzleFlare", gun.transform, 0, 0.3f);
                    var locator = Obj("spawnLocator", gun.transform, 0, 0.3f);
                    var target = Obj("shootTarget", t, 0, 2f, -0.5f);
                    target.AddComponent<SpriteRenderer>().sprite = Sprite("target");
                    var touch = target.AddComponent<TouchScript>();
                    return Prefab(go.Add<ManualGatling>(("gatlingGun", gun), ("shootTarget", target),
                        ("spawnLocatorMuzzleFlare", flare.transform), ("spawnLocator", locator.transform), ("touchScript", touch)));
                }
                case WeaponType.StandardShooter:
                {
                    var barrel = Obj("rotatorBarrel", t);
                    return Prefab(go.Add<Shooter>(("rotatorBarrel", barrel.transform),
                        ("spawnLocatorMuzzleFlare", Obj("spawnLocatorMuzzleFlare", barrel.transform, 0, 0.3f).transform),
                        ("spawnLocator", Obj("spawnLocator", barrel.transform, 0, 0.3f).transform), ("shootEffect", EffectType.GoldenBig)));
                }
                case WeaponType.Shotgun:
                {
                    var barrel = Obj("rotatorBarrel", t);
                    var locators = new[] { -20f, 0f, 20f }.Select(a =>
                    {
                        var l = Obj("shotgunLocator", barrel.transform, 0, 0.3f);
                        l.transform.localRotation = Quaternion.Euler(0, 0, 90 + a);
                        return l.transform;
                    }).ToArray();
                    return Prefab(go.Add<Shotgun>(("rotatorBarrel", barrel.transform),
                        ("spawnLocatorMuzzleFlare", Obj("spawnLocatorMuzzleFlare", barrel.transform, 0, 0.3f).transform),
                        ("shotgunLocator", locators)));
                }
                case WeaponType.Mortar:
                {
                    var missile = Obj("missile");
                    missile.AddComponent<SpriteRenderer>().sprite = Sprite("missile");
                    var missilePrefab = Prefab(missile.Add<MissleScript>(("missileSpeed", 3f)));
                    var damager = Obj("damager", t);
                    damager.AddComponent<AudioSource>();
                    var mortar = go.Add<Mortar>(("spawnLocatorMuzzleFlare", Obj("spawnLocatorMuzzleFlare", t, 0.18f, 0.28f).transform),
                        ("shootEffect", EffectType.GoldenBig));
                    mortar.missilePrefab = missilePrefab;
                    mortar.damager = damager.Add<MortarDamager>(("_particleStystem", Particles("blast", damager.transform)));
                    return Prefab(mortar);
                }
                case WeaponType.Cannon:
                {
                    var explosion = Obj("cannonExplosion");
                    var bursts = new[] { (0f, 0f), (0.3f, 0.3f), (-0.3f, 0.3f) }.Select((p, i) =>
                    {
                        var ps = Particles("explosion" + (i + 1), explosion.transform, false, p.Item1, p.Item2);
                        Effect(ps.gameObject);
                        return ps;
                    }).ToArray();
                    var explosionPrefab = Prefab(explosion.Add<CannonExplosion>(("explosion1", bursts[0]), ("explosion2", bursts[1]), ("explosion3", bursts[2])));
                    return Prefab(go.Add<Cannon>(("explosionsPoolCount", 3), ("cannonExplosionPrefab", explosionPrefab),
                        ("rotatorBarrel", Obj("rotatorBarrel", t).transform)));
                }
                case WeaponType.Laser:
                {
                    // The hurt box reaches across the field toward the middle, on the laser's own object.
                    var hurtBox = go.AddComponent<BoxCollider2D>();
                    hurtBox.isTrigger = true;
                    hurtBox.size = new Vector2(7f, 0.8f);
                    hurtBox.offset = new Vector2(-x, 0f);
                    hurtBox.enabled = false;
                    var animator = go.GetComponent<Animator>();
                    EngineHost.AddAnimationEvent(animator, "shoot", 0f, "StartLaser");
                    EngineHost.AddAnimationEvent(animator, "shoot", 0.3f, "LaserDamage");
                    EngineHost.AddAnimationEvent(animator, "shoot", 0.6f, "EndLaser");
                    return Prefab(go.Add<Laser>(("hurtBox", hurtBox)));
                }
                case WeaponType.HamsterBall:
                {
                    var ball = Obj("ball");
                    ball.AddComponent<SpriteRenderer>().sprite = Sprite("ball");
                    var trigger = ball.AddComponent<CircleCollider2D>();
                    trigger.isTrigger = true;
                    trigger.radius = 0.3f;
                    var ballPrefab = Prefab(ball.Add<BallScript>(("ballMoveSpeed", 2f)));
                    var weapon = go.Add<HamsterBall>(("spawnPoint", Obj("spawnPoint", t, 0, 0.5f).transform),
                        ("leftStop", Obj("leftStop", t, -2.4f, 0).transform), ("rightStop", Obj("rightStop", t, 2.4f, 0).transform),
                        ("topStop", Obj("topStop", t, 0, 9.5f).transform));
                    weapon.ballPrefab = ballPrefab;
                    return Prefab(weapon);
                }
            }
            throw new ArgumentException(type.ToString());
        }

        // Manual weapons: type, name, required day, size, base damage, base use time, cost multiplier, base cost.
        static readonly (ManualWeaponType type, string name, int day, int sx, int sy, float damage, float use, float mul, ulong cost)[] manuals =
        {
            (ManualWeaponType.Mine, "Mine", 2, 1, 1, 80, 0, 1.2f, 20),
            (ManualWeaponType.Bomb, "Bomb", 3, 1, 1, 100, 0, 1.2f, 30),
            (ManualWeaponType.BarbedWire, "Barbed Wire", 4, 2, 1, 0, 10, 1.2f, 40),
            (ManualWeaponType.Roadblock, "Roadblock", 6, 2, 1, 0, 15, 1.2f, 50),
            (ManualWeaponType.Wool, "Wool Ball", 8, 1, 1, 0, 10, 1.2f, 60),
            (ManualWeaponType.Fire, "Fire", 10, 1, 1, 5, 5, 1.2f, 70),
            (ManualWeaponType.Ninja, "Ninja Hamster", 12, 1, 1, 40, 10, 1.2f, 80),
            (ManualWeaponType.Nuke, "Nuke", 15, 1, 1, 0, 0, 1.5f, 200),
        };

        public static List<ManualWeaponsObject> ManualWeapons()
        {
            var list = new List<ManualWeaponsObject>();
            foreach (ManualWeaponType type in Enum.GetValues(typeof(ManualWeaponType)))
            {
                if (type == ManualWeaponType.None) continue;
                var m = manuals.First(e => e.type == type);
                var o = ScriptableObject.CreateInstance<ManualWeaponsObject>();
                o.name = type.ToString();
                o.weaponName = m.name;
                o.sprite = Sprite(type + "Icon");
                o.weaponType = type;
                o.requiredDay = m.day;
                o.SizeX = m.sx;
                o.SizeY = m.sy;
                o.baseDamage = m.damage;
                o.baseUseTime = m.use;
                o.upgradeCostIncraseMultiplier = m.mul;
                o.baseUpgradeCost = m.cost;
                o.manualWeapon = ManualPrefab(type, m.sx, m.sy);
                list.Add(o);
            }
            return list;
        }

        public const float CellStep = 0.99f;

        static ManualWeapon ManualPrefab(ManualWeaponType type, int sx, int sy)
        {
            var go = Obj(type.ToString());
            var t = go.transform;
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            var placement = Particles("placementParticles", t);
            ManualWeapon weapon;
            switch (type)
            {
                case ManualWeaponType.Mine:
                {
                    var mine = go.AddComponent<Mine>();
                    mine.mineSprite = Art("mineSprite", t);
                    mine.explosionParticles = Particles("explosionParticles", t, false);
                    Effect(mine.explosionParticles.gameObject);
                    weapon = mine;
                    break;
                }
                case ManualWeaponType.Bomb:
                {
                    var blast = Particles("exsplosionParticle", t, false);
                    Effect(blast.gameObject);
                    weapon = go.Add<Bomb>(("exsplosionParticle", blast), ("sprite", Art("sprite", t)));
                    break;
                }
                case ManualWeaponType.BarbedWire:
                case ManualWeaponType.Roadblock:
                {
                    Art(type == ManualWeaponType.BarbedWire ? "wire" : "roadblock", t);
                    var obstacle = go.AddComponent<NavMeshObstacle2D>();
                    obstacle.enabled = false;
                    var box = go.AddComponent<BoxCollider2D>();
                    box.isTrigger = true;
                    box.size = new Vector2(sx * CellStep - SampleScene.LineWidth, sy * CellStep - SampleScene.LineWidth);
                    box.enabled = false;
                    var fill = Obj("_Fillbar", t, 0, -0.45f);
                    var fields = new (string, object)[] { ("_Fillbar", fill.transform), ("_MeshObstacle", obstacle), ("_Collider", box) };
                    weapon = type == ManualWeaponType.BarbedWire ? go.Add<BarbedWire>(fields) : (ManualWeapon)go.Add<Roadblock>(fields);
                    break;
                }
                case ManualWeaponType.Wool:
                {
                    Art("wool", t);
                    var circle = go.AddComponent<CircleCollider2D>();
                    circle.radius = 0.25f;
                    circle.enabled = false;
                    go.AddComponent<Rigidbody2D>();
                    weapon = go.AddComponent<WoolBall>();
                    break;
                }
                case ManualWeaponType.Fire:
                {
                    var fire = go.AddComponent<FireWeapon>();
                    fire.Particles = Particles("Particles", t);
                    weapon = fire;
                    break;
                }
                case ManualWeaponType.Ninja:
                {
                    Art("hamster", t, "hamster");
                    var agent = go.AddComponent<NavMeshAgent2D>();
                    agent.speed = 2f;
                    agent.enabled = false;
                    go.AddComponent<CharacterMotion>();
                    weapon = go.AddComponent<NinjaHamster>();
                    break;
                }
                case ManualWeaponType.Nuke:
                    Art("nuke", t);
                    weapon = go.AddComponent<Nuke>();
                    break;
                default:
                    throw new ArgumentException(type.ToString());
            }
            Set(weapon, "placementParticles", placement);
            return Prefab(weapon);
        }

        // An effect plays its sound when shown.
        public static void Effect(GameObject go)
        {
            go.AddComponent<AudioSource>();
            go.AddComponent<PlaySound>();
        }

        public static EffectsPool.EffectPack EffectPack(string name)
        {
            GameObject EffectPrefab(string part)
            {
                var ps = Particles(name + part, null);
                Effect(ps.gameObject);
                return Prefab(ps.gameObject);
            }
            var projectile = Obj(name + "Projectile");
            projectile.AddComponent<SpriteRenderer>().sprite = Sprite("projectile");
            return new EffectsPool.EffectPack
            {
                muzzleFire = EffectPrefab("MuzzleFire"),
                projectileBomb = Prefab(projectile.AddComponent<Rigidbody>()),
                impactEffect = EffectPrefab("Impact"),
                explosion = EffectPrefab("Explosion"),
            };
        }

        // ---- UI prefabs ----

        public static WeaponUpgradeButton WeaponSlot()
        {
            var go = Ui("WeaponSlot", null);
            var slot = go.AddComponent<WeaponUpgradeButton>();
            SlotParts(slot, go.transform);
            Set(slot, "ascendBadges", Badges());
            go.AddComponent<GameModeFilter>();
            return Prefab(slot);
        }

        public static ManualWeaponUpgradeButton ManualSlot()
        {
            var go = Ui("ManualSlot", null);
            var slot = go.AddComponent<ManualWeaponUpgradeButton>();
            slot.useButton = Widget<Button>("useButton", go.transform);
            slot.useCount = Widget<Text>("useCount", slot.useButton.transform);
            SlotParts(slot, go.transform);
            Set(slot, "ascendBadges", Badges());
            go.AddComponent<GameModeFilter>();
            return Prefab(slot);
        }

        // The upgrade and ascend buttons hold their costs, the lock panel its day.
        static void SlotParts(Component slot, Transform t)
        {
            var upgrade = Widget<Button>("upgradeButton", t);
            var ascend = Widget<Button>("ascendButton", t, false);
            var required = Widget<RectTransform>("requiredPanel", t);
            Set(slot, "upgradeButton", upgrade);
            Set(slot, "upgradeCost", Widget<Text>("upgradeCost", upgrade.transform));
            Set(slot, "ascendButton", ascend);
            Set(slot, "ascendCost", Widget<Text>("ascendCost", ascend.transform));
            Set(slot, "requiredPanel", required);
            Set(slot, "requiredDay", Widget<Text>("requiredDay", required));
            Fill(slot);
        }

        static List<Sprite> Badges() => new List<Sprite> { Sprite("badge0"), Sprite("badge1"), Sprite("badge2"), Sprite("badge3") };

        public static ChallengePanel ChallengePanel()
        {
            var go = Ui("ChallengePanel", null);
            var panel = go.AddComponent<ChallengePanel>();
            var required = Widget<RectTransform>("requiredDayPanel", go.transform);
            Set(panel, "requiredDayPanel", required);
            Set(panel, "requiredDayInfo", Widget<TextMeshProUGUI>("requiredDayInfo", required));
            return Prefab(Fill(panel));
        }

        public static ZombiePanel ZombiePanel(string name)
        {
            var go = Ui(name, null);
            var panel = go.AddComponent<ZombiePanel>();
            panel.glow = Widget<Image>("glow", go.transform, false);
            return Prefab(Fill(panel));
        }

        public static ActiveBonusPanel BonusPanel()
        {
            var go = Ui("BonusPanel", null);
            return Prefab(Fill(go.AddComponent<ActiveBonusPanel>()));
        }

        public static FloatingText FloatingText()
        {
            var go = Ui("FloatingText", null);
            var text = go.AddComponent<FloatingText>();
            Set(text, "animator", go.AddComponent<Animator>());
            return Prefab(Fill(text));
        }
    }
}
