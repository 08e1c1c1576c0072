using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// Caring beyond bowls and items: the minigames (stroke and brush, the dog's ball game outdoors), the AnimalAction
	// and Clipboard UI groups, a check-up case per illness, the dog box's door with the outdoor area, the music decos.
	public static partial class GameScene
	{
		// MinigameManager's prefabs: the stroke game with its effect, the ball game with the ball the dog runs to
		static void Minigames(MinigameManager _manager)
		{
			GameObject stroke = PlayerLoop.CreatePrefab("Stroke");
			StrokeMinigame strokeGame = stroke.AddComponent<StrokeMinigame>();
			strokeGame.strokeEffect = Obj<ParticleSystem>(stroke, "StrokeEffect");
			strokeGame.brushIcon = Art("brush");
			strokeGame.nonItemStrokeProperties = new Properties { attitude = 2 };

			GameObject play = PlayerLoop.CreatePrefab("PlayOutdoor");
			DogPlayMinigame ballGame = play.AddComponent<DogPlayMinigame>();
			GameObject ball = Obj(play, "Ball", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(AnimalTarget), typeof(FingerForce));
			ball.GetComponent<MeshFilter>().mesh = new Mesh { name = "ball" };
			ball.GetComponent<FingerForce>().forceTarget = Obj(play, "ForceTarget");
			ballGame.ball = ball.GetComponent<AnimalTarget>();
			ballGame.ball.type = AnimalTargetType.Play;
			ballGame.ball.stopDistance = 0.3f;

			_manager.prefabs = new[]
			{
				new MinigamePrefab { type = MinigameType.Stroke, prefab = stroke },
				new MinigamePrefab { type = MinigameType.PlayOutdoor, prefab = play },
			};
			AsSaved(new[] { stroke, play });
		}

		// the check-up quiz of each illness: the description and three treatments, the right one's number
		static void InspectionCases(Illnesses _illnesses)
		{
			_illnesses.inspectionCases = new[]
			{
				Case(AnimalIllness.allergy, 2),
				Case(AnimalIllness.kidneyAilment, 3),
				Case(AnimalIllness.dehydration, 1),
			};
		}

		static InspectionCase Case(AnimalIllness _illness, int _correct)
		{
			string id = "INSPECTION_" + _illness.ToString().ToUpperInvariant();
			return new InspectionCase { illness = _illness, locaIdDescription = id, locaIdChoice1 = id + "_1", locaIdChoice2 = id + "_2", locaIdChoice3 = id + "_3", correctAnswer = _correct };
		}

		// the in-box condition slider, stroke meter and empty-box text, and the clipboard; their states
		static void CareUI(GameObject _ui, UIStateData[] _states)
		{
			AnimalAction action = Group<AnimalAction>(_ui, "AnimalAction");
			GameObject go = action.gameObject;
			action.sliderAnimalOverall = Obj<Slider>(go, "Condition");
			action.txtEmptyBox = Label(go, "EmptyBox", "");
			GameObject progress = Obj(go, "Progress");
			action.sliderStroke = Obj<Slider>(progress, "StrokeMeter");
			action.sliderCare = Obj<Slider>(progress, "BrushMeter");
			ShownWhile(action, "showProgress", progress);

			Clipboard board = Clipboard(_ui);
			foreach (UIStateData state in _states)
			{
				// the condition under the inventory (whose back key leaves the box), the clipboard over it
				if (state.id == UIStateID.inBox || state.id == UIStateID.box || state.id == UIStateID.stroke)
					state.visibleGroups = new UIGroup[] { action }.Concat(state.visibleGroups).ToArray();
				else if (state.id == UIStateID.clipboard)
					state.visibleGroups = state.visibleGroups.Concat(new UIGroup[] { board }).ToArray();
			}
		}

		// the animal's record with the check-up button and its quiz
		static Clipboard Clipboard(GameObject _ui)
		{
			Clipboard board = Group<Clipboard>(_ui, "Clipboard");
			GameObject go = board.gameObject;
			board.icon = Obj<Image>(go, "Icon");
			board.txtType = Label(go, "Type", "");
			board.txtName = Label(go, "Name", "");
			board.txtAge = Label(go, "Age", "");
			board.txtStatus = Label(go, "Status", "");
			board.sliderWeight = Obj<Slider>(go, "Weight");
			board.sliderHealth = Obj<Slider>(go, "Health");
			board.sliderActivity = Obj<Slider>(go, "Activity");
			board.sliderAttitude = Obj<Slider>(go, "Attitude");
			board.furCareObject = Obj(go, "FurCare");
			board.sliderCare = Obj<Slider>(board.furCareObject, "Slider");
			board.btnCheckup = Btn(go, "BtnCheckup", board.OnCheckup);
			Btn(go, "BtnClose", board.OnClose);

			GameObject quiz = Obj(go, "Quiz");
			board.txtQuestion = Label(quiz, "Question", "");
			board.txtAnswers = new Text[3];
			for (int i = 0; i < board.txtAnswers.Length; i++)
			{
				int answer = i + 1;
				board.txtAnswers[i] = Label(Btn(quiz, "BtnAnswer" + answer, () => board.OnAnswer(answer)).gameObject, "Label", "");
			}
			Btn(quiz, "BtnBack", () => board.OnAnswer(-1));
			ShownWhile(board, "quiz", quiz);
			return board;
		}

		// the group's clip that shows _panel while its animator's _bool is set: visible -> _bool -> visible
		static void ShownWhile(UIGroup _group, string _bool, GameObject _panel)
		{
			ShownInState shown = ScriptableObject.CreateInstance<ShownInState>();
			shown.target = Off(_panel);
			RuntimeAnimatorController c = _group.animator.runtimeAnimatorController;
			c.AddState(_bool, 0f, shown);
			c.AddTransition(_bool, "hide_instant", "hide_instant", true);
			c.AddTransition(_bool, "hide", "show", false);
			c.AddTransition(_bool, "visible", _bool, false);
			c.AddTransition("visible", _bool, _bool, true);
		}

		// the dog box's yard (Shelter/Outdoor) beside it, the door between them (Door) and the targets on either side of
		// the door and in the yard; tapped, the yard takes the camera; a play item dropped there starts the ball game
		static void Outdoors(AnimalBox _box)
		{
			Vector3 pos = _box.transform.position;
			OutdoorArea area = Clickable<OutdoorArea>(_box.transform.parent.parent.gameObject, "Outdoor", ClickTargetType.play, pos + new Vector3(-5f, 0f, 1f));
			area.GetComponent<BoxCollider>().size = new Vector3(3f, 0.1f, 4f);
			area.camTargetEnter = Target(area.gameObject, "CamEnter", CameraTargetType.pet_screen, area.transform.position + new Vector3(0f, 4f, -5f), 35f);
			area.gameObject.AddComponent<DropZone>().dropZoneType = DropZoneType.Custom;
			_box.outdoorArea = area;

			Door door = Clickable<Door>(_box.gameObject, "Door", ClickTargetType.boxDoor, pos + new Vector3(-2.5f, 0f, 1f));
			door.gameObject.AddComponent<Animation>();
			door.animOpen = new AnimationClip { name = "door_open", length = 0.5f };
			door.animClose = new AnimationClip { name = "door_close", length = 0.5f };

			GameObject targets = _box.transform.Find("Targets").gameObject;
			DoorTarget(targets, AnimalTargetType.Out, new Vector3(-2f, 0f, 1f));
			DoorTarget(targets, AnimalTargetType.Door, new Vector3(-2.5f, 0f, 1f));
			DoorTarget(targets, AnimalTargetType.In, new Vector3(-3f, 0f, 1f));
			DoorTarget(targets, AnimalTargetType.Outdoor, new Vector3(-5f, 0f, 1f)).outdoorRange = area.GetComponent<BoxCollider>();
		}

		// the dog runs through the door; its id follows the box's other targets
		static AnimalTarget DoorTarget(GameObject _targets, AnimalTargetType _type, Vector3 _local)
		{
			AnimalTarget target = Obj<AnimalTarget>(_targets, _type.ToString());
			target.id = _targets.transform.childCount - 1;
			target.type = _type;
			target.runInsteadOfWalk = true;
			target.stopDistance = 0.1f;
			target.animQueueSetIdApproach = "walk";
			target.animQueueSetIdLoop = "idle";
			target.transform.position = _targets.transform.position + _local;
			return target;
		}

		// the music decos: tapped, one plays its tune and the others stop
		static void MusicDecos(DecoContainer _container)
		{
			MusicDeco(_container, "Radio", "radio", new Vector3(-5f, 0f, 9f));
			MusicDeco(_container, "Gramophone", "gramophone", new Vector3(5f, 0f, 9f));
		}

		static void MusicDeco(DecoContainer _container, string _name, string _id, Vector3 _pos)
		{
			DecoObject deco = Deco(_container.gameObject, _name, _id, _pos);
			deco.specialType = DecoTypeSpecial.music;
			GameObject go = deco.gameObject;
			go.layer = SceneInput.layerClickable;
			go.AddComponent<BoxCollider>();
			MuteButton3D music = go.AddComponent<MuteButton3D>();
			go.AddComponent<Clickable>().target = music;
			music.sound = Source(go, Clip(_id + "_tune", 20f), true);
			music.gfxSoundOn = Obj(go, "NotesOn");
			music.gfxSoundOff = Obj(go, "NotesOff");
		}
	}

	// stands in for the clip that shows a panel while its state plays (the engine's animator poses nothing)
	public class ShownInState : StateMachineBehaviour
	{
		public GameObject target;

		public override void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
		{
			target.SetActive(true);
		}

		public override void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
		{
			target.SetActive(false);
		}
	}
}
