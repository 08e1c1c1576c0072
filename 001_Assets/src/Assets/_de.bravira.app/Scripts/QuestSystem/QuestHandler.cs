/*
 * Steps through the Quest components below this object as a chain linked by nextId, using popups,
 * a progress text event and polling. SetQuestActive picks a quest by id, and Continue moves it
 * through None, Starting, InProgress and Finished. It shows the start popup, whose callback is
 * Continue itself. LateUpdate waits for an in-progress quest's conditions to be met, then shows
 * the finish popup and, through Continue, moves to the next quest. When no quest matches an id, a
 * one-time news step saved in PlayerPrefs may take its place before the handler disables itself.
 */
using UnityEngine;

[AddComponentMenu("Brinoza/Plugins/Quest/QuestHandler")]
public class QuestHandler : MonoBehaviour {

	public Sprite iconProfessor;
	public bool skipCurrentQuest;

	private Quest[] quests;
	private int activeQuestIndex;
	protected Quest activeQuest;
    public string locaNewsMessage;
    public string keyNewsMessage;
    private bool newsShown;
    private int nextDay = -1;
    private string textForNextDay = string.Empty;
    public System.Action<string> onProgress = (string a) =>
    {
    };
    private bool waitingForPopup;

	public void Awake () {
        // The news step counts as already shown when either string is empty or its key is already
        // saved.
        newsShown = string.IsNullOrEmpty(keyNewsMessage) 
            || string.IsNullOrEmpty(locaNewsMessage)
            || PlayerPrefs.HasKey(keyNewsMessage);
		Quest[] qts = gameObject.GetComponentsInChildren<Quest> ();
		quests = new Quest[qts.Length];
		for (int i = 0; i < quests.Length; i++) {
			quests [i] = qts [i];
			// Every quest starts inactive; only the active one is switched on.
			quests [i].gameObject.SetActive (false);
		}
	}

	public virtual void SetQuestActive (int _id, QuestState _state) {
		Debug.Log ("active quest: " + _id + " state:" + _state);

		if (activeQuest != null) {
			activeQuest.gameObject.SetActive (false);
		}

		int index = -1;
		for (int i = 0; i < quests.Length; i++) {
			if (_id == quests [i].id) {
				index = i;
				break;
			}
		}

		// An id with no quest and pending news keeps the handler enabled with no active quest; the
		// next Continue then saves the news key and disables it.
		if (index == -1 && !newsShown)
        {
            activeQuest = null;
            this.enabled = true;
            onProgress(string.Empty);
            return;
        }

        if ( index == -1 ) {
			Debug.LogWarning ("quest id not found, was this the last quest?");
			activeQuest = null;
			this.enabled = false;
			Debug.LogWarning ("quest manager will be disabled now");
            onProgress(string.Empty);
            return;
		}

		activeQuestIndex = index;
		activeQuest = quests [activeQuestIndex];
		activeQuest.state = _state;
		activeQuest.gameObject.SetActive (true);

		// A quest that is already complete when activated is passed over at once, so a chain of
		// completed quests is skipped recursively.
		if (activeQuest.IsComplete ()) {
            AnalyticsHelper.TrackTutorialStep(activeQuest.nextId);
            SetQuestActive(activeQuest.nextId, QuestState.None);
        } else if( _state == QuestState.None ) {
			Continue ();
		}
	}

    public void Update()
    {
        // Delivers text held back until its day; -1 marks that nothing is pending.
        if( nextDay == Game.dayCycle.day )
        {
            onProgress(textForNextDay);
            nextDay = -1;
        }
    }

    public void LateUpdate () {
		// While the start popup is open, completion and skipping are not checked.
		if( waitingForPopup ) {
			return;
		}

		if (activeQuest == null) {
            if(newsShown)
            {
                Debug.Log("no quest!");
            }
            return;
		}

		// Only InProgress quests are checked, so conditions met during the start popup count once
		// Continue has moved the quest on.
		if (activeQuest.state == QuestState.InProgress && activeQuest.IsComplete ()) {
			Debug.Log ("quest complete: " + activeQuest);
			OnQuestComplete ();
			return;
		}

		if (this.skipCurrentQuest) {
			// Skipping runs whatever the current state still owes: from None, the start actions;
			// then OnSkip on every condition; then the finish actions unless already Finished; and
			// then the move to the next quest.
			QuestState state = activeQuest.state;
			if (state == QuestState.None) {
				activeQuest.ExecuteActions (QuestExecutionType.OnQuestStart);
				state = QuestState.Starting;
			}

			if (state == QuestState.Starting || state == QuestState.InProgress)
            {
                foreach (QuestCondition condition in activeQuest.conditions)
                {
                    condition.OnSkip();
                }
            }

			if (state != QuestState.Finished) {
				activeQuest.ExecuteActions (QuestExecutionType.OnQuestFinished);
			}
			this.NextQuest ();
            skipCurrentQuest = false;
		}
	}

    private void OnQuestComplete()
    {
        AnalyticsHelper.TrackTutorialStep(activeQuest.id);
        activeQuest.state = QuestState.Finished;
		// Without a finish text, the quest continues at once; otherwise the popup's callback calls
		// Continue, which sees Finished and moves on.
		if (LocalizationController.Instance.Exists (activeQuest.locaIdFinished) == false) {
			Debug.Log ("skip finish popup for quest (no loca id): " + activeQuest);
			Continue ();
		} else {
			UISystem.ShowPopup (PopupType.iconText, 
				LocalizationController.Instance.GetLocalizedValue(activeQuest.locaIdFinished), 
				iconProfessor, 
				Continue);

			SoundPlayer.Instance.Play (ESound.fanfare);
		}
	}

	public void Continue () {
		Continue (PopupRetval.undef);
	}

	public void Continue (PopupRetval _retval) {
		// Cleared first because this overload is also the popup callback.
		waitingForPopup = false;

		if (this.activeQuest == null) {
            if( !newsShown )
            {
                PlayerPrefs.SetInt(keyNewsMessage, 1);
                newsShown = true;
                this.enabled = false;
            }
            else
            {
                Debug.LogError("no quest!");
            }
            
            return;
        }

		string text = string.Empty;
		switch (activeQuest.state) {
		case QuestState.None:
			activeQuest.state = QuestState.Starting;
			// Start actions run after the state turns Starting, which ExecuteActions still
			// accepts.
			activeQuest.ExecuteActions (QuestExecutionType.OnQuestStart);
			UISystem.ShowPopup (PopupType.iconText, 
				LocalizationController.Instance.GetLocalizedValue(activeQuest.locaIdStart), 
				iconProfessor, 
				Continue);
			waitingForPopup = true;

			SoundPlayer.Instance.Play (ESound.tutorialStart);
			break;
		case QuestState.Starting:
			activeQuest.OnStartPopupShown ();
			activeQuest.state = QuestState.InProgress;
			text = LocalizationController.Instance.GetLocalizedValue(activeQuest.locaIdProgressShort);
			break;
		case QuestState.InProgress:
			text = LocalizationController.Instance.GetLocalizedValue(activeQuest.locaIdProgressShort);
			break;
		case QuestState.Finished:
			activeQuest.ExecuteActions (QuestExecutionType.OnQuestFinished);
			this.NextQuest ();
			break;
		}

		// Hint text waits for the quest's day: with dayForMessage 3 on day 1, the text is stored
		// for day 3 and an empty string is sent now.
		if (this.activeQuest == null) {
            textForNextDay = string.Empty;
			onProgress (string.Empty);
		}
        else if(Game.dayCycle.day >= activeQuest.dayForMessage)
        {
            onProgress(text);
        }
		else
		{
			nextDay = activeQuest.dayForMessage;
			textForNextDay = text;
			onProgress (string.Empty);
		}

	}

	protected virtual void NextQuest () {
		SetQuestActive (activeQuest.nextId, QuestState.None);
	}
		
	public Quest GetActiveQuest () {
		return activeQuest;
	}

}
