using System.Collections.Generic;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// Scene 1, the game: the Game with its managers, the store, cross promo, the shelter's 3D objects, the camera
	// rig and its targets, the sounds and the UI (GameUI.cs, GamePopups.cs, GameStore.cs). Roots are listed in the order
	// they wake. Lists left unset are empty, as AsSaved leaves them.
	public static partial class GameScene
	{
		// the full-screen UI object whose EventTrigger feeds SceneInput (taps and drags on the 3D scene)
		public const string kInputCatcher = "UI/InputCatcher";

		public static void Build()
		{
			// camera targets wake before the camera: CamControl.Awake reads their field of view
			GameObject targets = Obj(null, "CamTargets");
			CameraTarget menu = Target(targets, "Menu", CameraTargetType.menu, new Vector3(0f, 6f, -12f), 20f);
			CameraTarget start = Target(targets, "Start", CameraTargetType.start, new Vector3(0f, 12f, -10f), 45f);

			Game game = Obj(null, "Game", typeof(Game), typeof(AudioSource)).GetComponent<Game>();
			game.cleanupSound = Clip("cleanup", 1.5f);
			Managers(game);
			Shop(game);

			game.ingameStoreObject = Off(Store());

			CrossPromoWrapper promo = Obj<CrossPromoWrapper>(null, "CrossPromo");
			promo.configs = new[] { new CrossPromoWrapper.PlatformConfig { id = "meowcare", platform = CrossPromo.PlatformID.google, appID = "meowcare" } };
			game.crossPromoWrapper = promo;

			Shelter(game);

			game.camPreview = Obj<Camera>(null, "PreviewCamera");

			game.particleHearts = Obj(null, "HeartParticles");
			Obj(game.particleHearts, "Particles", typeof(ParticleSystem));

			GameObject rig = Obj(null, "CamRig", typeof(CamInterface), typeof(CamControl));
			CamInterface cam = rig.GetComponent<CamInterface>();
			cam.type = CamType.ortho;
			cam.cam = Obj(rig, "Main Camera", typeof(Camera)).GetComponent<Camera>();
			// the listener hears from the box the player is in (ListenerControl)
			Obj(cam.cam.gameObject, "Listener", typeof(AudioListener), typeof(ListenerControl));
			CamControl control = rig.GetComponent<CamControl>();
			control.cam = cam;
			control.standardTargets = new[] { menu, start };

			Sounds();
			Obj(null, "Options", typeof(Options));
			Obj(null, "EventSystem", typeof(EventSystem));
			UI(game);
			GameTutorial.Build(game);
			AsSaved(PlayerLoop.GetRootObjects());
		}

		static CameraTarget Target(GameObject _parent, string _name, CameraTargetType _type, Vector3 _pos, float _pitch)
		{
			GameObject go = Obj(_parent, _name, typeof(Camera), typeof(CameraTarget));
			go.transform.position = _pos;
			go.transform.rotation = Quaternion.Euler(_pitch, 0f, 0f);
			CameraTarget target = go.GetComponent<CameraTarget>();
			target.type = _type;
			return target;
		}

		// the Game's managerObjects and the other game-wide components
		static void Managers(Game _game)
		{
			GameObject parent = _game.gameObject;

			AnimalFactory factory = Obj<AnimalFactory>(parent, "AnimalFactory");

			DayCycle dayCycle = Obj(parent, "DayCycle", typeof(DayCycle), typeof(CreateRandomAnimals)).GetComponent<DayCycle>();

			NWOTutorial tutorial = Obj<NWOTutorial>(parent, "Tutorial");

			Illnesses illnesses = Obj<Illnesses>(parent, "Illnesses");
			InspectionCases(illnesses);
			DecoContainer decos = Obj<DecoContainer>(parent, "DecoContainer");

			_game.managerObjects = new[] { factory.gameObject, dayCycle.gameObject, tutorial.gameObject, illnesses.gameObject, decos.gameObject };

			Obj(parent, "NpcManager", typeof(NpcManager));
			Minigames(Obj<MinigameManager>(parent, "MinigameManager"));
			Obj(parent, "RewardedVideos", typeof(RewardedVideos));
		}

		// the shelter's 3D objects the player taps: clickable colliders on layer 8
		static void Shelter(Game _game)
		{
			GameObject shelter = Obj(null, "Shelter");

			Professor professor = Clickable<Professor>(shelter, "Professor", ClickTargetType.prof, new Vector3(-3f, 0f, 2f));
			professor.icon = Art("professor");
			_game.professor = professor;

			EndDay endDay = Clickable<EndDay>(shelter, "EndDay", ClickTargetType.exit, new Vector3(4f, 0f, 4f));
			endDay.exclamationMark = Obj(endDay.gameObject, "Exclamation");
			endDay.locaID = "END_DAY";
			_game.managerObjects[1].GetComponent<DayCycle>().endDayTrigger = endDay;
			Animals(_game, shelter);
			Visitors(_game, shelter);
		}

		static T Clickable<T>(GameObject _parent, string _name, ClickTargetType _type, Vector3 _pos) where T : ClickTarget
		{
			GameObject go = Obj(_parent, _name, typeof(T), typeof(BoxCollider), typeof(Clickable));
			go.layer = SceneInput.layerClickable;
			go.transform.position = _pos;
			T target = go.GetComponent<T>();
			target.clickTargetType = _type;
			go.GetComponent<Clickable>().target = target;
			return target;
		}

		// the sound player with a clip per sound the game plays, the music theme and the shelter's atmosphere
		static void Sounds()
		{
			GameObject audio = Obj(null, "Audio");
			SoundPlayer player = Obj<SoundPlayer>(audio, "SoundPlayer");
			List<SoundEntry> sounds = new List<SoundEntry>();
			foreach (ESound sound in System.Enum.GetValues(typeof(ESound)))
			{
				SoundCue cue = ScriptableObject.CreateInstance<SoundCue>();
				cue.name = sound.ToString();
				SoundCue.Variation variation = new SoundCue.Variation();
				variation.configs.Add(new SoundConfig { inClip = Clip(sound.ToString(), 0.5f) });
				Set(cue, "m_Variations", new List<SoundCue.Variation> { variation });
				sounds.Add(new SoundEntry { sound = sound, cue = cue });
			}
			player.sounds = sounds.ToArray();

			Source(Obj(audio, "Music", typeof(MusicTheme)), Clip("theme", 60f), true);
			Source(Obj(audio, "Atmosphere", typeof(AtmoSoundPlayer)), Clip("shelter_atmo", 30f), true);
		}
	}
}
