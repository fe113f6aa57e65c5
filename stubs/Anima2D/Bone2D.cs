// Stand-in for the 2D bone library (Anima2D): a bone pointing along its transform's x axis.
using UnityEngine;

namespace Anima2D
{
    public class Bone2D : MonoBehaviour
    {
        public Color color = Color.white;
        public float length = 1f;

        public Vector3 endPosition => transform.position + transform.right * length;
    }
}
