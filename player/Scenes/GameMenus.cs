using System;
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The menus and the small UI components: in the boot scene the FontManager with its font sets, the options
	// menu's start button and version, the developer overlay; in the game scene the fonts of labels, the start menu's
	// online and offline objects, the store badge that highlights its button, the version in the credits, the news
	// text, the tutorial highlight, the crossfade overlay, the timed notice popup and the animators whose states
	// report to the store and its confirm popup.
	public static partial class GameScene
	{
		// the boot scene's first roots: the FontManager wakes before any label takes its fonts; these stay loaded
		public static void BootMenus()
		{
			FontManager fonts = Obj(null, "FontManager", typeof(FontManager), typeof(DontDestroy), typeof(OneInstance)).GetComponent<FontManager>();
			fonts.fontsets = new[] { Fonts("English"), Fonts("German") };

			// the options menu on the start screen: the policy button and the version (Game.Awake initializes it)
			GameObject menu = Obj(null, "OptionsMenu", typeof(Canvas), typeof(OptionsMenu), typeof(OptionsMenuUI), typeof(DontDestroy));
			OptionsMenuUI ui = menu.GetComponent<OptionsMenuUI>();
			menu.GetComponent<OptionsMenu>().ui = ui;
			ui.objStartButton = Off(Btn(menu, "BtnPolicy", () => ui.OnClick(ui.objStartButton)).gameObject);
			Loca(ui.objStartButton, "Label", "BUTTON_POLICY").GetComponent<IText>().fontType = FontType.bold;
			ui.objVersion = Off(Obj(menu, "Version", typeof(Text), typeof(IText)));
			ui.objVersion.GetComponent<IText>().fontType = FontType.bold;

			// fps and memory, in development builds only (it removes itself from release builds)
			Type overlay = typeof(Game).Assembly.GetType("Renvefen.Game.DevOverlay");
			GameObject dev = Obj(null, "DevOverlay", typeof(Canvas), typeof(Renvefen.Framework.PerformanceTracker), overlay);
			Set(dev.GetComponent(overlay), "m_TextField", Label(dev, "Text", ""));
		}

		// a font set: the language's own font (Resources, by the set's id) replaces the standard and bold ones
		static FontSet Fonts(string _language)
		{
			return new FontSet { id = _language, fontStd = new Font { name = "Fonts/regular" }, fontBold = new Font { name = "Fonts/bold" }, fontCounter = new Font { name = "Fonts/counter" } };
		}

		static void Menus(Game _game, GameObject _ui, StartMenu _start, PopupManager _popups)
		{
			GameObject start = _start.gameObject;
			_start.txtCrosspromoButton.gameObject.AddComponent<IText>().fontType = FontType.bold;
			// the cross promotion needs the internet; the offline note shows without
			Online(start, ConditionalActiveType.online, _start.btnCrosspromo.gameObject);
			Online(start, ConditionalActiveType.offline, Loca(start, "Offline", "OFFLINE").gameObject);
			Loca(start, "FullVersionHint", "FULLVERSION_HINT").gameObject.AddComponent<DisableInFullVersion>();

			PopupOptions options = _popups.windowsParent.transform.Find("Options").GetComponent<PopupOptions>();
			Obj(options.objCredits, "Version", typeof(Text), typeof(VersionText));

			// the news after an update: its text is the window's own
			Set(_game, "_showNews", true);
			_popups.windowsParent.transform.Find("News/Text0").gameObject.AddComponent<LocaText>().id = "NEWS_TEXT";

			// the tutorial's highlight ring (HighlightButtonTask moves it onto a button), its shader animated
			Image highlight = Off(Obj<Image>(_ui, "TutorialHighlight"));
			highlight.material = new Material { name = "TutorialHighlight" };
			highlight.gameObject.AddComponent<TutorialHighlight>();
		}

		// the crossfade between states: the overlay covers the screen, the state changes behind it, the overlay goes
		static void Overlay(GameObject _ui)
		{
			OverlaySwitcher overlay = Obj<OverlaySwitcher>(_ui, "Overlay");
			GroupAnimator(overlay, 0.75f);
			overlay.variations = new[] { new OverlayPicture { editorID = "standard", type = OverlayType.standard, obj = Obj(overlay.gameObject, "Standard", typeof(Image)) } };
		}

		// the store's screen fades in and out, the end of each fade reported to the store (OnAnimatorStateReached)
		static Animator StoreAnimator(GameObject _go)
		{
			OnAnimatorStateReached shown = ScriptableObject.CreateInstance<OnAnimatorStateReached>();
			shown.visible = true;
			RuntimeAnimatorController c = new RuntimeAnimatorController { name = _go.name };
			c.AddState("hidden", 0f);
			c.AddState("fade_in", kUIAnimLength, shown);
			c.AddState("visible", 0f);
			c.AddState("fade_out", kUIAnimLength, ScriptableObject.CreateInstance<OnAnimatorStateReached>());
			c.AddTransition("hidden", "fade_in", "show", true);
			c.AddExitTransition("fade_in", "visible");
			c.AddTransition("visible", "fade_out", "show", false);
			c.AddExitTransition("fade_out", "hidden");
			Animator animator = _go.AddComponent<Animator>();
			animator.runtimeAnimatorController = c;
			return animator;
		}

		// a popup of its own (the store's confirm popup): once hidden it switches itself off (OnPopupHidden); shown
		// again, it starts over from idle
		static Animator PopupAnimator(GameObject _go)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController { name = _go.name };
			c.AddState("idle", 0f);
			c.AddState("visible", 0f);
			c.AddState("hidden", 0f, ScriptableObject.CreateInstance<OnPopupHidden>());
			c.AddTransition("idle", "visible", "show", true);
			c.AddTransition("visible", "hidden", "show", false);
			Animator animator = _go.AddComponent<Animator>();
			animator.runtimeAnimatorController = c;
			return animator;
		}

		// a notice that closes itself after a few seconds
		static Popup Timed(PopupTimed _popup, PopupManager _manager)
		{
			Set(_popup, "_showDuration", 3f);
			Set(_popup, "_manager", _manager);
			return _popup;
		}

		static void Online(GameObject _go, ConditionalActiveType _type, GameObject _obj)
		{
			ConditionalActive conditional = _go.AddComponent<ConditionalActive>();
			conditional.type = _type;
			conditional.objects = new[] { _obj };
		}

		// a count badge that also swaps its button's sprites while it counts
		static Notifier HighlightBadge(Button _button)
		{
			_button.image.sprite = Art(_button.name);
			NotifierWithButtonStateChange notifier = Off(Obj<NotifierWithButtonStateChange>(_button.gameObject, "Notifier"));
			notifier.text = Label(notifier.gameObject, "Count", "");
			notifier.text.gameObject.AddComponent<IText>().fontType = FontType.counter;
			Set(notifier, "_target", _button);
			Set(notifier, "_highlighted", Art(_button.name + "_new"));
			Set(notifier, "_highlightedPressed", Art(_button.name + "_new_pressed"));
			Set(notifier, "_highlightedHighlighted", Art(_button.name + "_new_highlighted"));
			return notifier;
		}
	}
}
