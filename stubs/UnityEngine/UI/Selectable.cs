// Stand-in for UnityEngine.UI.Selectable, Button and Slider: interactable controls. The player presses a button
// with Press(), which calls onClick only when the button is active, enabled and interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public struct SpriteState
	{
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public SpriteState spriteState;

		public Image image
		{
			get { return targetGraphic as Image; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// stand-in hook: a click on this button
		public void Press()
		{
			if (isActiveAndEnabled && interactable)
			{
				onClick.Invoke();
			}
		}
	}

	public class Slider : Selectable
	{
		public float minValue;
		public float maxValue = 1f;
		float m_Value;

		/// <summary>
		/// Unlike Unity's Slider, setting the value here raises no onValueChanged.
		/// </summary>
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}
