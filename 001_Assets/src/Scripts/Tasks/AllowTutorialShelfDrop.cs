/*
 * Task that lets the tutorial accept shelf drops when entered and succeeds on its first update;
 * Reset forbids shelf drops again.
 */
using UnityEngine;

public class AllowTutorialShelfDrop : ResettableTask {
    
    #region MEMBERS
    [SerializeField]
    private NWOTutorial _tutorial;
    #endregion
    
    #region CALLBACKS
    protected override void OnEnter()
    {
        base.OnEnter();
        _tutorial.CanDropOnShelf = true;
    }

    protected override TaskResult OnUpdate()
    {
        return TaskResult.Success;
    }

    public override void Reset()
    {
        _tutorial.CanDropOnShelf = false;
    }
    #endregion
}
