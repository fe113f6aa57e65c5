/*
 * Cyclic coordinate descent solver for a 2D bone chain. It first copies each bone's local rotation
 * and root-relative position into its solver pose. Then, for a set number of iterations, it
 * rotates each joint about Z from tip to root, swinging the chain end toward the target. Results
 * are written only into the solver poses.
 */
using UnityEngine;

namespace Anima2D
{
	[System.Serializable]
	public class IkSolver2DCCD : IkSolver2D
	{
		public int iterations = 10;
		public float damping = 0.8f;
		
		protected override void DoSolverUpdate()
		{
			if(!rootBone)
			{
				return;
			}
			
			for(int j=0; j<solverPoses.Count; ++j)
			{
				SolverPose sp = solverPoses[j];
				
				if(sp != null)
				{					
					if(sp.bone)
					{
						sp.solverRotation = sp.bone.transform.localRotation;
						sp.solverPosition = rootBone.transform.InverseTransformPoint(sp.bone.transform.position);
					}
				}
			}
			
			// The chain end is the last pose's bone end point. The chain end and the target are
			// both moved into root space to match the solver positions, and an empty pose list
			// throws here.
			Vector3 target2 = rootBone.transform.InverseTransformPoint(solverPoses[solverPoses.Count-1].bone.endPosition);
			Vector3 target = rootBone.transform.InverseTransformPoint(targetPosition);
			
			damping = Mathf.Clamp01(damping);
			
			// Damping 0 keeps the full correction angle (f = 1), and damping 1 scales it to 0.01.
			// Damping 0.8 gives 1 - 0.792 = 0.208.
			float f = 1f - Mathf.Lerp(0f,0.99f,damping);
			
			for(int i=0; i<iterations; ++i)
			{
				for(int j=solverPoses.Count-1; j>=0; --j)
				{
					SolverPose sp = solverPoses[j];

					Vector3 to_target = target - sp.solverPosition;
					Vector3 to_target2 = target2 - sp.solverPosition;
					
					// Z is zeroed so the signed angle is measured in the XY plane only.
					to_target.z = 0f;
					to_target2.z = 0f;
					
					Quaternion q=Quaternion.AngleAxis(MathUtils.SignedAngle(to_target2,to_target,Vector3.forward) * f, Vector3.forward);
					
					sp.solverRotation = sp.solverRotation * q;
					
					Vector3 pivot = sp.solverPosition;
					
					target2 = RotatePositionFrom(target2,pivot,q);
					
					// Only poses after j, nearer the tip, swing with the rotation about joint j.
					for(int k=solverPoses.Count-1; k>j; --k)
					{
						SolverPose sp2 = solverPoses[k];

						sp2.solverPosition = RotatePositionFrom(sp2.solverPosition,pivot,q);
					}
				}
			}
		}
		
		Vector3 RotatePositionFrom(Vector3 position, Vector3 pivot, Quaternion rotation)
		{
			Vector3 dir = position - pivot;
			
			dir = rotation * dir;
			
			return pivot + dir;
		} 
	}
}
