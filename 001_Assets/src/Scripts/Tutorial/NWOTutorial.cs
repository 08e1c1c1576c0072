using System;
using UnityEngine;

/// <summary>
/// New Tutorial
/// </summary>
public class NWOTutorial : MonoBehaviour
{
	/// <summary>
	/// Variable that configures what object should be used
	/// </summary>
	[HideInInspector]
	public AnimalTargetType	AllowedItemType = AnimalTargetType.Door;

	/// <summary>
	/// Variable that configures what object the player should click on
	/// </summary>
	[HideInInspector]
	public IClickTarget		AllowedClickTarget = null;

	/// <summary>
	/// Buttons can be disabled from tutorial
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Button[]	_buttonReferences;

	/// <summary>
	/// The id where the box becomes available
	/// </summary>
	public int 				questIDBoxEnabled;

	/// <summary>
	/// The id where the click becomes available
	/// </summary>
	public int questIdClickEnabled;

	/// <summary>
	/// The id where the day end becomes available
	/// </summary>
	public int questIdEndDayEnabled;

	/// <summary>
	/// The id where all items become available
	/// </summary>
	public int questIdAllItemsEnabled;

	/// <summary>
	/// The id where the prof becomes available
	/// </summary>
	public int questIdProfEnabled;

	/// <summary>
	/// Hide the leave button
	/// </summary>
	[HideInInspector]
	public bool				IsLeaveButtonActive = true;

	/// <summary>
	/// This bool will stop all mouse click events
	/// </summary>
	[HideInInspector]
	public bool				DisallowAllClickTargets = true;

	/// <summary>
	/// Enable End Day Button
	/// </summary>
	[HideInInspector]
	public bool				IsEndDayEnabled
	{
		get
		{
			// Outside the tutorial the end-day button is always allowed. The stored flag applies
			// only while active.
			if(!IsActive)
			{
				return true;
			}
			else
			{
				return _isEndDayEnabled;
			}
		}
		set
		{
			_isEndDayEnabled = value;
		}
	}

	/// <summary>
	/// Variable that configures if we can drop items on the inspection shelf
	/// </summary>
	[HideInInspector]
	public bool				CanDropOnShelf
	{
		get
		{
			// Outside the tutorial dropping on the shelf is always allowed. The stored flag
			// applies only while active.
			if(!IsActive)
			{
				return true;
			}
			else
			{
				return _canDropOnShelf;
			}
		}
		set
		{
			_canDropOnShelf = value;
		}
	}

	/// <summary>
	/// Status of the tutorial
	/// </summary>
	[HideInInspector]
	private bool			_isActive;
	public bool				IsActive
	{
		get
		{
			return _isActive;
		}
	}

	/// <summary>
	/// The sequencer reference
	/// </summary>
	[SerializeField]
	private SequencerWithStartIndex	_sequencer;

	/// <summary>
	/// The sequencer reference that is used to setup everything
	/// </summary>
	[SerializeField]
	private Sequencer				_setupSequencer;

	/// <summary>
	/// The sequencer reference that is used to cleanup everything
	/// </summary>
	[SerializeField]
	private Sequencer				_cleanupSequencer;

	/// <summary>
	/// The buyable deco id
	/// </summary>
	public string					BuyableDecoID;

	/// <summary>
	/// The end day bool is stored here
	/// </summary>
	private bool					_isEndDayEnabled;

	/// <summary>
	/// Internal bool to know if we should start the sequencer
	/// </summary>
	private bool					_startSequencer;

	/// <summary>
	/// internal bool to see if we allow to drop on the shelf
	/// </summary>
	private bool 					_canDropOnShelf;

	/// <summary>
	/// Sets up all default values.
	/// This is called at the start and when the tutorial end
	/// </summary>
	private void			SetDefaultValues()
	{
		IsLeaveButtonActive			= true;
		AllowedItemType				= AnimalTargetType.Door;
		AllowedClickTarget			= null;
		_isActive					= false;
		DisallowAllClickTargets		= true;
		// These go through the setters, so the stored flags are cleared even though the getters
		// report true while inactive.
		IsEndDayEnabled				= false;
		CanDropOnShelf				= false;
		_startSequencer				= false;
	}

	/// <summary>
	/// Do the tutorial end and cleanup
	/// </summary>
	public void				CleanUp()
	{
		// Both sequencers are stopped before resetting. The cleanup sequencer is then played, and
		// Update drives it until it succeeds.
		_sequencer.Stop();
		_setupSequencer.Stop();
		SetDefaultValues();
		_cleanupSequencer.Play();
		//Re-enable all disabled buttons
		for(int i = 0; i < _buttonReferences.Length; i++)
		{
			_buttonReferences[i].interactable = true;
		}
	}

	public void				Finish()
	{
		_isActive = false;
		CleanUp();
		// The game is notified only after cleanup has reset every tutorial flag.
		Game.OnTutorialEnd();
	}

	/// <summary>
	/// Use this function to start the tutorial.
	/// The setup sequencer will be called to set all configurations for the current tutorial state
	/// </summary>
	/// <param name="_id">Current quest ID</param>
	/// <param name="_state">Current quest state</param>
	public void 		SetQuestActive(int _id, QuestState _state, int step)
	{
		// Quest id 999 is ignored, and nothing is set up for it.
		if(_id == 999)
		{
			return;
		}
		//Stop any cleanup sequence and play the setup sequence
		_cleanupSequencer.Stop();
		_setupSequencer.Play();

		//Set tutorial now to active
		_isActive = true;

		UpdateQuestID(_id);
		_sequencer.SetStartIndex(_id);
		// The main sequencer is played from Update only after setup has left its state.
		_startSequencer = true;

	}

	/// <summary>
	/// Call this to update the quest id
	/// </summary>
	public void		UpdateQuestID(int id)
	{
		// Quest state is always reset to None here, whatever state the caller passed.
		SaveData.currentData.tutorialQuestId = id;
		SaveData.currentData.tutorialQuestState = QuestState.None;
		//Enable the end day button when we are at id 17
		if(id == 17)
		{
			// Only quest id 17 exactly turns it on. Any other id, higher ones too, turns it off
			// again.
			IsEndDayEnabled = true;
		}
		else
		{
			IsEndDayEnabled = false;
		}
		//Make all items visible once the quest id is reached
		if(id >= questIdAllItemsEnabled)
		{
			// Runs on every update at or past the threshold, not only the first time it is
			// reached.
			Game.UpdateInventoryItems(false);
		}
	}

	/// <summary>
	/// Returns true when all items should be active
	/// </summary>
	/// <returns><c>true</c> if this instance are all items active; otherwise, <c>false</c>.</returns>
	public bool		AreAllItemsActive()
	{
		return (SaveData.currentData.tutorialQuestId >= questIdAllItemsEnabled);
	}

	/// <summary>
	/// Returns true when we are not in tutorial or a clicked type is allowed
	/// </summary>
	/// <returns><c>true</c>, if click target allowed was ised, <c>false</c> otherwise.</returns>
	public bool IsClickTargetAllowed(IClickTarget target)
	{
		// While active, DisallowAllClickTargets overrides every other rule, the box exception
		// included.
		if(IsActive && DisallowAllClickTargets)
		{
			return false;
		}
		// Otherwise a null target or no configured target allows the click. So does any AnimalBox
		// once questIDBoxEnabled is reached.
		if(!IsActive || target == null || AllowedClickTarget == null || (questIDBoxEnabled <= SaveData.currentData.tutorialQuestId && target as AnimalBox != null))
		{
			return true;
		}
		return AllowedClickTarget == target;
	}

	/// <summary>
	/// Returns true when the given items should be allowed to be picked up
	/// </summary>
	/// <returns><c>true</c>, if item type allowed was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool IsItemTypeAllowed(AnimalTargetType type)
	{
		// undef means any item type may be picked up.
		if(!IsActive || AllowedItemType == AnimalTargetType.undef)
		{
			return true;
		}
		return AllowedItemType == type;
	}

	/// <summary>
	/// Return true to allow leaving the box
	/// </summary>
	/// <returns><c>true</c>, if leave box was caned ised, <c>false</c> otherwise.</returns>
	public bool		CanLeaveBox()
	{
		if(!IsActive)
		{
			return true;
		}
		return IsLeaveButtonActive;
	}

	/// <summary>
	/// Our update function
	/// </summary>
	void				Update()
	{
		// Setup and cleanup each run until they succeed. While either one runs, the main sequencer
		// is neither started nor updated.
		if(_setupSequencer.IsInState)
		{
			TaskResult result = _setupSequencer.UpdateState();
			if(result == TaskResult.Success)
			{
				// Only success leaves the state. Any other result keeps it updating on the next
				// frame.
				_setupSequencer.LeaveState();
			}
			return;
		}

		if(_cleanupSequencer.IsInState)
		{
			TaskResult result = _cleanupSequencer.UpdateState();
			if(result == TaskResult.Success)
			{
				_cleanupSequencer.LeaveState();
			}
			return;
		}

		if(_startSequencer)
		{
			_startSequencer = false;
			_sequencer.Play();
		}
		//Return if we are not active
		if(!_isActive)
		{
			return;
		}

		// The main sequencer's result is not checked here.
		_sequencer.UpdateState();
	}

	/// <summary>
	/// Callback function for Unity
	/// </summary>
	void				Awake()
	{
		// The tutorial stays inactive until SetQuestActive is called.
		SetDefaultValues();
	}
}
