// Stand-in for a 2D navigation asset (NavMesh2D): carries only enabled; agents walk straight and ignore it.
using UnityEngine;

public class NavMeshObstacle2D : MonoBehaviour
{
}
