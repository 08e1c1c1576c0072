/*
 * Defines one quest step as a clickable component whose sibling QuestCondition and QuestAction
 * components are gathered in Awake. Completion is judged by the enabled conditions. Actions run in
 * groups by execution type when the quest handler asks. Clicks and the start popup can fulfil
 * matching condition components on the same object.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[AddComponentMenu("Brinoza/Plugins/Quest/Quest")]
public class Quest : ClickTarget {
	public int id;
	public int nextId;
	public QuestState state;
	public GameObject target; // reference to GameObject which will be marked as target as long this quest has been started

	public IClickTarget AllowedClickTarget;
	public AnimalTargetType AllowedItemType;

	public bool DisallowLeavingBox;

	[HideInInspector] public QuestCondition[] conditions;
	[HideInInspector] public QuestAction[] actions;

	[HideInInspector] public string locaIdStart; // localization id shown when this quest is starting
	[HideInInspector] public string locaIdProgress; // localization id shown during quest is in progress
	[HideInInspector] public string locaIdFinished; // localization id shown when this quest is finished
	[HideInInspector] public string locaIdProgressShort; // localization id shown during quest is in progress (tutorial popup)
	public int dayForMessage = 1;

	public void Awake () {
		// The ids are built from the quest id: id 7 gives TUT_START_07, Q7_PROGRESS, Q7_FINISHED
		// and TUT_HINT_07, and ids above 99 keep all their digits.
		locaIdStart = string.Format ("TUT_START_{0:00}", id);
		locaIdProgress = "Q" + id + "_PROGRESS";
		locaIdFinished = "Q" + id + "_FINISHED";
		locaIdProgressShort = string.Format ("TUT_HINT_{0:00}", id);
		// get quest conditions
		Component[] conds = gameObject.GetComponents (typeof(QuestCondition));
		conditions = new QuestCondition[conds.Length];
		for (int i = 0; i < conditions.Length; i++) {
			Debug.Log ("found quest condition: " + conds[i]);
			QuestCondition cond = (QuestCondition)conds [i];
			// Each condition gets its start hook here in Awake.
			cond.OnQuestStart ();
			conditions [i] = cond;
		}
		// get quest actions
		Component[] acts = gameObject.GetComponents (typeof(QuestAction));
		actions = new QuestAction[acts.Length];
		for (int i = 0; i < actions.Length; i++) {
			actions [i] = (QuestAction)acts [i];
		}
	}

	public bool IsComplete () {
		int fulfilled = 0;
		int required = 0;
		// Disabled conditions are skipped; with none enabled, 0 equals 0 and the quest counts as
		// complete.
		for (int i = 0; i < conditions.Length; i++) {
			if( conditions[i].enabled == false )
				continue;
			required++;
			if( conditions[i].IsFulfilled() )
				fulfilled++;
		}
		return (fulfilled == required);
	}

	public void ExecuteActions (QuestExecutionType _execType) {
		Debug.Log ("exec " + _execType + " actions for quest: " + this + " (id=" + id + ")");
		// Start actions run only while the quest is still None or Starting.
		if (_execType == QuestExecutionType.OnQuestStart && (this.state == QuestState.InProgress || this.state == QuestState.Finished)) {
			Debug.LogWarning ("skipping quest start actions becuase quest is not starting anymore");
			return;
		}
		foreach (QuestAction act in actions) {
			if( act.enabled == false )
				continue;
			if (act.executionType == _execType) {
				act.Execute ();
			}
		}
	}

	public override bool OnClick (IClickable _clickable) {
		// A click the base class rejects does not fulfil the click condition.
		if (base.OnClick (_clickable) == false) {
			return false;
		}

		ConditionClickObject condClick = GetComponent<ConditionClickObject> ();
		if (condClick != null) {
			condClick.Fulfill ();
		}

		return true;
	}

	public void OnStartPopupShown () {
		ConditionShowStartPopup condShowStartPopup = GetComponent<ConditionShowStartPopup>();
		if( condShowStartPopup != null )
			condShowStartPopup.Complete = true;
	}

}
