/*
 * Drives the screens as states, each a list of UI groups. SetState replaces the state, or with the
 * additive style pushes the state it leaves onto a stack that RevertAdditiveState pops. Apply
 * hides the shown groups that neither the new state nor a stacked state holds, then shows the new
 * state's groups. `current` lags behind `applied` until every animated group has reported through
 * OnGroupHidden, which IsTransitionActive reflects. Escape goes to the popup manager first, then
 * to the visible groups from last to first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UISystem : MonoBehaviour
{
	public UIStateData[]	states;
	public UIStateID		startState;			// the start menu's state
	public PopupManager		popupManager;
	public Image			dragItemImage;		// the dragged item; its text is a child of it
	public Text				dragItemText;

	static UISystem			instance;

	/// <summary>
	/// The state whose switch has finished; it becomes applied once no animated group is still
	/// hiding.
	/// </summary>
	static UIStateData		current		= NoState();
	/// <summary>
	/// The state requested last; SetState sets it at once, even when a crossfade delays Apply.
	/// </summary>
	static UIStateData		next		= current;
	static UIStateData		applied		= current;	// the state whose groups were shown last
	/// <summary>
	/// States left by an additive SetState, newest last; IsVisible keeps their groups shown.
	/// </summary>
	static List<UIStateData>	additiveStack	= new List<UIStateData>();
	static List<UIGroup>	shownGroups		= new List<UIGroup>();
	/// <summary>
	/// Hidden groups whose animator is still running; the switch waits for them.
	/// </summary>
	static List<UIGroup>	hidingGroups	= new List<UIGroup>();

	public static PopupManager popup { get { return instance.popupManager; } }
	public static UIStateData currentState { get { return current; } }
	public static UIStateData nextState { get { return next; } }

	void Awake()
	{
		instance = this;
		current = next = applied = NoState();
		additiveStack.Clear();
		shownGroups.Clear();
		hidingGroups.Clear();
	}

	void Start()
	{
		// after Game.Awake: groups read the game's managers in Init
		UIGroup[] groups = GetComponentsInChildren<UIGroup>(true);
		for(int i = 0; i < groups.Length; i++)
			groups[i].Init();

		SetState(startState);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) == false)
			return;

		if(popupManager.OnBack())
			return;

		// Latest group first; the first group that handles back ends the search.
		for(int i = current.visibleGroups.Length - 1; i >= 0; i--)
		{
			if(current.visibleGroups[i].OnBack())
				return;
		}
	}

	//------------------------------------------------------------
	// States
	//------------------------------------------------------------

	public static void SetState(UIStateID _id, UIStateStyle _style = UIStateStyle.standard)
	{
		UIStateData state = FindState(_id);
		if(state == null)
			return;

		// Additive remembers the state being left so RevertAdditiveState can return to it; any
		// other style drops the whole stack.
		if(_style == UIStateStyle.additive)
			additiveStack.Add(next);
		else
			additiveStack.Clear();

		next = state;

		// With a crossfade the groups change only when the overlay calls back, while next already
		// holds the new state.
		if(_style == UIStateStyle.crossfade)
			OverlaySwitcher.Switch(OverlayType.standard, () => Apply(state, false), () => { });
		else
			Apply(state, false);
	}

	public static void RevertAdditiveState(UIStateID _id, bool _instant = false)
	{
		// Only the state on top can be reverted: any other id, or an empty stack, does nothing.
		if(additiveStack.Count == 0 || next.id != _id)
			return;

		next = additiveStack[additiveStack.Count - 1];
		additiveStack.RemoveAt(additiveStack.Count - 1);
		Apply(next, _instant);
	}

	public static bool IsTransitionActive()
	{
		// True from a state request until its groups have finished hiding, and while an overlay
		// switch runs.
		return current != next || OverlaySwitcher.transitionActive;
	}

	public static void OnGroupHidden(UIGroup _group, bool _initialization)
	{
		// The last animated group to finish hiding completes the switch; a group not waited for
		// changes nothing.
		if(hidingGroups.Remove(_group) && hidingGroups.Count == 0)
			current = applied;
	}

	// hides the shown groups the state and the states below it don't hold, shows the state's groups
	static void Apply(UIStateData _state, bool _instant)
	{
		// Read before the switch completes, so groups are told the state they are leaving.
		UIStateID lastState = current.id;
		applied = _state;

		// Backwards because shown groups are removed during the walk.
		for(int i = shownGroups.Count - 1; i >= 0; i--)
		{
			UIGroup group = shownGroups[i];
			if(IsVisible(group))
				continue;

			shownGroups.RemoveAt(i);
			group.Show(false, _state.id, lastState, _instant);
			// Only animated groups are waited for; a group without an animator counts as hidden at
			// once.
			if(group.animator != null)
				hidingGroups.Add(group);
		}

		for(int i = 0; i < _state.visibleGroups.Length; i++)
		{
			UIGroup group = _state.visibleGroups[i];
			// A group shown again while it is hiding leaves the wait list, so it can't hold up the
			// switch.
			hidingGroups.Remove(group);
			// Showing always animates: _instant only affects hiding.
			group.Show(true, _state.id, lastState, false);
			if(shownGroups.Contains(group) == false)
				shownGroups.Add(group);
		}

		// No animated hides, so the switch completes within this call.
		if(hidingGroups.Count == 0)
			current = applied;
	}

	static bool IsVisible(UIGroup _group)
	{
		if(applied.Contains(_group))
			return true;

		for(int i = 0; i < additiveStack.Count; i++)
		{
			if(additiveStack[i].Contains(_group))
				return true;
		}

		return false;
	}

	static UIStateData NoState()
	{
		return new UIStateData() { id = UIStateID.undef, visibleGroups = new UIGroup[0] };
	}

	static UIStateData FindState(UIStateID _id)
	{
		for(int i = 0; i < instance.states.Length; i++)
		{
			if(instance.states[i].id == _id)
				return instance.states[i];
		}

		// SetState and its callers go on without switching after this error.
		Debug.LogError("UISystem - state not found: " + _id.ToString());
		return null;
	}

	//------------------------------------------------------------
	// Popups
	//------------------------------------------------------------

	public static void ShowPopup(PopupType _type, string _text = "", Action<PopupRetval> _callback = null)
	{
		ShowPopup(_type, new string[] { _text }, new Sprite[0], _callback);
	}

	public static void ShowPopup(PopupType _type, string _text, Sprite _sprite, Action<PopupRetval> _callback)
	{
		ShowPopup(_type, new string[] { _text }, new Sprite[] { _sprite }, _callback);
	}

	public static void ShowPopup(PopupType _type, string _text, Sprite[] _sprites, Action<PopupRetval> _callback)
	{
		ShowPopup(_type, new string[] { _text }, _sprites, _callback);
	}

	public static void ShowPopup(PopupType _type, string[] _texts, Sprite _sprite, Action<PopupRetval> _callback)
	{
		ShowPopup(_type, _texts, new Sprite[] { _sprite }, _callback);
	}

	public static void ShowPopup(PopupType _type, string[] _texts, Sprite[] _sprites, Action<PopupRetval> _callback)
	{
		instance.popupManager.Show(_type, _texts, _sprites, _callback);
	}

	//------------------------------------------------------------
	// Drag item
	//------------------------------------------------------------

	public static void SetDragItemData(Sprite _sprite, string _text = "")
	{
		instance.dragItemImage.sprite = _sprite;
		instance.dragItemText.text = _text;
	}

	public static void ShowDragItem(bool _show, Vector3 _pos)
	{
		instance.dragItemImage.gameObject.SetActive(_show);
		instance.dragItemImage.transform.position = _pos;
	}
}
