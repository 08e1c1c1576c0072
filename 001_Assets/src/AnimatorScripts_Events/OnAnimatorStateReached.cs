/*
 * Animator state behaviour that passes its serialized visible flag to IngameStoreUI.OnFaded when
 * the state is exited; entering and updating the state do nothing.
 */
using UnityEngine;
using Store;

/// <summary>Base state machine behaviour.</summary>
public class OnAnimatorStateReached: StateMachineBehaviour
{
	public bool visible;

	public override void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
	}

	public override void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		IngameStoreUI.OnFaded(visible);
	}

	public override void OnStateUpdate(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
	}
}
