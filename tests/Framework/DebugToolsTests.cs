/*
 * Tests for the framework's debug and utility code, each starting from the empty world
 * FrameworkTest sets up and advanced frame by frame through PlayerLoop. Scene objects come from
 * Obj and NewCamera, private serialized fields are filled through Set, and internal types are
 * reached by name with FrameworkType. The checks cover cameras and view modes, cheat registration,
 * per-second measurements, screen capture, verification messages, application and scene helpers,
 * bundle and scene libraries read from JSON, and the Zzz extension helpers. The library test
 * resets the singletons and the data path in a finally block, so later tests do not see its data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Framework
{
	public class DebugToolsTests : FrameworkTest
	{
		/// <summary>
		/// Builds a root object named _name that holds only a Camera, and returns that Camera.
		/// </summary>
		static Camera NewCamera(string _name)
		{
			return Obj(_name, null, typeof(Camera)).GetComponent<Camera>();
		}

		[Fact]
		public void DebugViewModeConfigSwitchesModulesAndRestoresTheCamera()
		{
			Camera camera = NewCamera("Main Camera");
			camera.backgroundColor = Color.black;
			// The module types are internal to the framework, so they are created by name and cast
			// to their shared base.
			AbstractDebugViewModeModule mipmap = (AbstractDebugViewModeModule)ScriptableObject.CreateInstance(FrameworkType("DebugViewModeModuleMipmap"));
			AbstractDebugViewModeModule none = (AbstractDebugViewModeModule)ScriptableObject.CreateInstance(FrameworkType("DebugViewModeModuleNone"));
			DebugViewModeConfig config = ScriptableObject.CreateInstance<DebugViewModeConfig>();
			// m_Modules is private, so the list is written by reflection: index 0 is the mipmap
			// module and index 1 the none module.
			Set(config, "m_Modules", new List<AbstractDebugViewModeModule> { mipmap, none });
			// Mipmap mode switches the camera to a solid clear of grey at half brightness with
			// zero alpha.
			config.SetModule(0, camera);
			Assert.Same(mipmap, config.activeModule);
			Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0f), camera.backgroundColor);
			// The none module restores the Skybox flags the camera had and the black background
			// set above, so the config must keep the camera's earlier clear settings.
			config.SetModule(1, camera);
			Assert.Same(none, config.activeModule);
			Assert.Equal(CameraClearFlags.Skybox, camera.clearFlags);
			Assert.Equal(Color.black, camera.backgroundColor);
		}

		[Fact]
		public void VacuumShadersDebugViewModeSwapsToTheDebugCameraOnKeyQAndBack()
		{
			// The main camera sits away from the origin, so the copied position can be seen on the
			// debug camera.
			Camera main = NewCamera("Main Camera");
			main.transform.position = new Vector3(0f, 1f, -10f);
			Camera debug = NewCamera("Debug Camera");
			debug.enabled = false;
			// The debug camera starts disabled and reaches DebugViewMode through its private
			// m_DebugCamera field.
			Set(Obj("DebugViewMode", null, typeof(DebugViewMode)).GetComponent<DebugViewMode>(), "m_DebugCamera", debug);
			// The first Q swaps to the debug camera, which clears to black and is moved to the
			// main camera's position; a second Q swaps back.
			Program.Execute("key Q");
			Assert.False(main.enabled);
			Assert.True(debug.enabled);
			Assert.Equal(CameraClearFlags.SolidColor, debug.clearFlags);
			Assert.Equal(Color.black, debug.backgroundColor);
			Assert.Equal(main.transform.position, debug.transform.position);
			Program.Execute("key Q");
			Assert.True(main.enabled);
			Assert.False(debug.enabled);
		}

		// the fallback camera is off at first, and on only while no other camera renders to the screen
		[Theory]
		[InlineData(CameraClearFlags.Skybox, false, true, false)]
		[InlineData(CameraClearFlags.Nothing, false, true, true)]
		[InlineData(CameraClearFlags.Skybox, true, true, true)]
		[InlineData(CameraClearFlags.Skybox, false, false, true)]
		public void FallbackCameraRendersOnlyWithoutAnotherScreenCamera(CameraClearFlags _flags, bool _toTexture, bool _enabled, bool _fallback)
		{
			// The object stays inactive until the component's m_Camera is filled, so activation
			// finds the camera already assigned.
			GameObject go = new GameObject("Fallback");
			go.SetActive(false);
			Camera fallback = go.AddComponent<Camera>();
			Set(go.AddComponent(FrameworkType("FallbackCamera")), "m_Camera", fallback);
			go.SetActive(true);
			Assert.False(fallback.enabled);
			// Rows: an enabled Skybox camera drawing to the screen keeps the fallback off; a
			// camera that clears Nothing, one drawing into a RenderTexture, or a disabled one each
			// leave the fallback on.
			Camera other = NewCamera("Main Camera");
			other.clearFlags = _flags;
			other.targetTexture = _toTexture ? new RenderTexture() : null;
			other.enabled = _enabled;
			// One frame is enough for the fallback to look at the other cameras and set its own
			// enabled state.
			PlayerLoop.RunFrame();
			Assert.Equal(_fallback, fallback.enabled);
		}

		/// <summary>
		/// An empty type that serves only as a key for CheatUtility.Register.
		/// </summary>
		sealed class CheatProbe
		{
		}

		[Fact]
		public void DebugAndCheatOnlyObjectsAndCheatRegistration()
		{
			// The debug-only object stays active exactly when ApplicationUtility.isDebug is true;
			// the cheat-only object is expected inactive in this run.
			Assert.Equal(ApplicationUtility.isDebug, Obj("DebugButton", null, typeof(DebugOnlyGameObject)).activeSelf);
			Assert.False(Obj("CheatButton", null, typeof(CheatOnlyGameObject)).activeSelf);
			string log = Logged(() =>
			{
				// The second registration of the same type is refused with a logged message and
				// leaves a single entry.
				CheatUtility.Register(typeof(CheatProbe));
				CheatUtility.Register(typeof(CheatProbe));
			});
			Assert.Single(CheatUtility.registeredTypes, t => t == typeof(CheatProbe));
			Assert.Contains("has already been registered", log);
		}

		// each second: frames per second and ms per frame; metres moved per second
		[Fact]
		public void PerformanceTrackerAndTrackVelocityMeasureEverySecond()
		{
			Obj("Tracker", null, typeof(PerformanceTracker));
			GameObject cat = new GameObject("Cat");
			TrackVelocity velocity = Obj("Velocity", null, typeof(TrackVelocity)).GetComponent<TrackVelocity>();
			velocity.target = cat.transform;
			// The asserted 30 fps means these 66 frames span 2.2 s, which is at least two
			// one-second samples; the cat moves 0.1 m each frame.
			for (int frame = 0; frame < 66; frame++)
			{
				cat.transform.position += new Vector3(0.1f, 0f, 0f);
				PlayerLoop.RunFrame();
			}
			// 30 frames in a second gives fps 30 and 1000 / 30 = 33.33 ms per frame; 0.1 m × 30
			// frames is 3 m/s, checked with a 0.1 margin.
			Assert.Equal(30, PerformanceTracker.fps);
			Assert.Equal(33.33f, PerformanceTracker.cpuMs, 2);
			Assert.InRange(velocity.avgSpeed, 2.9f, 3.1f);
		}

		[Fact]
		public void ScreenCaptureLeavesTheCameraAsItWas()
		{
			Camera camera = NewCamera("Main Camera");
			RenderTexture own = new RenderTexture();
			camera.targetTexture = own;
			camera.aspect = 1.5f;
			// The capture renders into the given texture, and afterwards the camera's own target
			// texture and its 1.5 aspect must be as they were.
			ScreenCaptureUtility.CaptureCamera(camera, new Material(), new RenderTexture());
			Assert.Same(own, camera.targetTexture);
			Assert.Equal(1.5f, camera.aspect);
			// A null target texture is reported in the log rather than thrown, since an exception
			// would escape Logged.
			Assert.Contains("'targetTexture' must not be null", Logged(() => ScreenCaptureUtility.CaptureCamera(camera, null, null)));
		}

		[Fact]
		public void VerifyArgsMatchPlatformsAndSortMessagesByPathTypeAndText()
		{
			VerifyArgs args = new VerifyArgs { platforms = EVerifyPlatforms.Desktop };
			// ContainsPlatform is true when the two masks share any flag: Desktop against
			// Desktop|NintendoSwitch passes, NintendoSwitch alone does not.
			Assert.True(args.ContainsPlatform(EVerifyPlatforms.Desktop | EVerifyPlatforms.NintendoSwitch));
			Assert.False(args.ContainsPlatform(EVerifyPlatforms.NintendoSwitch));
			List<VerifyArgs.Message> messages = new List<VerifyArgs.Message>
			{
				new VerifyArgs.Message { targetPath = "b" },
				new VerifyArgs.Message { targetPath = "a", targetType = "Y" },
				new VerifyArgs.Message { targetPath = "a", targetType = "X", text = "2" },
				new VerifyArgs.Message { targetPath = "a", targetType = "X", text = "1" }
			};
			// Messages sort by targetPath, then targetType, then text; unset fields join as empty,
			// so the lone 'b' entry comes last as 'b//'.
			messages.Sort();
			Assert.Equal("a/X/1 a/X/2 a/Y/ b//", string.Join(" ", messages.Select(m => m.targetPath + "/" + m.targetType + "/" + m.text)));
		}

		[Fact]
		public void ApplicationUtilityGivesRevisionPathsFrameRateAndQuits()
		{
			Assert.Equal("654", ApplicationUtility.versionControlRevision);
			Assert.Equal("96ee099", ApplicationUtility.versionControlHash);
			// The name is lowercased and placed in the bundles folder under streaming assets:
			// 'Cats.JSON' becomes bundles/cats.json.
			Assert.Equal(Path.Combine(Application.streamingAssetsPath, "bundles/cats.json"), ApplicationUtility.CombineBundlePath("Cats.JSON"));
			// The setter passes the value on to Application.targetFrameRate.
			ApplicationUtility.targetFrameRate = 30;
			Assert.Equal(30, Application.targetFrameRate);
			Assert.True(ApplicationUtility.supportsQuit);
			// Quit shows up as a quit request on PlayerLoop, which the test can read.
			ApplicationUtility.Quit();
			Assert.True(PlayerLoop.quitRequested);
		}

		// addon scenes ("<scene>_<addon>") only when asked; game scenes start with "game_"
		[Theory]
		[InlineData(false, false, "boot,game_shelter,menu")]
		[InlineData(true, true, "game_shelter,game_shelter_night")]
		public void ApplicationUtilityListsTheSceneNames(bool _gameOnly, bool _addons, string _names)
		{
			// The four scenes are registered at build indices 0 to 3 in this order, each with an
			// empty load action.
			string[] scenes = { "boot", "game_shelter", "game_shelter_night", "menu" };
			for (int i = 0; i < scenes.Length; i++)
				PlayerLoop.RegisterScene(i, scenes[i], () => { });
			List<string> names = new List<string>();
			if (_gameOnly)
				ApplicationUtility.GetGameSceneNames(names, _addons);
			else
				ApplicationUtility.GetSceneNames(names, _addons);
			// Without addons, game_shelter_night is dropped as an addon of game_shelter; asking
			// for game scenes only drops boot and menu, which lack the game_ prefix.
			Assert.Equal(_names, string.Join(",", names));
		}

		[Fact]
		public void BundleAndSceneLibrariesLoadFromTheirJsonFiles()
		{
			string oldPath = Application.persistentDataPath;
			// A fresh folder under the temp path becomes the data path, so the JSON files written
			// here are kept apart from other runs.
			string dir = Path.Combine(Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N"));
			PlayerLoop.SetDataPath(dir);
			try
			{
				Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "bundles"));
				// Cats depends on shared, and shared lists itself in its own chain; the bundle
				// sizes are 10 and 20.
				File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "bundles", "bundle_library.json"),
					"{\"m_List\":[{\"bundleName\":\"Cats\",\"dependencyChain\":[\"shared\"],\"bundleSize\":10,\"isPersistent\":true}," +
					"{\"bundleName\":\"shared\",\"dependencyChain\":[\"shared\"],\"bundleSize\":20}]}");
				// sceneRef holds the parts m_G, m_U, m_I and m_D as 1, 2, 3 and -1.
				File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "scene_library.json"),
					"{\"m_List\":[{\"sceneRef\":{\"m_G\":1,\"m_U\":2,\"m_I\":3,\"m_D\":-1},\"sceneName\":\"game_shelter\"}]}");
				// Clearing the cached singletons makes the next call load both libraries from the
				// files just written.
				Set(null, "s_Instance", null, typeof(AssetBundleLibrary));
				Set(null, "s_Instance", null, typeof(SceneLibrary));
				Assert.Equal(2, AssetBundleLibrary.GetManifestCount());
				// Bundle names are matched ignoring case: 'cats', 'CATS' and 'SHARED' find the
				// entries written as 'Cats' and 'shared'.
				Assert.True(AssetBundleLibrary.IsPersistent("cats"));
				Assert.Equal(new[] { "shared" }, AssetBundleLibrary.GetDependencyChain("CATS"));
				Assert.Equal(20, AssetBundleLibrary.GetLargestBundleSize());
				Assert.Same(AssetBundleLibrary.GetManifest(1), AssetBundleLibrary.FindManifest("SHARED"));
				// A bundle whose chain contains itself is marked circular; Cats, whose chain holds
				// only shared, is not.
				Assert.True(AssetBundleLibrary.GetManifest(1).hasCircularDependency);
				Assert.False(AssetBundleLibrary.GetManifest(0).hasCircularDependency);
				// The 32 hex digits are the four parts in order, 00000001, 00000002, 00000003 and
				// ffffffff for -1, so this is the reference from the JSON, and it converts back
				// unchanged.
				SceneReference shelter = SceneReference.FromGUID("000000010000000200000003ffffffff");
				Assert.Equal("000000010000000200000003ffffffff", SceneReference.ToGUID(shelter));
				Assert.True(shelter.isValid);
				Assert.True(shelter != default(SceneReference));
				Assert.Equal("game_shelter", SceneLibrary.GetSceneName(shelter));
				// An unknown or default reference gives an empty name, not null.
				Assert.Equal("", SceneLibrary.GetSceneName(default(SceneReference)));
			}
			finally
			{
				// The singletons are cleared again and the data path restored, so later tests
				// start without these libraries.
				Set(null, "s_Instance", null, typeof(AssetBundleLibrary));
				Set(null, "s_Instance", null, typeof(SceneLibrary));
				PlayerLoop.SetDataPath(oldPath);
				Directory.Delete(dir, true);
			}
		}

		[Theory]
		[InlineData("Press $(KEY) or $(key)", "$(Key)", "Q", "Press Q or Q")]
		[InlineData("aa", "a", "aa", "aaaa")]
		[InlineData("abc", "B", null, "ac")]
		public void ZzzStringReplacesIgnoringCase(string _text, string _old, string _new, string _result)
		{
			// Rows: every match of $(Key) is replaced whatever its case; replaced text is not
			// searched again, so replacing 'a' with 'aa' in 'aa' gives 'aaaa'; a null replacement
			// removes each match.
			Assert.Equal(_result, ZzzString.Replace(_text, _old, _new, StringComparison.OrdinalIgnoreCase));
		}

		[Fact]
		public void ZzzTransformComponentAndAttributeHelpers()
		{
			// Shelter and Box both carry an AudioListener, so the parent lookups below can tell
			// them apart; Cat carries none.
			GameObject shelter = new GameObject("Shelter", typeof(AudioListener));
			GameObject box = Obj("Box", shelter, typeof(AudioListener));
			GameObject cat = Obj("Cat", box);
			Assert.Equal("Shelter/Box/Cat", cat.transform.GetHierarchyPath());
			// The search finds Cat two levels down and ignores case.
			Assert.Same(cat.transform, shelter.transform.FindChildIgnoreCase("CAT"));
			List<Transform> children = new List<Transform>();
			shelter.transform.GetAllChildren(children);
			// Box comes before its child Cat, and the root itself is not in the list.
			Assert.Equal(new[] { box.transform, cat.transform }, children);
			box.SetActive(false);
			// With Box inactive, passing true still accepts Box's listener, while false skips Box
			// and finds Shelter's.
			Assert.Same(box.GetComponent<AudioListener>(), cat.transform.GetComponentInParent<AudioListener>(true));
			Assert.Same(shelter.GetComponent<AudioListener>(), cat.transform.GetComponentInParent<AudioListener>(false));
			cat.transform.localPosition = new Vector3(1f, 2f, 3f);
			cat.transform.MakeLocalIdentity();
			Assert.Equal(Vector3.zero, cat.transform.localPosition);
			// CheatOnlyGameObject carries ClassCommentAttribute through the helper, and GamePad
			// does not.
			Assert.NotNull(ZzzICustomAttributeProvider.GetCustomAttribute<ClassCommentAttribute>(typeof(CheatOnlyGameObject), true));
			Assert.Null(ZzzICustomAttributeProvider.GetCustomAttribute<ClassCommentAttribute>(typeof(GamePad), true));
		}

		// true when the state has (nearly) played to its end; never while in a transition or in another state
		[Fact]
		public void ZzzAnimatorTellsWhenAStateHasCompleted()
		{
			// eat lasts 1 s and sleep 0 s; the trigger 'tired' leads from eat to sleep.
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("eat", 1f);
			controller.AddState("sleep", 0f);
			controller.AddTriggerTransition("eat", "sleep", "tired");
			Animator animator = Obj("Cat", null, typeof(Animator)).GetComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			int eat = Animator.StringToHash("eat"), sleep = Animator.StringToHash("sleep");
			// A null animator counts as completed.
			Assert.True(ZzzAnimator.HasStateCompleted(null, eat));
			PlayerLoop.RunFor(0.5f);
			Assert.False(animator.HasStateCompleted(eat));
			// At 0.5 s into the 1 s state it is not complete by default, but it is when 0.6 is
			// passed as the second argument.
			Assert.True(animator.HasStateCompleted(eat, 0.6f));
			PlayerLoop.RunFor(0.6f);
			Assert.True(animator.HasStateCompleted(eat));
			animator.SetTrigger("tired");
			// The first frame after the trigger is spent in the transition, and the next in sleep,
			// whose zero length completes at once.
			PlayerLoop.RunFrame();
			Assert.False(animator.HasStateCompleted(sleep));
			Assert.False(animator.HasStateCompleted(eat));
			PlayerLoop.RunFrame();
			Assert.True(animator.HasStateCompleted(sleep));
		}
	}
}
