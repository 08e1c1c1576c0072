/*
 * Shows the record card for the animal returned by Game.GetCurrentAnimal and runs the illness
 * checkup quiz. Show fills the card through UpdateValues and marks the animal as checked today.
 * OnCheckup loads the illness's question and three answers and sets the animator's quiz flag.
 * OnAnswer either heals the animal to Properties.healthChecked and refreshes the card, or shows a
 * wrong-answer popup whose yes reply reopens the quiz through OnRetry. Back closes the quiz first
 * and the card second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Clipboard : UIGroup
{
	/// <summary>
	/// Set in Init.
	/// </summary>
	public static Clipboard instance { get; protected set; }

	public Image icon;
	public Text txtType;
	public Text txtName;
    public Text txtAge;
    public Text txtStatus;
    public Slider sliderWeight;
	public Slider sliderHealth;
	public Slider sliderActivity;
	public Slider sliderAttitude;
    public Slider sliderCare;

    public GameObject furCareObject;

	public Button btnCheckup;

	public Text txtQuestion;
	/// <summary>
	/// Needs at least three entries, because OnCheckup fills indices 0 to 2.
	/// </summary>
	public Text[] txtAnswers;

	Animal currentAnimal;
	/// <summary>
	/// Illness entry loaded by OnCheckup; OnAnswer compares the chosen index with its
	/// correctAnswer, so OnCheckup must run first.
	/// </summary>
	InspectionCase illnessData;

    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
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
        if (_show == true)
        {
            currentAnimal = Game.GetCurrentAnimal();

            // With no animal, the error is logged but the base show still runs, so the card opens
            // with whatever it showed before.
            if (currentAnimal == null)
            {
                Debug.LogError("Show clipboard: no animal selected!");
                base.Show(_show, _newState, _lastState, _instant);
                return;
            }

            UpdateValues();

            // Set after the values are drawn, on every opening of the card for an animal.
            currentAnimal.props.GotCheckedToday = true;
        }

        base.Show(_show, _newState, _lastState, _instant);
    }

    void UpdateValues()
    {
        if (currentAnimal == null)
            return;

        Properties properties = currentAnimal.props.properties;
        // Each property is divided by Properties.maxValue to give a fraction of the maximum; a
        // weight of half maxValue fills the weight slider to 0.5.
        float max = Properties.maxValue;
        sliderWeight.value = properties.weight / max;
        sliderCare.value = properties.furcare / max;
        sliderActivity.value = properties.activity / max;
        sliderAttitude.value = properties.attitude / max;
        sliderHealth.value = properties.health / max;
        // The fur-care row is hidden for small animals.
        furCareObject.SetActive(!currentAnimal.props.isSmallAnimal);

        icon.sprite = currentAnimal.image;
        txtType.text = LocalizationController.Instance.GetLocalizedValue("PROPS_TYPE") + ": " + LocalizationController.Instance.GetLocalizedValue(properties.animalType.ToString().ToUpper());
        txtName.text = LocalizationController.Instance.GetLocalizedValue("PROPS_NAME") + ": " + LocalizationController.Instance.GetLocalizedValue(currentAnimal.props.nameLocaId);
        txtAge.text = LocalizationController.Instance.GetLocalizedValue("PROPS_AGE") + ": " + currentAnimal.props.age.ToString();
					
        // Health at or below 1 reads as not checked, health exactly at maxValue reads as healed,
        // and anything between shows the illness name with a progress text; that illness key is
        // "ILLNESS_" plus the enum name.
        if (currentAnimal.props.properties.health <= 1)
            txtStatus.text = LocalizationController.Instance.GetLocalizedValue("PROPS_ILLNESS_NOT_CHECKED");
        else if (currentAnimal.props.properties.health == Properties.maxValue)
            txtStatus.text = LocalizationController.Instance.GetLocalizedValue("PROPS_ILLNESS") + ": " + LocalizationController.Instance.GetLocalizedValue("ILLNESS_Healed");
        else
            txtStatus.text = LocalizationController.Instance.GetLocalizedValue("PROPS_ILLNESS") + ": " + LocalizationController.Instance.GetLocalizedValue("ILLNESS_" + currentAnimal.props.illness.ToString()) + " " + LocalizationController.Instance.GetLocalizedValue("PROPS_ILLNESS_PROGRESS");

        // The checkup button appears only when health is at or below zero and the animal has an
        // illness.
        btnCheckup.gameObject.SetActive(currentAnimal.props.properties.health <=0 && currentAnimal.props.illness != AnimalIllness.none);
    }

    public void OnClose()
    {
        UISystem.SetState(UIStateID.box, UIStateStyle.standard);
    }

    /// <summary>
    /// Reached from the checkup button, which UpdateValues shows only for an animal with an illness
    /// and health at zero or below.
    /// </summary>
    public void OnCheckup()
    {
        // find illness data & set quiz ui
        illnessData = Game.illnesses.GetIllnessData(currentAnimal.props.illness);

        txtQuestion.text = LocalizationController.Instance.GetLocalizedValue(illnessData.locaIdDescription);        
        txtAnswers[0].text = LocalizationController.Instance.GetLocalizedValue(illnessData.locaIdChoice1);
        txtAnswers[1].text = LocalizationController.Instance.GetLocalizedValue(illnessData.locaIdChoice2);
        txtAnswers[2].text = LocalizationController.Instance.GetLocalizedValue(illnessData.locaIdChoice3);
        		
		animator.SetBool("quiz",true);
    }

	public void OnAnswer(int _index)
	{
		// A negative index closes the quiz without giving an answer.
		if (_index < 0)
		{
			animator.SetBool("quiz",false);
			return;
		}
		
		if (_index == illnessData.correctAnswer)
		{
			Achievements.OnEvent(AchievementType.healedAnimals);
			// Health jumps to Properties.healthChecked, and UpdateValues below redraws the status
			// line and the checkup button from it.
			currentAnimal.props.properties.health = Properties.healthChecked;

			animator.SetBool("quiz",false);
					
			UpdateValues();

			SoundPlayer.Instance.Play(ESound.yay);
			
            UISystem.ShowPopup(PopupType.iconText, LocalizationController.Instance.GetLocalizedValue("INSPECTION_CORRECT"), Game.GetProfessor().icon, null);

            // Set only after a correct answer.
            currentAnimal.props.checkedToday = true;

		}
		else
		{
            SoundPlayer.Instance.Play(ESound.oops);
            // OnRetry turns the quiz back on when this popup returns yes.
            UISystem.ShowPopup(PopupType.iconText, LocalizationController.Instance.GetLocalizedValue("INSPECTION_WRONG"), Game.GetProfessor().icon, OnRetry);
		}
	}

    public void OnRetry(PopupRetval _retval)
    {
        if (_retval == PopupRetval.yes)
            animator.SetBool("quiz", true);
    }

    /// <summary>
    /// Back unwinds in order: the quiz first, then the card; it returns false when neither is
    /// shown.
    /// </summary>
    public override bool OnBack()
    {
        if (animator.GetBool("quiz"))
        {
            animator.SetBool("quiz", false);
            return true;
        }
        else if (animator.GetBool("show"))
        {
            OnClose();
            return true;
        }
        else
            return false;
    }
}
