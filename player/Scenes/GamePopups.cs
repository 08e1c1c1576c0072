/*
 * Builds the popup layer of the game scene's UI. Popups creates the manager's group and its
 * Windows parent, then builds the windows and stores them in manager.popups. Window<T> makes the
 * generic windows under that parent; the options window adds a button panel and a credits panel on
 * top of one, and the special offer fills its private fields through Set.
 */
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The PopupManager with a window for every PopupType the game shows; each window's buttons call the
	// manager's OnButton("close"/"yes"/"no"), the options window's own buttons PopupOptions.OnClick.
	public static partial class GameScene
	{
		static PopupManager Popups(GameObject _ui)
		{
			PopupManager manager = Group<PopupManager>(_ui, "Popups");
			// Must be set before any Window call, since Window<T> parents each popup under
			// windowsParent.
			manager.windowsParent = Obj(manager.gameObject, "Windows");

			PopupOptions options = Window<PopupOptions>(manager, "Options", PopupType.options, 0, 0, false);
			GameObject buttons = Obj(options.gameObject, "Buttons");
			options.objButtons = buttons;
			options.btnMusicOn = Btn(buttons, "BtnMusicOn", () => options.OnClick("music_on"));
			options.btnMusicOff = Btn(buttons, "BtnMusicOff", () => options.OnClick("music_off"));
			options.btnSoundOn = Btn(buttons, "BtnSoundOn", () => options.OnClick("sound_on"));
			options.btnSoundOff = Btn(buttons, "BtnSoundOff", () => options.OnClick("sound_off"));
			options.btnServices = Btn(buttons, "BtnServices", () => options.OnClick("services"));
			options.overlayLoggedIn = Obj(options.btnServices.gameObject, "LoggedIn", typeof(Image));
			options.btnAchievements = Btn(buttons, "BtnAchievements", () => options.OnClick("achievements"));
			Btn(buttons, "BtnPolicy", () => options.OnClick("policy"));
			Btn(buttons, "BtnContact", () => options.OnClick("contact"));
			Btn(buttons, "BtnCredits", () => options.OnClick("credits"));
			options.objCredits = Obj(options.gameObject, "Credits", typeof(ScrollRect));
			Loca(options.objCredits, "Text", "CREDITS");
			// The credits' back button sends "buttons", the same string space as the options
			// buttons above.
			Btn(options.objCredits, "BtnBack", () => options.OnClick("buttons"));

			PopupSpecialOffer offer = Window<PopupSpecialOffer>(manager, "SpecialOffer", PopupType.specialOffer, 0, 0, false);
			Set(offer, "_title", Label(offer.gameObject, "Title", ""));
			Set(offer, "_descriptionBulletpoint1", Label(offer.gameObject, "Point1", ""));
			Set(offer, "_descriptionBulletpoint2", Label(offer.gameObject, "Point2", ""));
			Set(offer, "_image", Obj<Image>(offer.gameObject, "Image"));
			// The buy button calls the offer's own OnButton rather than the manager, and its Price
			// label becomes _buyButtonText.
			Set(offer, "_buyButtonText", Label(Btn(offer.gameObject, "BtnBuy", offer.OnButton).gameObject, "Price", ""));

			// Traced through Window: simpleText gets Text0 and no icons, close only; buyDeco gets
			// Text0, Text1, Icon0 and close, yes and no. The timed window also receives the
			// manager through Timed.
			manager.popups = new Popup[]
			{
				options,
				offer,
				Timed(Window<PopupTimed>(manager, "SimpleText", PopupType.simpleText, 1, 0, false), manager),
				Window<Popup>(manager, "SimpleRequest", PopupType.simpleRequest, 1, 0, true),
				Window<Popup>(manager, "IconText", PopupType.iconText, 1, 1, false),
				Window<Popup>(manager, "BuyDeco", PopupType.buyDeco, 2, 1, true),
				MatchSuccess(manager),
				DayReport(manager),
				Clockout(manager),
				Window<Popup>(manager, "News", PopupType.news, 1, 0, true),
				Rating(manager),
			};
			return manager;
		}

		// a popup window with its texts, icons, the close button and, for a question, yes and no (PopupManager shows
		// those its type uses)
		static T Window<T>(PopupManager _manager, string _name, PopupType _type, int _texts, int _icons, bool _question) where T : Popup
		{
			T popup = Obj<T>(_manager.windowsParent, _name);
			GameObject go = popup.gameObject;
			popup.type = _type;
			// With a count of zero the arrays are empty and the loops add nothing. The children
			// are named Text0, Text1, and so on; Menus later finds the news text by the path
			// "News/Text0".
			popup.texts = new Text[_texts];
			for (int i = 0; i < _texts; i++)
				popup.texts[i] = Label(go, "Text" + i, "");
			popup.icons = new Image[_icons];
			for (int i = 0; i < _icons; i++)
				popup.icons[i] = Obj<Image>(go, "Icon" + i);
			// Each window built here gets a close button that reports to the manager, not to the
			// popup itself.
			popup.btnClose = Btn(go, "BtnClose", () => _manager.OnButton("close"));
			if (_question)
			{
				popup.btnYes = Btn(go, "BtnYes", () => _manager.OnButton("yes"));
				Loca(popup.btnYes.gameObject, "Label", "BUTTON_YES");
				popup.btnNo = Btn(go, "BtnNo", () => _manager.OnButton("no"));
				Loca(popup.btnNo.gameObject, "Label", "BUTTON_NO");
			}
			return popup;
		}
	}
}
