// Stands in for the Unity engine: legacy Animation (a clip's layer and length only; nothing plays).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public int layer;
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState();
					states[name] = s;
				}
				return s;
			}
		}

		public bool Play(string animation)
		{
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop(string name)
		{
		}
	}
}
