/*
 * Animator state behaviour that calls Player.Instance.DayRewind every time its state is entered.
 */
using UnityEngine;

namespace HamsterZombies.UI.AnimBehaviours
{
    public class RewindAnimBehaviour: StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            Player.Instance.DayRewind();
        }
    }
}
