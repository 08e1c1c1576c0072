/*
 * Animator state behaviour that reports its configured event to the UIGroup on the animator's
 * GameObject when its state is exited; enter and update do nothing.
 */
using UnityEngine;

public class UIAnimEvents : StateMachineBehaviour
{
	public UIAnimEventType animEvent;

    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {

    }

    override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        _animator.gameObject.GetComponent<UIGroup>().OnAnimEvent(animEvent);
    }

    override public void OnStateUpdate(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {

    }
}
