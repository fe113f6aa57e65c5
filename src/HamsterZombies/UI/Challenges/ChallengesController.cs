/*
 * Fills the challenges list when the object starts. It reads an array of game modes from a JSON
 * file and creates one ChallengePanel per mode. Panels call LoadChallenge to change scene, and the
 * close button only deactivates this object.
 */
using HamsterZombies.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI.Challenges
{
    public class ChallengesController : MonoBehaviour
    {

        [SerializeField]
        private MenuController _MenuController;
        [SerializeField]
        private ChallengePanel panelPrefab;
        [SerializeField]
        private RectTransform challengesList;
        [SerializeField]
        private Button closeButton;


        private void Start()
        {
            closeButton.onClick.AddListener(CloseChallengesAction);
            var data = DebugLoadJson();
            foreach (var gameMode in data)
            {
                var panel = Instantiate(panelPrefab, challengesList.transform);
                panel.DisplayChallenge(gameMode, this);
            }
        }

        public Model.Modes.GameModeModel[] DebugLoadJson()
        {
            var provider = new DataProvider<Model.Modes.GameModeModel[]>();
            // Builds the path of Simple1.json directly under Application.dataPath.
            var file = Application.dataPath + "/" + "Simple1" + ".json";
            return provider.DeserializeData(file);
        }

        /// <summary>
        /// Leaves the scene change to MenuController.ChangeScene.
        /// </summary>
        public void LoadChallenge()
        {
            _MenuController.ChangeScene();
        }

        private void CloseChallengesAction()
        {
            gameObject.SetActive(false);
        }
    }
}
