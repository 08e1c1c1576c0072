// Stand-in for UnityEngine.ParticleSystem: nothing is drawn; it keeps whether it plays, its emission rate, and for
// how long emitted particles live (a fixed lifetime), so IsAlive answers as the game expects.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear,
		StopEmitting
	}

	public class ParticleSystem : Component, IEngineTick
	{
		const float k_Lifetime = 1f;

		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float _constant)
			{
				constant = _constant;
			}
		}

		// a view on its particle system, as Unity's modules
		public struct EmissionModule
		{
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem _system)
			{
				m_System = _system;
			}

			public MinMaxCurve rateOverTime
			{
				set { m_System.m_RateOverTime = value; }
			}
		}

		MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
		bool m_Playing;
		// seconds the last emitted particles still live
		float m_AliveTime;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		public void Play(bool _withChildren = true)
		{
			foreach (ParticleSystem system in Systems(_withChildren))
			{
				system.m_Playing = true;
			}
		}

		public void Stop(bool _withChildren = true, ParticleSystemStopBehavior _stopBehavior = ParticleSystemStopBehavior.StopEmitting)
		{
			foreach (ParticleSystem system in Systems(_withChildren))
			{
				system.m_Playing = false;
				if (_stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
				{
					system.m_AliveTime = 0f;
				}
			}
		}

		public void Clear(bool _withChildren = true)
		{
			foreach (ParticleSystem system in Systems(_withChildren))
			{
				system.m_AliveTime = 0f;
			}
		}

		public void Emit(int _count)
		{
			if (_count > 0)
			{
				m_AliveTime = k_Lifetime;
			}
		}

		public bool IsAlive(bool _withChildren = true)
		{
			foreach (ParticleSystem system in Systems(_withChildren))
			{
				if (system.m_Playing || system.m_AliveTime > 0f)
				{
					return true;
				}
			}
			return false;
		}

		ParticleSystem[] Systems(bool _withChildren)
		{
			return _withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		void IEngineTick.EngineTick(float _deltaTime)
		{
			if (m_Playing && m_RateOverTime.constant > 0f)
			{
				m_AliveTime = k_Lifetime;
			}
			else
			{
				m_AliveTime -= _deltaTime;
			}
		}
	}
}
