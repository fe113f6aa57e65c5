// Stand-in for the 2D bone library (Anima2D): an IK component turning its solver's chain toward a target.
using UnityEngine;

namespace Anima2D
{
    public class Ik2D : MonoBehaviour
    {
        public Transform target;
        public IkSolver2D solver;

        // Runs on its own while enabled; an IkGroup disables it and calls UpdateIK itself.
        private void LateUpdate() => UpdateIK();

        public void UpdateIK()
        {
            if (target && solver != null) solver.Solve(target.position);
        }
    }
}
