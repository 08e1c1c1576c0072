using Renvefen.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// Scene 0: the QualitySetter with its request popup; it waits for the Resources asset "test", then loads scene 1.
	// The SaveManager and the OnlineTester live here and stay loaded (DontDestroyOnLoad), so do the FontManager,
	// the options menu and the developer overlay (GameMenus.cs). The NewsRemover deletes an old version's news file.
	public static class BootScene
	{
		public static void Build()
		{
			GameScene.BootMenus();
			Obj(null, "SaveManager", typeof(SaveManager));
			Obj(null, "OnlineTester", typeof(OnlineTester));
			Obj(null, "NewsRemover", typeof(NewsRemover));
			Obj(null, "EventSystem", typeof(EventSystem));

			QualitySetter setter = Obj<QualitySetter>(null, "QualitySetter");

			GameObject ui = Obj(null, "UI", typeof(Canvas));
			GameObject request = Obj(ui, "Request", typeof(Image));
			setter.objRequest = request;
			setter.requestPopupText = Label(request, "Text", "");
			Loca(Btn(request, "BtnYes", () => setter.OnPopup(true)).gameObject, "Label", "BUTTON_YES");
			Loca(Btn(request, "BtnNo", () => setter.OnPopup(false)).gameObject, "Label", "BUTTON_NO");
			AsSaved(PlayerLoop.GetRootObjects());
		}
	}
}
