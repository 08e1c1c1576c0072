// Stand-in for the legacy UnityEngine.Animation: named clips played for their length of game time; nothing is posed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// seconds; the player sets it when it makes a clip
		public float length { get; set; }
	}

	public class AnimationEvent
	{
		public Object objectReferenceParameter;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		internal AnimationClip clip;
		internal bool playing;

		public float length
		{
			get { return clip.length; }
		}
	}

	public class Animation : Behaviour, IEngineTick, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string _name]
		{
			get { return m_States.Find(s => s.name == _name); }
		}

		public bool isPlaying
		{
			get { return m_States.Exists(s => s.playing); }
		}

		public void AddClip(AnimationClip _clip, string _newName)
		{
			m_States.RemoveAll(s => s.name == _newName);
			m_States.Add(new AnimationState { name = _newName, clip = _clip });
		}

		// plays _name from its start, stopping the others; a clip already playing goes on
		public bool Play(string _name)
		{
			AnimationState state = this[_name];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState other in m_States)
			{
				if (other != state)
				{
					other.playing = false;
					other.time = 0f;
				}
			}
			if (!state.playing)
			{
				state.playing = true;
				state.time = 0f;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States)
			{
				state.playing = false;
				state.time = 0f;
			}
		}

		// nothing is posed here
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.GetEnumerator();
		}

		void IEngineTick.EngineTick(float _deltaTime)
		{
			foreach (AnimationState state in m_States)
			{
				if (state.playing)
				{
					state.time += _deltaTime * state.speed;
					if (state.time >= state.length)
					{
						state.playing = false;
						state.time = 0f;
					}
				}
			}
		}
	}
}
