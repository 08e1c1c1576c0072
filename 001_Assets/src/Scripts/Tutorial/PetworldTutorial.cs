using UnityEngine;

//! Controller for the tutorial
/*! Shows the tutorial and controls the objects/actions based on the current quest. */
public class PetworldTutorial : QuestHandler
{
  /// <summary>
/// The id where the box becomes available
/// </summary>
  public int questIDBoxEnabled;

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

  public const int lastQuest = 22;

  /// <summary>
  /// Localization id for the current text to show
  /// </summary>
  private string locaId;

  public override void SetQuestActive(int _id, QuestState _state)
  {
    // The id and state are saved before the base call changes activeQuest.
    SaveData.currentData.tutorialQuestId = _id;
    SaveData.currentData.tutorialQuestState = _state;
    base.SetQuestActive(_id, _state);
    //set tut target
    IngameUI.SetTutorialTarget(activeQuest != null ? activeQuest.target : null);
    // Repeats on every activation at or past the threshold.
    if (_id >= questIdAllItemsEnabled)
    {
      Game.UpdateInventoryItems(false);
    }
    // A missing quest, or any id from lastQuest on, ends the tutorial.
    if (activeQuest == null || activeQuest.id >= lastQuest)
    {
      Game.OnTutorialEnd();
    }
  }

  protected override void NextQuest()
  {
    base.NextQuest();
    // Saves after every advance, so quest progress survives a restart.
    SaveData.Save();
  }

  public void OnContinue(EventInfo _info)
  {
    Continue();
  }

  public bool AreAllItemsActive()
  {
    return SaveData.currentData.tutorialQuestId >= questIdAllItemsEnabled;
  }

  public bool IsActive()
  {
    // Matches the end test in SetQuestActive: ids at or past lastQuest count as inactive.
    return activeQuest != null && activeQuest.id < lastQuest;
  }

  //Allows or disables an item pickup while in tutorial
  public bool IsClickTargetAllowed(IClickTarget target)
  {
    // No active quest, no target, or no configured target allows every click.
    if (activeQuest == null || target == null || activeQuest.AllowedClickTarget == null)
    {
      return true;
    }
    return activeQuest.AllowedClickTarget == target;
  }

  public bool IsItemTypeAllowed(AnimalTargetType type)
  {
    // Without an active quest, or with undef configured, any item type may be picked up.
    if (activeQuest == null || activeQuest.AllowedItemType == AnimalTargetType.undef)
    {
      return true;
    }

    return activeQuest.AllowedItemType == type;
  }

  public bool CanLeaveBox()
  {
    if (activeQuest == null)
    {
      return true;
    }
    // Without an active quest leaving the box is always allowed.
    return !activeQuest.DisallowLeavingBox;
  }
}
