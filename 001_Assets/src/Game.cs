/*
 * Boots the scene and holds the game's global play state. Awake stores the singleton and resolves
 * the manager components from managerObjects into static properties. It also wires the store,
 * cross-promo, options and rewarded-video callbacks to handlers in this class. Those statics must
 * be set before static methods such as StartPlaying or IsClickTargetAllowed run. StartPlaying
 * either rebuilds the world from save data or, once the UI is loaded, resumes the tutorial and
 * marks the game as running; StopPlaying undoes this.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class Game : MonoBehaviour
{
	public Season season;
	/// <summary>
	/// Used by UpdateGifts only when running in the editor and set to something other than
	/// GiftTime.none; it then overrides the date checks.
	/// </summary>
	public GiftTime editorGiftTime;
	public GameObject ingameStoreObject;
	public CrossPromoWrapper crossPromoWrapper;

	public Professor professor;
	public AudioClip cleanupSound;

	/// <summary>
	/// Searched in order by FindManagerObject; for each manager type the first object whose own
	/// component or any child, inactive ones included, matches is used.
	/// </summary>
	public GameObject[] managerObjects;
	public static AnimalFactory animalFactory { get; protected set; }
	public static DayCycle dayCycle { get; protected set; }
	public static NWOTutorial tutorial { get; protected set; }
	public static Illnesses illnesses { get; protected set; }
	public static DecoContainer decoContainer { get; protected set; }

	public static bool isIngame { get; protected set; }
	public static bool adsDeactivated { get; protected set; }

	public Camera camPreview;

	public GameObject particleHearts;

	public const int requiredStarsForGroom = 2;

	/// <summary>
	/// Both start as empty lambdas, so invoking them never needs a null check; subscribers add
	/// handlers with +=.
	/// </summary>
	public static Action OnStartPlaying = () => { };
	public static Action OnTutorialEnd = () => { };

	/// <summary>
	/// When set, StartPlaying shows the news popup once per application version, and never while
	/// the tutorial is active.
	/// </summary>
	[SerializeField] bool _showNews;

	/// <summary>
	/// singleton instance
	/// </summary>
	private static Game instance;
	public static Game Instance
	{
		get { return instance; }
		// Assigns only while no instance is stored; Awake writes the field directly, so a later
		// Game replaces the earlier one.
		protected set
		{
			if (instance == null)
				instance = value;
		}
	}

	/// <summary>
	/// Length of each easter window in days: EasterRange accepts the start day plus the following
	/// numEasterDays - 1 days.
	/// </summary>
	private const int numEasterDays = 3;

	void Awake()
	{
		instance = this;

		Options.Init();

		GameServiceController.ConfigService();
		if (PlayerPrefs.GetInt(GameServiceController.PREFS_KEY, 0) == 1)
			GameServiceController.Login();

		for (int i = 0; i < managerObjects.Length; i++)
		{
			animalFactory = managerObjects[i].GetComponent<AnimalFactory>();
			if (animalFactory == null)
				animalFactory = managerObjects[i].GetComponentInChildren<AnimalFactory>(true);
			if (animalFactory != null)
				break;
		}

		for (int i = 0; i < managerObjects.Length; i++)
		{
			dayCycle = managerObjects[i].GetComponent<DayCycle>();
			if (dayCycle == null)
				dayCycle = managerObjects[i].GetComponentInChildren<DayCycle>(true);
			if (dayCycle != null)
				break;
		}

		// find managers
		animalFactory = FindManagerObject<AnimalFactory>(null);
		dayCycle = FindManagerObject<DayCycle>(null);
		tutorial = FindManagerObject<NWOTutorial>(null);
		illnesses = FindManagerObject<Illnesses>(null);
		decoContainer = FindManagerObject<DecoContainer>(null);
		decoContainer.Init();

		dayCycle.gameObject.SetActive(false);

		ingameStoreObject.SetActive(true);
		Store.IngameStore.OnPurchase += OnProductPurchased;
		Store.IngameStore.OnUnlockContent += OnContentUnlocked;
		Store.IngameStore.LocaCallback = LocalizationController.Instance.GetLocalizedValue;
		Store.IngameStoreUI.OnClickSound += PlayClickSound;

		crossPromoWrapper.Init();
		CrossPromo.CrossPromo.onButtonClick += PlayClickSound;
		OptionsMenu.Init(PlayClickSound);

		// A watched helper video cleans every box and a doctor video heals animals, through the
		// handlers below.
		RewardedVideos.onHelperVideoShown += CleanAllBoxes;
		RewardedVideos.onDoctorVideoShown += HealAllAnimals;

	}

	void Start()
	{
		Handheld.StopActivityIndicator();

		var seasonalObjects = FindAllComponentsInScene<SeasonalObject>();
		for (int i = 0; i < seasonalObjects.Count; i++)
		{
			seasonalObjects[i].SetSeason(season);
		}


		if (previewCamera.gameObject.activeSelf)
			previewCamera.gameObject.SetActive(false);

		StartCoroutine(Unload());
	}

	IEnumerator Unload()
	{
		yield return new WaitForSeconds(2.0f);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Returns the first match, preferring a component on the manager object itself over one in its
	/// children. If nothing matches, it logs an error and returns the last lookup's result; with an
	/// empty managerObjects array the loop never runs and _ref comes back unchanged.
	/// </summary>
	private T FindManagerObject<T>(T _ref)
	{
		T result = _ref;

		for (int i = 0; i < managerObjects.Length; i++)
		{
			result = managerObjects[i].GetComponent<T>();
			if (result == null)
				result = managerObjects[i].GetComponentInChildren<T>(true);
			if (result != null)
				return result;
		}
		Debug.LogError("Game: couldn't find type " + typeof(T) + "in managers");
		return result;
	}

	/// <summary>
	/// Collects components of type T from every root object of the active scene and their
	/// descendants, inactive objects included.
	/// </summary>
	private List<T> FindAllComponentsInScene<T>()
	{
		List<T> ret = new List<T>();
		List<GameObject> roots = new List<GameObject>();
		SceneManager.GetActiveScene().GetRootGameObjects(roots);
		for (int i = 0; i < roots.Count; i++)
		{
			T[] objs = roots[i].GetComponentsInChildren<T>(true);
			if (objs == null)
				continue;
			for (int f = 0; f < objs.Length; f++)
			{
				ret.Add(objs[f]);
			}
		}
		return ret;
	}

	void Update()
	{
	}

	//------------------------------------------------------------
	// PlayState
	//------------------------------------------------------------

	public static void StartPlaying(bool _uiLoaded)
	{
		// Once the game is running, both branches are ignored until StopPlaying clears isIngame.
		if (isIngame)
			return;

		// The UI-loaded branch resumes the saved tutorial quest and step and sets isIngame; the
		// other branch clears the scene, applies the save data and switches the UI to ingame
		// without setting it.
		if (_uiLoaded)
		{
			tutorial.enabled = true;
			tutorial.SetQuestActive(SaveData.currentData.tutorialQuestId, QuestState.None, SaveData.currentData.tutorialQuestStep);

			isIngame = true;

			string vKey = Application.version;
			// PlayerPrefs stores a key named after the version string once the popup was shown, so
			// it appears once per version.
			if (tutorial.IsActive == false && instance._showNews == true && PlayerPrefs.HasKey(vKey) == false)
			{
				UISystem.ShowPopup(PopupType.news, string.Empty);
				PlayerPrefs.SetInt(vKey, 1);
			}

			// invoke day callback
			dayCycle.onDayUpdated(dayCycle.day);

			OnStartPlaying();
		}
		else
		{
			ResetScene();
			SaveData.currentData.Apply();

			dayCycle.gameObject.SetActive(true);

			dayCycle.onDayUpdated(dayCycle.day);
			FranksUtils.SetActiveRecursively(dayCycle.endDayTrigger.gameObject, true);

			AtmoSoundPlayer.SetEnabled(true);

			UpdateInventoryItems(true);

			instance.UpdateGifts();

			Store.IngameStore.NotifyIAPs(false);

			UISystem.SetState(UIStateID.ingame);

			CamControl.SetMode(CamMode.free, CameraTargetType.start);
		}
	}

	public static void StopPlaying()
	{
		AtmoSoundPlayer.SetEnabled(false);
		ResetScene();
		dayCycle.StopPlaying();
		tutorial.CleanUp();
		// Clearing isIngame also stops OnApplicationQuit from saving and lets StartPlaying run
		// again.
		isIngame = false;
	}

	private static void ResetScene()
	{
		MinigameManager.StopGame();
		animalFactory.ClearBoxes();
		Inventory.Cleanup();
		Items.Cleanup();
		Shelf.ResetSelected();
		AnimalBox.ResetSelected();
		decoContainer.HideAll();
	}

	//------------------------------------------------------------

	public static void UpdateInventoryItems(bool _gamestart)
	{
		Items.EnableItems(tutorial.AreAllItemsActive());

		if (_gamestart)
		{
			Inventory.SetSaveData(SaveData.currentData.itemSlots);
		}
	}

	//------------------------------------------------------------
	// in game purchases
	//------------------------------------------------------------
	public void OnProductRestored(string _productId)
	{
		Debug.Log("inapp was restored: " + _productId + " (no tracking is done for this)");
	}

	public void OnProductPurchased(string _sku, string _currency, float _price)
	{
		// Only purchases with a positive price are forwarded for logging; zero-priced ones are
		// skipped.
		if (_price > 0)
			FacebookWrapper.LogPurchase(_sku, _currency, _price);
	}

	public void OnContentUnlocked(string _productId)
	{
		animalFactory.CreateRandomAnimalByType(_productId, true, null);
	}

	public void PlayClickSound()
	{
		if (Options.playSounds)
			SoundPlayer.Instance.Play(ESound.button);
	}

	public void CleanAllBoxes()
	{
		AnimalBox[] boxes = animalFactory.boxes;
		for (int i = 0; i < boxes.Length; i++)
		{
			boxes[i].AutoClean();
		}
		if (Options.playSounds) { GetComponent<AudioSource>().PlayOneShot(cleanupSound); }
	}

	public void HealAllAnimals()
	{
		foreach (AnimalBox box in animalFactory.boxes)
		{
			// Only animals whose health dropped to zero or below get the checked health value and
			// are marked as checked today.
			if (box.animal != null && box.animal.props.properties.health <= 0)
			{
				box.animal.props.properties.health = Properties.healthChecked;
				box.animal.props.checkedToday = true;
			}
		}

		// Afterwards the currently selected animal, if any, has a fresh Properties applied to its
		// properties.
		Animal anim = GetCurrentAnimal();
		if (anim != null)
		{
			anim.props.properties.Apply(new Properties());
		}
	}

	//------------------------------------------------------------
	// Static Getter
	//------------------------------------------------------------

	public static Shelf GetCurrentShelf()
	{
		if (IClickTarget.selectedClickTarget == null)
			return null;

		// Exact type comparison, so a selected target whose type is a Shelf subclass also yields
		// null.
		return IClickTarget.selectedClickTarget.GetType() == typeof(Shelf) ? (Shelf)IClickTarget.selectedClickTarget : null;
	}
	public static Animal GetCurrentAnimal()
	{
		if (AnimalBox.selected != null)
			return AnimalBox.selected.animal;

		return null;
	}

	public static Professor GetProfessor()
	{
		return instance.professor;
	}

	//------------------------------------------------------------

	public static bool IsClickTargetAllowed(ClickTargetType _type, IClickTarget target)
	{
		// The tutorial's veto comes first; then shelf and other selections exclude each other, and
		// a running stroke minigame blocks every target while a box is selected.
		bool ret = tutorial.IsClickTargetAllowed(target);

		if (!ret)
			return false;

		// a shelf can only be selected, if no animal is selected
		if (_type == ClickTargetType.shelf && AnimalBox.selected != null)
			return false;
		// any other target can only be selected, if no shelf is selected
		else if (_type != ClickTargetType.shelf && Shelf.currentSelected != null)
			return false;

		// if box with animal is selected, and we are still stroking, animal has not been cleaned yet, so de-select box first
		if (AnimalBox.selected != null && MinigameManager.activeMinigame == MinigameType.Stroke)
			return false;

		switch (_type)
		{
			case ClickTargetType.box:
				// Boxes open at whichever threshold is reached first; e.g. with tutorialQuestId 5,
				// questIDBoxEnabled 7 and questIdClickEnabled 4, the second check returns true.
				if (SaveData.currentData.tutorialQuestId >= tutorial.questIDBoxEnabled)
					return true;
				return SaveData.currentData.tutorialQuestId >= tutorial.questIdClickEnabled;

			case ClickTargetType.animal:
				if (SaveData.currentData.tutorialQuestId >= tutorial.questIdClickEnabled)
					return true;
				return false;

			case ClickTargetType.shelf:
			case ClickTargetType.clipboard:
			case ClickTargetType.play:
			case ClickTargetType.boxDoor:
			case ClickTargetType.gift:
				return (SaveData.currentData.tutorialQuestId >= tutorial.questIdClickEnabled);

			case ClickTargetType.prof:
				return SaveData.currentData.tutorialQuestId >= tutorial.questIdProfEnabled;

			case ClickTargetType.exit:
				return tutorial.IsEndDayEnabled;

			default:
				return true;
		}
	}

	//------------------------------------------------------------
	// misc
	//------------------------------------------------------------

	void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}

	void OnApplicationQuit()
	{
		if (isIngame)
		{
			SaveData.Save();
		}
	}

	//------------------------------------------------------------

	static Vector2 christmasRange = new Vector2(24, 26);

	private void UpdateGifts()
	{
		// Uses local time; the editor override wins, then the easter windows, then the Christmas
		// range, otherwise GiftTime.none.
		DateTime now = DateTime.Now;

		if (Application.isEditor && editorGiftTime != GiftTime.none)
		{
			Gift.UpdateGifts(editorGiftTime);
		}
		//easter
		else if (EasterRange(15, 04, 2017, now) || EasterRange(31, 3, 2018, now) || EasterRange(20, 4, 2019, now) || EasterRange(11, 4, 2020, now))
		{
			Gift.UpdateGifts(GiftTime.easter);
		}
		//christmas times
		else if (now.Month == 12 && now.Day >= christmasRange.x && now.Day <= christmasRange.y)
		{
			// Reached when the month is 12 and the day lies inclusively within christmasRange, so
			// days 24 through 26 match.
			Gift.UpdateGifts(GiftTime.xmas);
		}
		else
		{
			Gift.UpdateGifts(GiftTime.none);
		}
	}

	private static bool EasterRange(int _startDay, int _month, int _year, DateTime _d)
	{
		// Example: a start day of 20 with numEasterDays 3 matches days 20, 21 and 22, but only in
		// the given month and year.
		return _d.Day >= _startDay && _d.Day <= _startDay + numEasterDays - 1 && _d.Month == _month && _d.Year == _year;

	}


	//------------------------------------------------------------
	// Validate the IAPs
	//------------------------------------------------------------

	public static bool CheckAnimalType(AnimalType _type)
	{
		if (animalFactory.IsTypeAllowed(_type))
			return true;

		string iap = animalFactory.GetAnimalIAP(_type);
		if (string.IsNullOrEmpty(iap))
		{
			Debug.LogError("animal iap id not found: " + _type.ToString());
			return false;
		}

		bool ret = Store.IngameStore.IsPurchased(iap);

		Store.IapItem item = Store.IngameStore.GetItem(iap);
		// An item that exists but is not sellable counts as owned.
		if (item != null && !item.Sellable)
			ret = true;

		// A missing purchase opens the store for that product, except during the tutorial; the
		// method still returns false.
		if (!ret && !tutorial.IsActive)
			Store.IngameStoreUI.Show(iap);

		return ret;
	}

	public static Camera previewCamera
	{
		get
		{
			return instance.camPreview;
		}
	}

	public static void PlayHeartParticles(Vector3 _pos)
	{
		instance.particleHearts.transform.position = _pos;
		var ps = instance.particleHearts.GetComponentInChildren<ParticleSystem>();
		// Clearing first removes particles left from an earlier burst before ten new ones are
		// emitted at the new position.
		ps.Clear();
		ps.Emit(10);
	}
}
