/*
 * Animator state behaviour: when the animator leaves the state it is attached to, it calls
 * OnHideComplete on the ImportPopup on the same object, which ends a declined popup.
 */
using UnityEngine;

public class ImportPopupHideNotifier : StateMachineBehaviour
{
     override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }

     override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
     {
         ImportPopup popup = _animator.gameObject.GetComponent<ImportPopup>();
         if(popup != null)
         {
             popup.OnHideComplete();
         }
         else
         {
             Debug.LogError("ImportPopupHideNotifier - popup not found!");
         }
     }
}
