/*
 * Task that sets a button's interactable flag to the configured value on enter and succeeds at
 * once; Reset sets the opposite value, not the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetButtonInteractableTask : ResettableTask {
    
    #region MEMBERS
    [SerializeField]
    private Button _button;
    
    [SerializeField]
    private bool _interactable;
    #endregion
    
    #region CALLBACKS
    protected override void OnEnter()
    {
        base.OnEnter();
        _button.interactable = _interactable;
    }

    protected override TaskResult OnUpdate()
    {
        return TaskResult.Success;
    }

    public override void Reset()
    {
        _button.interactable = !_interactable;
    }
    #endregion
}
