// Stand-in for Unity's native per-frame update of built-in components (Animator, ParticleSystem, ...):
// the frame loop calls EngineTick on every active and enabled component that implements it,
// after the MonoBehaviours' Update and coroutines and before LateUpdate.
namespace UnityEngine.StandIn
{
	internal interface IEngineTick
	{
		void EngineTick(float _deltaTime);
	}
}
