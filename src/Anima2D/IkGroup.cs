/*
 * Runs a serialized list of IK components in list order once per frame, skipping null or destroyed
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
	public class IkGroup : MonoBehaviour
	{
		[SerializeField][HideInInspector]
		private List<Ik2D> m_IkComponents = new List<Ik2D>();

		public void UpdateGroup()
		{
			for(int i=0; i<m_IkComponents.Count; ++i)
			{
				Ik2D ik = m_IkComponents[i];

				if(ik)
				{
					// Disabling the component stops its own per-frame callbacks, so the explicit
					// UpdateIK call here is what updates it.
					ik.enabled = false;
					ik.UpdateIK();
				}
			}
		}

		void LateUpdate()
		{
			UpdateGroup();
		}
	}
}
