// Stand-in for the 2D bone library (Anima2D): an IK solver over a chain of bones, root first.
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
    [System.Serializable]
    public class SolverPose
    {
        public Bone2D bone;
        public Vector3 solverPosition;
        public Quaternion solverRotation = Quaternion.identity;
    }

    [System.Serializable]
    public abstract class IkSolver2D
    {
        public Bone2D rootBone;
        public List<SolverPose> solverPoses = new List<SolverPose>();
        public Vector3 targetPosition;

        protected abstract void DoSolverUpdate();

        // Solves toward the target and puts the solved rotations on the bones.
        internal void Solve(Vector3 target)
        {
            targetPosition = target;
            DoSolverUpdate();
            foreach (var pose in solverPoses)
                if (pose != null && pose.bone) pose.bone.transform.localRotation = pose.solverRotation;
        }
    }
}
