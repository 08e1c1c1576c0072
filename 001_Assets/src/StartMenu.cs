/*
 * Main menu group. Each time it is shown, it refreshes the store notifier, the store button's
 * visibility and the cross-promo label, sets up the menu camera and music, and mirrors its
 * visibility into the options menu state. Button ids start a game or open savegame selection, or
 * open the store, the options popup or cross-promotion.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Store;

public class StartMenu : UIGroup
{
    public Button		btnPolicy;
    public Button		btnStore;
    public Button		btnCrosspromo;
    public Text			txtCrosspromoButton;
    public Notifier		notifierStore;
    public Notifier		notifierCrosspromo;
    public ScreenFitAndFill splashScreen;

    public override void Reset()
    {
        splashScreen.EnableImages(false);
        
        base.Reset();
    }

    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
        if(_show == true)
        {
            notifierStore.SetValue(IngameStore.numItemsAvailable);
            // The store button is hidden once the full version is owned.
            btnStore.gameObject.SetActive(IngameStore.fullVersion == false);
            txtCrosspromoButton.text = LocalizationController.Instance.GetLocalizedValue(CrossPromoWrapper.parentalMode ? "PARENTAL_BUTTON" : "BUTTON_NEWS");

			// The camera is reset only when the menu was not already visible, so repeated Show
			// calls leave it alone.
			if (active == false)
				CamControl.SetMode(CamMode.fix, CameraTargetType.menu, 0.0f);

            MusicTheme.Play (Options.playMusic);
        }
        else
            MusicTheme.Play (false);
        
        OptionsMenu.SetState(_show ? OptionsMenu.State.start : OptionsMenu.State.hide);
        base.Show(_show, _newState, _lastState, _instant);
    }

    public override void OnButton(string _id)
    {
        base.OnButton(_id);

        if(string.IsNullOrEmpty(_id) == true)
        {
            Debug.LogError("StartMenu - OnButton(): value is empty");
            return;
        }

        if(_id.Equals("start") == true)
        {
            // With no savegame available, slot 0 is created and play starts directly instead of
            // opening the selection.
            if(SavegameSelection.SavegameAvailable() == true)
                UISystem.SetState(UIStateID.savegames, UIStateStyle.additive);
            else
            {
                SaveData.Create(0);
                Game.StartPlaying(false);
            }
        }
        else if(_id.Equals("store"))
        {
			AnalyticsHelper.TrackShopButtonPress("homescreen");
            IngameStoreUI.Show();
        }
        else if(_id.Equals("options") == true)
        {
            UISystem.ShowPopup(PopupType.options, string.Empty, null);
        }
        else if(_id.Equals("crosspromo"))
		{
			AnalyticsHelper.TrackCrosspromoButtonPress();
            CrossPromo.CrossPromo.Show(true);
		}
    }

    public override void OnAnimEvent(UIAnimEventType _type, bool _instant)
    {
        // Unlike the base class, initialization sets show to true so the menu appears at startup,
        // and UISystem is not told about a hidden group here.
        if(_type == UIAnimEventType.initialization || _type == UIAnimEventType.reinitialization)
        {
            active = false;
            animator.SetBool("hide_instant", false);
            animator.SetBool("show", _type == UIAnimEventType.initialization);
        }
        else
            base.OnAnimEvent(_type, _instant);
    }
}
