// Stand-in for a 2D navigation asset (NavMesh2D): walks its transform straight toward the destination each frame.
using UnityEngine;

public class NavMeshAgent2D : MonoBehaviour
{
    public float speed = 3.5f;
    public float stoppingDistance;
    public bool isStopped;

    private Vector2 target;
    private bool hasDestination;

    public Vector2 destination
    {
        get => hasDestination ? target : (Vector2)transform.position;
        set { target = value; hasDestination = true; }
    }

    // Distance left to the destination; 0 while there is none.
    public float remainingDistance => hasDestination ? Vector2.Distance(transform.position, target) : 0f;

    // Places the agent at once and drops its destination.
    public void Warp(Vector2 newPosition)
    {
        transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);
        hasDestination = false;
    }

    private void Update()
    {
        if (isStopped || !hasDestination) return;
        float left = Vector2.Distance(transform.position, target);
        if (left <= stoppingDistance) return;
        Vector2 next = Vector2.MoveTowards(transform.position, target, Mathf.Min(speed * Time.deltaTime, left - stoppingDistance));
        transform.position = new Vector3(next.x, next.y, transform.position.z);
    }
}
