/*
 * Moves a projectile upward in a zig-zag between LeftStop.x and RightStop.x, rising yStep per leg,
 * and destroys it once it climbs above TopStop.y. Each Zombie it touches is passed to
 * ZombieController.AttackZombie with Damage. The stops and the controller must be assigned before
 * Start, which reads LeftStop.
 */
using UnityEngine;
using HamsterZombies.Zombies;
using MoreMountains.NiceVibrations;
using HamsterZombies.Scriptables;

public class BallScript : MonoBehaviour
{
    [SerializeField]
    private float ballMoveSpeed = 1f;

    // The first leg, set in Start, heads left, so the next one heads right.
    private bool moveRight = true;
    private float maxRangeX = 1.8f;

    private float yStep = 2.28f;

    public ZombieController ZombieController { get; set; }

    public float Damage { get; set; }

    public Vector3 LeftStop { get; set; }
    public Vector3 RightStop { get; set; }
    public Vector3 TopStop { get; set; }


    private Vector3 borderTarget;


    void Start()
    {
        // Each ball picks its own rise per leg. With yStep 1.5 and a start at y 0, the targets run
        // (LeftStop.x, 1.5), then (RightStop.x, 3.0), then (LeftStop.x, 4.5).
        yStep = Random.Range(1.2f, 2.4f);
        borderTarget = new Vector3(LeftStop.x, transform.position.y + yStep, transform.position.z);
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, borderTarget, ballMoveSpeed * Time.deltaTime);
        if (transform.position.y > TopStop.y)
        {
            Destroy(gameObject);
        }

        // Only x is tested, because MoveTowards travels in a straight line and reaches the
        // target's x and y together.
        if (Mathf.Abs(transform.position.x - borderTarget.x) < 0.05)
        {
            if (moveRight)
            {
                borderTarget = new Vector3(RightStop.x, borderTarget.y+yStep, 0);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 180, transform.localEulerAngles.z);
            }
            else
            {
                borderTarget = new Vector3(LeftStop.x, borderTarget.y + yStep, 0);
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
            }

            moveRight = !moveRight;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var zombie = collision.gameObject.GetComponent<Zombie>();
        if (zombie != null)
        {
            ZombieController.AttackZombie(zombie, Damage);
        }
    }
}
