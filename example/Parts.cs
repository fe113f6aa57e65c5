// What the scenes' animation clips and animator transitions do for the animators the scripts drive.
using UnityEngine;

namespace Example
{
    // A clip that shows and hides windows when its state is entered.
    public class WindowState : StateMachineBehaviour
    {
        public GameObject[] show = new GameObject[0];
        public GameObject[] hide = new GameObject[0];

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (var go in hide) go.SetActive(false);
            foreach (var go in show) go.SetActive(true);
        }
    }

    // The end of a banner clip: its animation event "HideBanner" hides the banner again.
    public class Banner : MonoBehaviour
    {
        public GameObject window;

        private void HideBanner() => window.SetActive(false);
    }

    // A zombie's animator controller: a fresh spawn starts walking; "life" below zero goes to "Death".
    public class ZombieAnimator : MonoBehaviour
    {
        private Animator animator;

        private void Awake() => animator = GetComponent<Animator>();

        private void OnEnable() => animator.Play("Walk");

        private void LateUpdate()
        {
            if (animator.GetFloat("life") < 0 && !animator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
                animator.Play("Death");
        }
    }
}
