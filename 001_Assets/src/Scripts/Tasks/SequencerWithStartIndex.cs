/*
 * Sequencer that starts from a configurable child index on each enter; SetStartIndex ignores
 * indexes at or beyond the collected child count.
 */
using UnityEngine;

public class SequencerWithStartIndex : Sequencer
{
    [SerializeField]
    private int _startIndex = 0;

    public void SetStartIndex(int index)
    {
        if(_items != null) {
            if(index < _items.Count) {
                _startIndex = index;
            }
        }
    }

    protected override void OnEnter()
    {
        _index = _startIndex;

        base.OnEnter();
    }

    protected override TaskResult OnUpdate()
    {
        return base.OnUpdate();
    }
}
