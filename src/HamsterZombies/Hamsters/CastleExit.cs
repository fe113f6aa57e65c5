/*
 * Reports a lost level through Player.Instance.LevelLost whenever a collider tagged "king" enters
 * this 2D trigger.
 */
using UnityEngine;

namespace HamsterZombies.Hamsters
{
    public class CastleExit : MonoBehaviour
    {

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("king"))
            {
                Player.Instance.LevelLost();
            }
        }
    }
}
