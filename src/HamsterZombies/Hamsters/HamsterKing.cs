/*
 * Moves the hamster king on a 2D navmesh between its throne and the castle exit, depending on
 * whether zombies are holding it. A coroutine started in Start checks for zombies within radius 1
 * every half second and sets captured and HoldingCount. The trigger callback sets captured as soon
 * as a zombie touches the king, and an active wool ball clears it on each physics step. While a
 * level is in progress, FixedUpdate turns captured into a destination and a speed, gives them to
 * the agent, and drives the animator and the throne light. The agent is fetched in Awake, so it is
 * available once Awake has run.
 */
using System.Collections;
using UnityEngine;

namespace HamsterZombies.Hamsters
{
    public class HamsterKing : MonoBehaviour
    {
        public NavMeshAgent2D NavMeshAgent { get; private set; }
        public int HoldingCount { get; private set; }

        [SerializeField]
        public Transform grabPoint;
        [SerializeField]
        private HamsterFortress fortress;
        [SerializeField]
        private float kingSpeed = .5f;

        private bool captured;
        private Animator animator;

        private Collider2D[] holdingZombies = new Collider2D[25];
        private float distanceToGate;

        public float DistanceToGate
        {
            get
            {
                // A stored 0 means the distance has not been measured yet, so it is computed from
                // grabPoint to the doorway on the first read and cached after that. If the real
                // distance is 0, it is recomputed on every read, and later moves of either point
                // are never picked up.
                if(distanceToGate == 0)
                {
                    distanceToGate = Vector3.Distance(grabPoint.transform.position, fortress.DoorwayPosition);
                }
                return distanceToGate;
            }
        }

        private void Awake()
        {
            NavMeshAgent = this.GetComponent<NavMeshAgent2D>();
        }

        private void Start()
        {
            animator = GetComponent<Animator>();
            StartCoroutine(CheckNearbyZombies());
        }

        void FixedUpdate()
        {
            if (Player.Instance.ManualWeaponManager.CurrentWoolBall != null)
                captured = false;

            if(Player.Instance.LevelInProgress)
            {
                // A captured king heads for the exit at the base speed; a free king heads back to
                // the throne at double speed.
                var destination = captured ? fortress.CastleExit : fortress.KingSpot;
                // With kingSpeed 0.5, the king returns to the throne at 1.0 and is dragged to the
                // exit at 0.5. In the default game with FatKing on, the dragged speed is halved
                // again to 0.25.
                var speed = captured ? kingSpeed : kingSpeed * 2;

                if(Model.PlayerState.GameState.DefaultGame)
                {
                    if (Model.PlayerState.FatKing)
                    {
                        if (captured)
                            speed /= 2.0f;
                    }
                }
                else
                {
                    // Custom modes scale both speeds by the mode's KingSpeed, for example 0.5 * 2
                    // * 1.5 = 1.5 when returning. The cast assumes that any non-default GameState
                    // is a CustomGameState.
                    speed *= (Model.PlayerState.GameState as Model.CustomGameState).CurrentGameMode.Customs.KingSpeed;
                }

                NavMeshAgent.speed = speed;
                NavMeshAgent.destination = destination.position;

                var offsetFromThrone = transform.position - fortress.KingSpot.position;
                // A sqrMagnitude below 0.1 means the king is within about 0.316 units of the
                // throne spot, and it avoids taking a square root.
                var isOnTrone = offsetFromThrone.sqrMagnitude < .1f;

                animator.SetBool("onThrone", isOnTrone);
                fortress.KingLight.gameObject.SetActive(isOnTrone);
                animator.SetBool("captured", captured);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("zombie"))
            {
                captured = true;
            }
        }

        IEnumerator CheckNearbyZombies()
        {
            while(true)
            {
                // The buffer has 25 slots, so HoldingCount tops out at 25 even if more zombies
                // overlap; only colliders on the "zombie" layer count.
                HoldingCount = Physics2D.OverlapCircleNonAlloc(transform.position, 1, holdingZombies, LayerMask.GetMask("zombie"));
                bool tempCaptured = HoldingCount > 0;
                // Fires the Walk trigger only on the change from captured to free, not on every
                // poll while the king is free.
                if(captured != tempCaptured  &&  !tempCaptured)
                {
                    animator.SetTrigger("Walk");
                }
                // Overwrites whatever the trigger callback or the wool ball check set since the
                // last poll, so the overlap test decides captured every half second.
                captured = tempCaptured;
                yield return new WaitForSeconds(.5f);
            }
        }
    }
}
