/*
 * Makes this object follow a bone's world position and rotation in LateUpdate, after the frame's
 * regular updates. The bone is found lazily from a serialized transform and cached.
 */
using UnityEngine;

namespace Anima2D
{
	public class Control : MonoBehaviour
	{
		[SerializeField] private Transform m_BoneTransform;
		private Bone2D m_CachedBone;

		public Color color
		{
			get
			{
				if(m_CachedBone)
				{
					Color c = m_CachedBone.color;
					// Alpha is forced to 1, so the control stays fully opaque whatever the bone's
					// own alpha is.
					c.a = 1f;
					return c;
				}

				return Color.white;
			}
		}

		public Bone2D bone
		{
			get
			{
				// The cached bone is dropped when the serialized transform no longer matches it,
				// so a new transform assigned through the setter is picked up on the next read.
				if(m_CachedBone && m_BoneTransform != m_CachedBone.transform)
				{
					m_CachedBone = null;
				}

				if(!m_CachedBone && m_BoneTransform)
				{
					m_CachedBone = m_BoneTransform.GetComponent<Bone2D>();
				}
				
				return m_CachedBone;
			}
			set
			{
				m_BoneTransform = value.transform;
			}
		}
		
		void LateUpdate()
		{
			if(bone)
			{
				transform.position = bone.transform.position;
				transform.rotation = bone.transform.rotation;
			}
		}
	}
}
