/*
 * Sends the player home when its Button is pressed. The default game goes to the menu scene, while
 * a custom challenge is left through Player.ExitChallenge with false.
 */
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class HomeButton : MonoBehaviour
    {
        private Button button;
        
        void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(GoHomeAction);
        }

        private void GoHomeAction()
        {
            if (PlayerState.GameState.DefaultGame)
            {
                Player.Instance.GoToMenuScene();
            }
            else
            {
                Player.Instance.ExitChallenge(false);
            }
        }
    }
}
