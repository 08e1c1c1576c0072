/*
 * Deactivates the animated game object when this animator state is entered.
 */
using UnityEngine;

public class OnPopupHidden: StateMachineBehaviour
{
	public override void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		_animator.gameObject.SetActive(false);
	}
}
