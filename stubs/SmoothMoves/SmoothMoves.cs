// Stand-in for the SmoothMoves bone animation plug-in (not served): nothing is animated, so no clip plays and no trigger fires; bones are the descendant transforms of that name.
using UnityEngine;

namespace SmoothMoves
{
	public class UserTriggerEvent
	{
		public string animationName;
		public string boneName;
	}

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class BoneAnimation : MonoBehaviour
	{
		public void Play(string clipName)
		{
		}

		public Transform GetBoneTransform(string boneName)
		{
			return Find(transform, boneName);
		}

		static Transform Find(Transform parent, string boneName)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.name == boneName)
					return child;
				Transform found = Find(child, boneName);
				if (found != null)
					return found;
			}
			return null;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate triggerDelegate)
		{
		}
	}
}
