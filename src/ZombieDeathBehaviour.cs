/*
 * On entering its animator state, disables AssignedZombie, which must be assigned beforehand.
 */
using HamsterZombies.Zombies;
using UnityEngine;

public class ZombieDeathBehaviour : StateMachineBehaviour
{
    public Zombie AssignedZombie { get; set; }
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        AssignedZombie.DisableZombie();
    }
}
