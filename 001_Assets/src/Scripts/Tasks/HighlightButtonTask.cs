/*
 * Task that shows a highlight image on a button. On enter the image is moved under the button if
 * it is not already there, then centered. The task succeeds at once, and Reset hides the image
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightButtonTask : ResettableTask {
    #region MEMBERS
    [SerializeField]
    private Button _button;

    [SerializeField]
    private Image _highlight;
    #endregion
    
    #region CALLBACKS
    protected override void OnEnter()
    {
        base.OnEnter();
        if(_highlight.transform.parent != _button.transform) {
            _highlight.transform.SetParent(_button.transform, false);
            _highlight.transform.localPosition = Vector3.zero;
            ((RectTransform)_highlight.transform).anchoredPosition = Vector2.zero;
        }
        _highlight.gameObject.SetActive(true);
    }

    protected override TaskResult OnUpdate()
    {
        return TaskResult.Success;
    }

    public override void Reset()
    {
        _highlight.gameObject.SetActive(false);
    }
    #endregion
}
