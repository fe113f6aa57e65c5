/*
 * Editor-created asset that describes one zombie type: its text, life, reward, speed, boss flag,
 * starting day, generation, the sprites drawn for it and its linked Zombie.
 */
using HamsterZombies.Zombies;
using UnityEngine;

namespace HamsterZombies.Scriptables
{
    [CreateAssetMenu(fileName = "Zombie", menuName = "Zombies")]
    public class ZombieObject : ScriptableObject
    {
        public string ZombieName;
        public string Description;
        public float Life;
        public ulong Reward;
        public float Speed;
        public bool isBoss;
        public int startingDay;
        public int generation;
        public Sprite unlockedIcon;
        public Sprite lockedIcon;
        public Sprite bigImage;
        public Sprite bossIndicatorIcon;
        public Zombie zombie;
    }
}
