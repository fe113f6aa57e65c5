/*
 * Shows one challenge game mode as a row in the challenges list and starts that mode on request.
 * ChallengesController creates each row and calls DisplayChallenge, which stores the mode and the
 * controller. The start button turns off the intro, replaces the player's game state with a
 * CustomGameState built from the mode, records the mode as the current challenge and asks the
 * controller to load it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace HamsterZombies.UI.Challenges
{
    public class ChallengePanel : MonoBehaviour
    {
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text description;
        [SerializeField]
        private Text score;
        [SerializeField]
        private Text reward;
        [SerializeField]
        private Button startChallenge;

        [SerializeField]
        private RectTransform requiredDayPanel;
        [SerializeField]
        private TextMeshProUGUI requiredDayInfo;

        private Model.Modes.GameModeModel currentGameMode;
        private ChallengesController _Controller;

        private void Start()
        {
            startChallenge.onClick.AddListener(StartChallengeAction);
        }

        public void DisplayChallenge(Model.Modes.GameModeModel gameMode, ChallengesController controller)
        {
            this.currentGameMode = gameMode;
            this._Controller = controller;

            title.text = gameMode.Title;
            description.text = gameMode.Description;
            reward.text = gameMode.Reward.ToString();

            // The required-day panel shows only while RequiredDay is above the current Day. For
            // example, RequiredDay 10 shows it on day 7 and hides it on day 10.
            requiredDayPanel.gameObject.SetActive(gameMode.RequiredDay > HamsterZombies.Model.PlayerState.GameState.Day);
            requiredDayInfo.text = $"Rech day {gameMode.RequiredDay}\nin Main Game";
        }

        private void StartChallengeAction()
        {
            Model.PlayerState.DisplayIntro = false;
            Model.PlayerState.GameState = new Model.CustomGameState(currentGameMode);
            Model.PlayerState.CurrentChallenge = currentGameMode;
            _Controller.LoadChallenge();
        }
    }
}
