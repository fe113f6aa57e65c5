/*
 * When a collider tagged "king" enters this trigger and PlayerState.DisplayIntro is true, calls
 * PlayIntro3 on the assigned IntroController.
 */
using HamsterZombies.Model;
using HamsterZombies.UI;
using UnityEngine;

namespace HamsterZombies.Hamsters
{
    public class TutorialTrigger : MonoBehaviour
    {
        public IntroController introController;

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("king") && PlayerState.DisplayIntro)
            {
                introController.PlayIntro3();
            }
        }
    }
}
