/*
 * Drives the adoption screen, which pairs the current visitor of the day cycle's current set with
 * the animal in the selected box. Opening the screen builds the visitor panel and hides the
 * previous or next button at either end of the set. While the screen is visible, Update re-runs
 * SetBox whenever AnimalBox.selected changes, so the animal panel follows the selection. Accepting
 * scores the match, pays stars, counts daily results and on success removes both animal and
 * visitor, while denying removes the visitor. Every exit goes through OnClose, which picks the
 * next UI state from whatever is still selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AnimalAdoption : UIGroup
{
    /// <summary>
    /// Popup callback for a successful match when this visitor has no earlier failed match; it is
    /// handed to UISystem.ShowPopup.
    /// </summary>
    public static Action<PopupRetval> AdoptionInstantSuccess;
    /// <summary>
    /// Popup callback used instead when an earlier failed match set this visitor's FailedAdoption
    /// flag.
    /// </summary>
    public static Action<PopupRetval> AdoptionSuccessAfterFail;

	/// <summary>
	/// Set in Init; the static SetBox and the isActive property go through it, so Init must have
	/// run first.
	/// </summary>
	public static AnimalAdoption instance { get; protected set; }
    public bool isActive { get { return instance.active; } }
    public AnimalAdoptionProperties Properties;

    public GameObject objNpc;
    public GameObject objAnimal;
    public Image imgNpc;
    public Text txtNpcInfo;
    public Text txtNpcDescription;
    public Button Next;
    public Button Previous;
    public Image imgAnimal;
    public Text txtAnimalInfo;
    public Slider sliderAnimal;


    /// <summary>
    /// Visitor on screen, refreshed from the day cycle's current set by SetUpUI.
    /// </summary>
    Npc curNpc;
    Animal curAnimal;
    /// <summary>
    /// Box last passed to SetBox; Update compares it with AnimalBox.selected to notice a new
    /// selection.
    /// </summary>
    AnimalBox curBox;
    /// <summary>
    /// True while an animal is shown; it also drives the animator's full flag.
    /// </summary>
    bool animalMode;
    public float matchingRandomFactor = 0.2f;
    public float maxLikelihood = 0.95f;
    /// <summary>
    /// Stars paid through UICoins.AddCoins for each successful match.
    /// </summary>
    public int starsPerSuccessfulMatch = 1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Polls the selection every frame while visible, so picking another box refreshes the
            // animal panel without reopening the screen.
            if (curBox != AnimalBox.selected)
            {
                SetBox(AnimalBox.selected);
            }
        }
    }

    public override void Init()
    {
        instance = this;

        base.Init();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
        if (_show)
        {
            // The panels are filled before the base show runs, so the group appears with the
            // current visitor.
            SetUpUI();
        }

        base.Show(_show, _newState, _lastState, _instant);
    }

    void SetUpUI()
    {
        objNpc.SetActive(true);
        curNpc = Game.dayCycle.CurrentSet.GetCurrentNPC();

        // At either end of the set, the matching navigation button is hidden, so nothing can be
        // clicked past the first or last visitor.
        if (Game.dayCycle.CurrentSet.IsAtFirstNPC) {
            Previous.gameObject.SetActive(false);
        }
        else 
        {
            Previous.gameObject.SetActive(true);
        }

        if (Game.dayCycle.CurrentSet.IsAtLastNPC) {
            Next.gameObject.SetActive(false);
        } 
        else 
        {
            Next.gameObject.SetActive(true);
        }

        txtNpcDescription.text = LocalizationController.Instance.GetLocalizedValue(curNpc.GetStoryLocaId());
        imgNpc.sprite = curNpc.image;

        SetBox(AnimalBox.selected);
    }

    /// <summary>
    /// Reads the animal from AnimalBox.selected, not from _box; _box is only stored in curBox for
    /// Update's change check. With no selected box, or an empty box, the animal panel is hidden and
    /// the animator's full flag is cleared.
    /// </summary>
    public static void SetBox(AnimalBox _box)
    {
        instance.curAnimal = (AnimalBox.selected == null ? null : AnimalBox.selected.animal);
        instance.animalMode = (instance.curAnimal != null);

        instance.objAnimal.SetActive(instance.animalMode);
        instance.animator.SetBool("full", instance.animalMode);

        if (instance.animalMode)
        {
            instance.objAnimal.SetActive(true);
            // The slider shows overallAnimalCondition unscaled, the same value CalculateMatching
            // compares with the minimum condition.
            instance.sliderAnimal.value = instance.curAnimal.props.overallAnimalCondition;
			instance.txtAnimalInfo.text = LocalizationController.Instance.GetLocalizedValue(instance.curAnimal.props.nameLocaId) +  "\n" + LocalizationController.Instance.GetLocalizedValue("PROPS_AGE") + ": " + instance.curAnimal.props.age.ToString();
			instance.imgAnimal.sprite = instance.curAnimal.image;
        }
        else
        {
            instance.objAnimal.SetActive(false);
        }

        instance.curBox = _box;
    }

    public override void OnButton(string _id)
    {
        base.OnButton(_id);

        if (_id.Equals("deny"))
        {
            // Nothing is denied once the set is completed.
            if (Game.dayCycle.CurrentSet.Completed)
                return;

            Game.dayCycle.RemoveNpc();
            AnalyticsHelper.TrackAdoptionDeny(curNpc);
            // Removing the visitor may complete the set; in that case the screen closes, otherwise
            // it is rebuilt for whichever visitor is now current.
            if (Game.dayCycle.CurrentSet.Completed)
            {
                OnClose();
            }
            else
            {
                SetUpUI();
            }
                
        }
        else if (_id.Equals("accept"))
        {
            // CalculateMatching works on curNpc and curAnimal as last set by SetUpUI and SetBox.
            CalculateMatching();
            OnClose();
        }
        else if (_id.Equals("close"))
        {
            OnClose();
        }
    }

    /// <summary>
    /// Returns to the most specific view still selected: the box view first, then the shelf, else
    /// the main in-game state.
    /// </summary>
    public void OnClose()
    {
        if (AnimalBox.selected != null)
        {
            UISystem.SetState(UIStateID.box, UIStateStyle.crossfade);
        }
        else if (Shelf.currentSelected != null)
        {
            UISystem.SetState(UIStateID.shelf, UIStateStyle.crossfade);
        }
        else
        {
            UISystem.SetState(UIStateID.ingame, UIStateStyle.crossfade);
        }
            
    }

    /// <summary>
    /// Decides the match in two steps: the animal's type must appear in the visitor's
    /// wantedAnimals, and then its overallAnimalCondition must reach the minimum from Properties,
    /// or 0.7 when no Properties asset is assigned. With that fallback, a wanted animal at
    /// condition 0.65 gives badAnimalCondition, while one at 0.7 succeeds. Success pays stars,
    /// counts the daily success, fires achievements and removes animal and visitor; failure marks
    /// the visitor, counts the daily failure and resets the streak.
    /// </summary>
    public void CalculateMatching()
    {
        bool animalWanted = false;

        // The loop keeps going after a hit, so a type listed twice just sets the flag again.
        for (int i = 0; i < curNpc.wantedAnimals.Length; i++)
        {
            if (curNpc.wantedAnimals[i] == curAnimal.props.properties.animalType)
            {
                animalWanted = true;
            }
        }

        NpcMatchingResult result = NpcMatchingResult.success;


        if (!animalWanted)
        {
            result = NpcMatchingResult.wrongAnimal;
        }
        else
        {
            float minCondition = (Properties!=null) ? Properties.MinimumAnimalCondition : 0.7f;
            if (curAnimal.props.overallAnimalCondition < minCondition)
                result = NpcMatchingResult.badAnimalCondition;
        }


        if (result == NpcMatchingResult.success)
        {
            AnalyticsHelper.TrackPetAdoption(curAnimal.props.properties.animalType, true);

            UICoins.AddCoins(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), starsPerSuccessfulMatch);
            
            SaveData.currentData.dailyNpcMatchSuccess += 1;
            Achievements.OnEvent(AchievementType.npcMatchingStreak);
            Achievements.OnEvent(AchievementType.npcMatch, curAnimal.props.properties.animalType);

            // FailedAdoption decides which callback the popup reports to, and it is cleared once
            // the popup is queued.
            if (curNpc.FailedAdoption)
            {
                UISystem.ShowPopup(PopupType.matchSuccess, "", new Sprite[] { curAnimal.image, curNpc.image }, AdoptionSuccessAfterFail);
            }
            else 
            {
                UISystem.ShowPopup(PopupType.matchSuccess, "", new Sprite[] { curAnimal.image, curNpc.image }, AdoptionInstantSuccess);
            }
            
            
            curNpc.FailedAdoption = false;

            // Animal and visitor are removed after the popup is queued; the popup has already
            // received both sprites in its array.
            Game.animalFactory.RemoveAnimal(curAnimal.props.id);
            Game.dayCycle.RemoveNpc();

            SoundPlayer.Instance.Play(ESound.adopt);
        }
        else
        {
            // On failure the visitor stays in the set, and this flag makes a later success report
            // through AdoptionSuccessAfterFail.
            curNpc.FailedAdoption = true;
            AnalyticsHelper.TrackPetAdoption(curAnimal.props.properties.animalType, false);
            
            SaveData.currentData.dailyNpcMatchFailed += 1;
            Achievements.ResetMatchingStreak();

            // A wrong animal type and a too-low condition show different hint texts.
            if (result == NpcMatchingResult.wrongAnimal)
            {
                UISystem.ShowPopup(PopupType.iconText, LocalizationController.Instance.GetLocalizedValue("HINT_VERMITTLUNG_BAD_1"), curAnimal.image, null);
            }
            else
            {
                UISystem.ShowPopup(PopupType.iconText, LocalizationController.Instance.GetLocalizedValue("HINT_VERMITTLUNG_BAD_2"), curAnimal.image, null);

            }
            SoundPlayer.Instance.Play(ESound.noAdoption);

        }
    }

    /// <summary>
    /// Back closes the screen only while the animator's show flag is set; returning false means the
    /// press was not handled here.
    /// </summary>
    public override bool OnBack()
    {
        if (animator.GetBool("show"))
        {
            OnClose();
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Moves the set to the next visitor and rebuilds the whole panel, including which navigation
    /// buttons are visible.
    /// </summary>
    public void NextNPC()
    {
        Game.dayCycle.CurrentSet.GetNextNpc();
        SetUpUI();
    }

    public void PreviousNPC()
    {
        Game.dayCycle.CurrentSet.GetPreviousNpc();
        SetUpUI();
    }
}
