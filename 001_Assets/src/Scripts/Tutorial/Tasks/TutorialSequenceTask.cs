/*
 * Runs its child tasks one after another as a single tutorial step. OnInitialize gathers the
 * children into _items. OnEnter shows the GameObject and enters the first child. Each OnUpdate
 * drives the current child; when that child succeeds, it is left and the next one is entered, and
 * OnLeave leaves the current child and hides the GameObject. The position is mirrored into
 * SaveData.currentData.tutorialQuestStep and reset to zero after the last child finishes. Children
 * before _skipToIndex that implement ISkippableTask and report ShouldBeSkipped are passed over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSequenceTask : AbstractTask
{
	[SerializeField]
	protected NWOTutorial _tutorial;

	/// <summary>
	/// Position of the current child in _items; it equals _items.Count once every child is done.
	/// </summary>
	protected int _index;

	/// <summary>
	/// Children with a lower index may be skipped; the value is cleared to zero once it is reached.
	/// </summary>
	protected int _skipToIndex;

	protected List<AbstractTask> _items = new List<AbstractTask>();

	protected override void OnInitialize()
	{
		base.OnInitialize();
		this._index = 0;
		this.GetChildTasks(this._items);
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		base.gameObject.SetActive(true);
		this._index = 0;
		this._skipToIndex = 0;
		if (this._skipToIndex == 0)
		{
			if (this._index < this._items.Count)
			{
				this._items[this._index].EnterState();
			}
			SaveData.currentData.tutorialQuestStep = this._index;
		}
		else
		{
			while (this._index < this._items.Count)
			{
				AbstractTask abstractTask = this._items[this._index];
				ISkippableTask skippableTask = abstractTask as ISkippableTask;
				if (!this.ShouldSkippableBeSkipped(skippableTask))
				{
					SaveData.currentData.tutorialQuestStep = this._index;
					abstractTask.EnterState();
					return;
				}
				this._index++;
			}
		}
	}

	protected override void OnLeave()
	{
		base.OnLeave();
		// The bounds check is needed because _index ends at _items.Count after the last child,
		// which OnUpdate has already left.
		if (this._index < this._items.Count)
		{
			this._items[this._index].LeaveState();
		}
		base.gameObject.SetActive(false);
	}

	protected override TaskResult OnUpdate()
	{
		if (this._items.Count == 0)
		{
			return TaskResult.Success;
		}
		if (this._index >= this._items.Count)
		{
			return TaskResult.Success;
		}
		AbstractTask abstractTask = this._items[this._index];
		TaskResult taskResult = abstractTask.UpdateState();
		if (taskResult == TaskResult.Success)
		{
			abstractTask.LeaveState();
			// Past _skipToIndex no skipping applies, so the next child is entered directly. With
			// three children and _skipToIndex 0, success at index 0 enters index 1. Success at
			// index 2 falls through to the loop below, which finds no further children.
			if (this._index + 1 >= this._skipToIndex && this._index + 1 < this._items.Count)
			{
				this._index++;
				SaveData.currentData.tutorialQuestStep = this._index;
				this._items[this._index].EnterState();
				return TaskResult.Running;
			}
			while (++this._index < this._items.Count)
			{
				abstractTask = this._items[this._index];
				ISkippableTask skippableTask = abstractTask as ISkippableTask;
				if (!this.ShouldSkippableBeSkipped(skippableTask))
				{
					SaveData.currentData.tutorialQuestStep = this._index;
					abstractTask.EnterState();
					return TaskResult.Running;
				}
			}
			// The sequence is finished, so the saved step goes back to zero.
			SaveData.currentData.tutorialQuestStep = 0;
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}

	private bool ShouldSkippableBeSkipped(ISkippableTask skippable)
	{
		// Once the skip point is reached, nothing more is skipped and the skip point is cleared.
		if (this._index >= this._skipToIndex)
		{
			this._skipToIndex = 0;
			return false;
		}
		// Before the skip point, only children that implement ISkippableTask and report
		// ShouldBeSkipped are passed over; any other child ends the skipping.
		return !(skippable == null) && skippable.ShouldBeSkipped;
	}

	private void Start()
	{
		// Starts hidden until OnEnter activates it.
		base.gameObject.SetActive(false);
	}
}
