/*
 * Drives the in-game HUD: the coin counter, buttons that open menus or end the day, the visitor
 * log badge, a special-offer countdown and an arrow that points at the tutorial target. Init
 * stores the static instance that the static helpers use. It also subscribes to events from
 * rewarded videos, NPCs, save data, shops and the day cycle, and starts a coroutine that refreshes
 * the offer every 30 seconds. Button presses arrive through OnButton and are limited to one per
 * frame by a flag that LateUpdate clears. Update re-places the tutorial arrow every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;
using System.Collections;

public class IngameUI : UIGroup
{
    public Notifier notifierDecoShop;
    public Notifier notifierAchievements;
    public Notifier notifierStore;
    public Button btnHelper;
	public Button btnDoctor;
    public Button VisitorLogButton;
    public Text VisitorLogText;
    public Button btnStore;
    public Image imgTutorialDirection;
	public Text txtCoins;
	public Text txtTutorial;
	public Image imgCoin;
	public float blinkInterval = 0.75f;
	private bool blinkTime;
	private float blinkCounter;
    private static IngameUI instance;
    private Transform tutorialObject;
    /// <summary>
    /// Set by the first OnButton call in a frame and cleared in LateUpdate, so a second press in
    /// the same frame is ignored.
    /// </summary>
    private bool blockInput;

    /// <summary>
    /// Captured from the button in Init so the default look can be restored after the complete
    /// sprite was shown.
    /// </summary>
    private Sprite _visitorLogSpriteDefault;
    [SerializeField]
    private Sprite _visitorLogSpriteComplete;
    [SerializeField]
    private Color _visitorLogColorDefault;
    [SerializeField]
    private Color _visitorLogColorComplete;
    
    [SerializeField]
    private Button _specialOfferButton;
    [SerializeField]
    private Text _specialOfferText;

    /// <summary>
    /// TimeSpan.MinValue means no countdown is known, and UpdateSpecialOffer hides the button while
    /// it holds.
    /// </summary>
    private TimeSpan _specialOfferLastTime = TimeSpan.MinValue;
    private Coroutine _specialOfferUpdate;

    void Update()
    {
        UpdateTutorialDirection();
    }

	public override void Init () {
		instance = this;
		_visitorLogSpriteDefault = VisitorLogButton.image.sprite;
		RewardedVideos.onShowHelperButton += OnShowHelperButton;
		RewardedVideos.onShowDoctorButton += OnShowDoctorButton;
		NpcManager.onNpcButtonVisibilityChanged += OnShowNpcButton;
		SaveData.OnCoinsUpdated += OnCoinsUpdated;
		DecoShop.onNewItems += notifierDecoShop.SetValue;
		Achievements.onNewItems += notifierAchievements.SetValue;
		Store.IngameStore.OnNewItemsChanged += notifierStore.SetValue;
		// The day number is ignored; each new day only retries showing the special offer.
		Game.dayCycle.onDayUpdated += _day => Store.IngameStore.TryDisplayingSpecialOffer ();
		_specialOfferUpdate = StartCoroutine (SpecialOfferUpdateRoutine ());
		// Reset brings the coin text and the helper, doctor and visitor log buttons to their
		// starting state before the group is shown.
		Reset ();
		base.Init ();
	}

	public override void Reset () {
		OnCoinsUpdated (SaveData.coins);
		OnShowHelperButton (false);
		OnShowDoctorButton (false);
		OnShowNpcButton (false);
		base.Reset ();
	}

	public override void OnButton (string _id) {
        if( blockInput )
        {
            return;
        }

        // The flag is set before the id is checked, so even an empty id uses up this frame's
        // press.
        blockInput = true;

		base.OnButton (_id);

		if (string.IsNullOrEmpty (_id)) {
			Debug.LogError ("IngameUI - OnButton: empty id");
			return;
		}

		if (_id.Equals ("home")) {
			UISystem.ShowPopup (PopupType.options, string.Empty, null);
		} else if (_id.Equals ("deco")) {
			UISystem.SetState (UIStateID.decoShop, UIStateStyle.additive);
		} else if (_id.Equals ("store")) {
            AnalyticsHelper.TrackShopButtonPress("inGame");
            Store.IngameStoreUI.Show();
		} else if (_id.Equals ("achievements")) {
			UISystem.SetState (UIStateID.achievements, UIStateStyle.additive);
		} else if (_id.Equals ("helper")) {
			RewardedVideos.OnButtonClicked (RewardedVideos.Placements.Helper);
        } else if( _id.Equals("npc") ) {
            // While visitors remain unhandled, the button opens the adoption screen; once they are
            // all handled, it ends the day instead.
            if( !Game.dayCycle.NPCsHandled )
            {
                UISystem.SetState (UIStateID.adoption, UIStateStyle.crossfade);
            }
            else
                Game.dayCycle.DayEnded = true;
        } else if( _id.Equals("clockout")) {
            Game.dayCycle.DayEnded = true;
        } else if( _id.Equals("doctor")) {
            RewardedVideos.OnButtonClicked (RewardedVideos.Placements.Doctor);
        }
    }

	public override void Show (bool _show, UIStateID _newState, UIStateID _lastState, bool _instant) {
		if (_show) {
			this.OnCoinsUpdated (SaveData.coins);
			// The store button appears only outside the tutorial and while the store's fullVersion
			// flag is false.
			instance.btnStore.gameObject.SetActive (Game.tutorial.IsActive == false && Store.IngameStore.fullVersion == false);
            OnShowNpcButton(SaveData.currentData.npcsEnabled);
        }
        else
        {
            // Hiding the HUD also clears the tutorial target, which hides the arrow.
            SetTutorialTarget(null);
        }

        base.Show (_show, _newState, _lastState, _instant);
	}

	public override void OnAnimEvent (UIAnimEventType _type) {
		if (_type == UIAnimEventType.visible) {
			// Play starts only after the HUD's show animation reports that it is visible.
			Game.StartPlaying (true);
		} 
		base.OnAnimEvent (_type);
	}

	public void OnShowHelperButton (bool _show) {
		btnHelper.gameObject.SetActive (_show);
	}

	public void OnShowDoctorButton (bool _show) {
		btnDoctor.gameObject.SetActive (_show);
	}

	public static void HideHelperButton () {
		instance.OnShowHelperButton (false);
	}

    public void OnShowNpcButton(bool _show)
    {
        VisitorLogButton.gameObject.SetActive(_show);

        // With no current visitor set, the badge keeps its last sprite and text.
        if( Game.dayCycle.CurrentSet != null )
        {
            VisitorLogText.gameObject.SetActive(!Game.dayCycle.NPCsHandled);
            
            if( !Game.dayCycle.NPCsHandled)
            {
                VisitorLogButton.image.sprite = _visitorLogSpriteDefault;
                // The badge counts the visitors still open; for example, a set of 5 with 2
                // completed shows 3.
                VisitorLogText.text = (Game.dayCycle.CurrentSet.Count - Game.dayCycle.CurrentSet.CompletedCount).ToString();
                VisitorLogText.color = _visitorLogColorDefault;
            }
            else
            {
                VisitorLogButton.image.sprite = _visitorLogSpriteComplete;
            }
        }
    }

	public void OnCoinsUpdated (int _coins) {
		txtCoins.text = _coins.ToString ();
	}

	public static void SetTutorialTarget (GameObject _obj) {
        // Needs Init to have run, since it goes through the static instance.
        instance.tutorialObject = (_obj != null) ? _obj.transform : null;
        instance.UpdateTutorialDirection();
	}
  
	public void UpdateTutorialDirection () {
		if (instance == null) {
			return;
		}
		if (tutorialObject == null) {
			instance.imgTutorialDirection.gameObject.SetActive (false);
		} else {
			// The arrow aims 1.5 units above the target's pivot.
			Vector3 loc = tutorialObject.position + Vector3.up * 1.5f;
			Vector3 screenPos = Camera.main.WorldToScreenPoint (loc);
            RectTransform parent = (RectTransform)imgTutorialDirection.rectTransform.parent;
            RectTransform rt = (RectTransform)parent.parent;

			// There are three cases. If the point is inside the arrow's parent rect, the arrow
			// hides. If it is inside the grandparent rect, the arrow sits on the point. Otherwise
			// the arrow is pushed to the screen edge in the target's direction.
			if (RectTransformUtility.RectangleContainsScreenPoint (parent, screenPos)) {
				if (instance.imgTutorialDirection.gameObject.activeSelf) {
					instance.imgTutorialDirection.gameObject.SetActive (false);
				}
			} else if( RectTransformUtility.RectangleContainsScreenPoint(rt, screenPos) ) {
                Vector2 border = new Vector2(imgTutorialDirection.rectTransform.rect.width * 0.5f, imgTutorialDirection.rectTransform.rect.height * 0.5f);
				// Keeps the arrow's centre half its size away from every screen edge; for example,
				// a 100×60 arrow on 1920×1080 is held to x 50–1870 and y 30–1050.
				Rect r = new Rect (border.x, border.y, Camera.main.pixelWidth - imgTutorialDirection.rectTransform.rect.width, Camera.main.pixelHeight - imgTutorialDirection.rectTransform.rect.height);
				screenPos = new Vector3 (Mathf.Clamp (screenPos.x, r.xMin, r.xMax), Mathf.Clamp (screenPos.y, r.yMin, r.yMax), 0f);
				imgTutorialDirection.rectTransform.position = screenPos;
				instance.imgTutorialDirection.transform.position = screenPos;
				if (instance.imgTutorialDirection.gameObject.activeSelf == false) {
					instance.imgTutorialDirection.gameObject.SetActive (true);
				}
            }
            else
            {
				Vector3 pCam = Camera.main.transform.InverseTransformPoint (loc);
				// Scaling y by the aspect ratio makes both axes comparable before the larger one
				// is picked.
				pCam.y *= Camera.main.aspect;
				Vector2 coords = pCam;
				float f = (Mathf.Abs (pCam.x) > Mathf.Abs (pCam.y)) ? Mathf.Abs (pCam.x) : Mathf.Abs (pCam.y);
				// Dividing by the larger absolute component puts the direction on the edge of the
				// square from -1 to 1. For example, pCam (2, 0.5) becomes (1, 0.25), then viewport
				// (1, 0.625), which is the right edge slightly above centre.
				coords = new Vector2 (pCam.x / f, pCam.y / f);
				coords = coords * 0.5f + new Vector2(0.5f, 0.5f);
				screenPos = Camera.main.ViewportToScreenPoint (coords);
                Vector2 border = new Vector2(imgTutorialDirection.rectTransform.rect.width * 0.5f, imgTutorialDirection.rectTransform.rect.height * 0.5f);
                Rect r = new Rect (border.x, border.y, Camera.main.pixelWidth - imgTutorialDirection.rectTransform.rect.width, Camera.main.pixelHeight - imgTutorialDirection.rectTransform.rect.height);
				screenPos = new Vector3 (Mathf.Clamp (screenPos.x, r.xMin, r.xMax), Mathf.Clamp (screenPos.y, r.yMin, r.yMax), 0f);
				imgTutorialDirection.rectTransform.position = screenPos;
				if (instance.imgTutorialDirection.gameObject.activeSelf == false) {
					instance.imgTutorialDirection.gameObject.SetActive (true);
				}
			}
		}
	}
    
    private IEnumerator SpecialOfferUpdateRoutine ()
    {
        while( true )
        {
            UpdateSpecialOffer();
            // Realtime waiting keeps the 30-second refresh running while the time scale is changed
            // or zero.
            yield return new WaitForSecondsRealtime(30f);
        } 
    }

    private void UpdateSpecialOffer()
    {
        if( Game.isIngame == false )
        {
            _specialOfferButton.gameObject.SetActive(false);
            return;
        }

        Store.IapItem item;
        TimeSpan time = Store.IngameStore.GetSpecialOfferTime(out item, string.Empty);

        if( item == null || item.state == Store.IapState.hidden )
        {
            _specialOfferButton.gameObject.SetActive(false);
            return;
        }

        _specialOfferLastTime = time;
        
        if( _specialOfferLastTime != TimeSpan.MinValue )
        {
            // Hours are the total, so durations over a day still count in hours: 1 day 3 h 5 min
            // shows as 27:05.
            _specialOfferText.text = Mathf.FloorToInt((float)_specialOfferLastTime.TotalHours).ToString("D2") + ":" + _specialOfferLastTime.Minutes.ToString("D2");

            if( !_specialOfferButton.gameObject.activeSelf )
                _specialOfferButton.gameObject.SetActive(true);

        }
        else
        {
            if( _specialOfferButton.gameObject.activeSelf )
                _specialOfferButton.gameObject.SetActive(false);
        }
    }

    public static Vector3 GetCoinsPosition()
    {
        if( instance == null )
        {
            return Vector3.zero;
        }

        Vector3 vec = instance.imgCoin.rectTransform.position;
        // Shifts the point right by half the coin image's width; with no instance, the result is
        // Vector3.zero.
        vec.x += instance.imgCoin.rectTransform.rect.width * 0.5f;
        return vec;
    }

    public void LateUpdate()
    {
        blockInput = false;
    }
}
