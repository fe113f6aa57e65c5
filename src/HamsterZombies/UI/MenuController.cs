/*
 * Drives the main menu. Start loads a fresh default state and wires the start and challenges
 * buttons. Starting a game reloads the default state, then loads "SampleScene" asynchronously
 * behind the loading screen. The challenges button only opens the challenge list.
 */
using System.Collections;
using GameGrind;
using HamsterZombies.Model;
using HamsterZombies.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class MenuController : MonoBehaviour
    {
        [SerializeField]
        private Button startGame = default;

        [SerializeField]
        private Button showChallenges = default;
        
        [SerializeField]
        private RectTransform challengesList = default;
        
        [SerializeField]
        private LoadingCanvas _LoadingScreen = default;

        void Start()
        {
            // Debug builds wipe all PlayerPrefs and the saved journal on every menu start, so each
            // run begins from a new save.
            if (Debug.isDebugBuild)
            {
                PlayerPrefs.DeleteAll();
                Journal.DeleteSave();
            }

            LoadDefaultState();

            startGame.onClick.AddListener(StartGameAction);
            showChallenges.onClick.AddListener(StartChallengesAction);
        }
        
        private void StartGameAction()
        {
            LoadDefaultState();
            ChangeScene();
        }

        private void StartChallengesAction()
        {
            challengesList.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Load scene for user progress loaded
        /// </summary>
        public void ChangeScene()
        {
            _LoadingScreen.Switch(true);
            StartCoroutine(LoadYourAsyncScene());
        }

        /// <summary>
        /// Passes the load progress to the loading screen once per frame until the scene finishes
        /// loading.
        /// </summary>
        IEnumerator LoadYourAsyncScene()
        {
            var asyncLoad = Scenes.LoadAsync("SampleScene");
 		 
            while (!asyncLoad.isDone)
            {
                _LoadingScreen.UpdateProgressText(asyncLoad.progress);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Replaces any earlier state, such as a CustomGameState, with a new GameState before
        /// PlayerState.Load runs.
        /// </summary>
        private void LoadDefaultState()
        {
            PlayerState.GameState = new GameState();
            PlayerState.Load();
        }
    }
}
