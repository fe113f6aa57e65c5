/*
 * Holds the scene references for the king's throne spot, the castle exit, the doorway and the
 * throne light, and exposes their transforms and positions to HamsterKing.
 */
using UnityEngine;
namespace HamsterZombies.Hamsters
{
    public class HamsterFortress : MonoBehaviour
    {
        public Transform KingSpot => kingSpot.transform;
        public Transform CastleExit => castleExit.transform;
        public Vector3 DoorwayPosition => _Doorway.position;
        public SpriteRenderer KingLight => kingLight;


        [SerializeField]
        private HamsterKing hamsterKing;
        [SerializeField]
        private GameObject kingSpot;
        [SerializeField]
        private CastleExit castleExit;
        [SerializeField]
        private Transform _Doorway;
        [SerializeField]
        private SpriteRenderer kingLight;

        /// <summary>
        /// Sends the king back to kingSpot through its NavMeshAgent2D. This relies on hamsterKing
        /// being assigned in the inspector and on HamsterKing.Awake having already fetched the
        /// agent.
        /// </summary>
        public void ResetFortress()
        {
            hamsterKing.NavMeshAgent.Warp(kingSpot.transform.position);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            collision.CompareTag("zombie");
        }
    }
}
