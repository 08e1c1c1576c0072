/*
 * Extends Notifier so that a positive count also swaps the button's normal, pressed and
 * highlighted sprites to a highlighted set. Awake records the original sprites, and any other
 * count restores them. The target graphic must be an Image.
 */
using UnityEngine.UI;
using UnityEngine;

public class NotifierWithButtonStateChange : Notifier
{
    [SerializeField]
    private Button _target;
    [SerializeField]
    private Sprite _highlighted;
    [SerializeField]
    private Sprite _highlightedPressed;
    [SerializeField]
    private Sprite _highlightedHighlighted;

    private Sprite _normal;
    private Sprite _normalPressed;
    private Sprite _normalHighlight;

    private Image  _targetGraphic;

    void Awake() 
    {
        _targetGraphic = _target.targetGraphic as Image;

        _normal = _targetGraphic.sprite;
        _normalPressed = _target.spriteState.pressedSprite;
        _normalHighlight = _target.spriteState.highlightedSprite;
    }

    public override void SetValue (int count)
    {
        base.SetValue (count);

        if (count > 0)
        {
            _targetGraphic.sprite = _highlighted;
            // SpriteState is a struct, so the edited copy has to be assigned back to take effect.
            var state = _target.spriteState;
            state.pressedSprite = _highlightedPressed;
            state.highlightedSprite = _highlightedHighlighted;
            _target.spriteState = state;
        }
        else
        {
            _targetGraphic.sprite = _normal;
            var state = _target.spriteState;
            state.pressedSprite = _normalPressed;
            state.highlightedSprite = _normalHighlight;
            _target.spriteState = state;
        }
    }
}
