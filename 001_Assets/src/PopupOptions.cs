/*
 * Options popup with music and sound toggles, links, a credits page and game-service login. OnShow
 * resets to the button page and refreshes which toggle buttons and overlays are visible. OnClick
 * handles each button id, updates the saved options, refreshes the buttons where needed, and plays
 * the button sound for every id. The refresh also runs whenever the game-service authentication
 * event fires while the popup is subscribed.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupOptions : Popup
{
	public Button btnMusicOn;
	public Button btnMusicOff;
	public Button btnSoundOn;
	public Button btnSoundOff;
    public Button btnServices;
    public GameObject objCredits;
    public GameObject objButtons;
    public GameObject overlayLoggedIn;
	public UnityEngine.UI.Button btnAchievements;
	
    public override void OnShow()
    {
        objCredits.SetActive(false);
        objButtons.SetActive(true);

        UpdateButtons();
        base.OnShow();
        // Removing before adding keeps a single subscription however often the popup is shown;
        // OnDestroy removes it for good.
        GameServiceController.OnAuthenticated -= UpdateButtons;
        GameServiceController.OnAuthenticated += UpdateButtons;
    }

    void OnDestroy()
    {
        GameServiceController.OnAuthenticated -= UpdateButtons;
    }

    public void OnClick(string _id)
    {
        switch(_id)
        {
            case "music_on" :
                Options.SetMusic(true);
                MusicTheme.Play(true);
                UpdateButtons();
                break;
            case "music_off" :
                Options.SetMusic(false);
                MusicTheme.Play(false);
                UpdateButtons();
                break;
            case "sound_on" :
                Options.SetSound(true);
                UpdateButtons();
                break;
            case "sound_off" :
                Options.SetSound(false);
                UpdateButtons();
                break;
            case "policy" :
                Application.OpenURL(LocalizationController.Instance.GetLocalizedValue("POLICY_URL"));
                break;
            case "credits" :
                objCredits.SetActive(true);
                objButtons.SetActive(false);
                
                // Searches inactive children too; a normalized position of 1 scrolls the credits
                // back to the top.
                UnityEngine.UI.ScrollRect rect = GetComponentInChildren<UnityEngine.UI.ScrollRect>(true);

                if(rect != null)
                    rect.verticalNormalizedPosition = 1.0f;

                break;
            case "buttons" :
                objCredits.SetActive(false);
                objButtons.SetActive(true);
                break;
            case "contact" :
                Application.OpenURL(LocalizationController.Instance.GetLocalizedValue("MAIL_URL"));
                break;
            // UpdateButtons runs right away, and runs again through the authentication event if
            // that fires.
            case "services" :
                GameServiceController.OnLoginButton();
                UpdateButtons();
                break;
            case "achievements":
                GameServiceController.ShowAchivementboard();
                break;
			default:
                break;
        }

        SoundPlayer.Instance.Play(ESound.button);
    }

    private void UpdateButtons()
    {
        // Each pair shows the button for the opposite state: with music on, only the off button is
        // visible.
        btnMusicOn.gameObject.SetActive(Options.playMusic == false);
        btnMusicOff.gameObject.SetActive(Options.playMusic == true);
        btnSoundOn.gameObject.SetActive(Options.playSounds == false);
        btnSoundOff.gameObject.SetActive(Options.playSounds == true);
        
        // The overlay mirrors the game service's login state.
        if(GameServiceController.Authenticated == true)
            overlayLoggedIn.SetActive(true);
        else
            overlayLoggedIn.SetActive(false);

        btnServices.gameObject.SetActive(true);
		
		btnAchievements.gameObject.SetActive(true);
    }
}
