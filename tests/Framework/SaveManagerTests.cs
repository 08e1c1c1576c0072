using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Framework
{
	// The SaveManager picks its backend by platform as it wakes; each test has its own data folder, and the platform
	// and the folder are put back as they were found.
	public class SaveManagerTests : FrameworkTest, IDisposable
	{
		static readonly FieldInfo s_Platform = typeof(PlatformUtility).GetField("s_CachedPlatform", BindingFlags.Static | BindingFlags.NonPublic);
		readonly object m_Platform = s_Platform.GetValue(null);
		readonly string m_DataPath = Application.persistentDataPath;

		public SaveManagerTests()
		{
			// Each test has its own folder, so no test loads a file another one wrote.
			PlayerLoop.SetDataPath(PlayerRun.NewDataDir());
		}

		public void Dispose()
		{
			s_Platform.SetValue(null, m_Platform);
			PlayerLoop.SetDataPath(m_DataPath);
		}

		// what the SaveManager logged as it woke on _platform, the first to wake in the process
		static string Wake(RuntimePlatform _platform)
		{
			// The static instance is cleared so the new SaveManager wakes as the first and picks
			// its backend again for _platform.
			Set(null, "s_Instance", null, typeof(SaveManager));
			PlatformUtility.platform = _platform;
			// AddComponent wakes the component inside Logged, so its log is captured.
			return Logged(() => new GameObject("SaveManager").AddComponent<SaveManager>());
		}

		static string SaveFile
		{
			get { return Path.Combine(Application.persistentDataPath, "savegame0.save"); }
		}

		// desktops write a file in the persistent data folder, Android and iOS the preferences; a platform without a backend keeps nothing
		[Theory]
		[InlineData(RuntimePlatform.LinuxPlayer, "file")]
		[InlineData(RuntimePlatform.Android, "prefs")]
		[InlineData(RuntimePlatform.WebGLPlayer, "none")]
		public void EachPlatformSavesThroughItsBackendAndLoadsWhatItSaved(RuntimePlatform _platform, string _backend)
		{
			string log = Wake(_platform);
			SaveManager.Save("savegame0", new byte[] { 1, 2, 171 });
			byte[] data;
			bool loaded = SaveManager.Load("savegame0", out data);

			Assert.Equal(_backend == "none", log.Contains("SaveManager not implemented for platform '" + _platform + "'"));
			Assert.Equal(_backend == "file", File.Exists(SaveFile));
			// The preferences hold the bytes as hex: 1, 2, 171 gives "0102AB". A platform without
			// that backend leaves the key unset, which reads as "".
			Assert.Equal(_backend == "prefs" ? "0102AB" : "", PlayerPrefs.GetString("savegame0"));
			Assert.Equal(_backend != "none", loaded);
			// Without a backend the load gives null.
			Assert.Equal(_backend == "none" ? null : new byte[] { 1, 2, 171 }, data);
			// A slot that was never saved loads nothing and gives null.
			Assert.False(SaveManager.Load("savegame1", out data));
			Assert.Null(data);
		}

		// the file: magic, version and length, the bytes, zeros up to 64 KB; with another magic or an older version it loads nothing
		[Fact]
		public void TheDesktopFileHasItsHeaderAndADamagedHeaderLoadsNothing()
		{
			Wake(RuntimePlatform.LinuxPlayer);
			SaveManager.Save("savegame0", new byte[] { 1, 2, 3 });
			byte[] file = File.ReadAllBytes(SaveFile);
			// The file is 65536 bytes whatever the data length.
			Assert.Equal(65536, file.Length);
			// Four bytes of magic, then version 1 and length 3 as little-endian 32-bit integers,
			// then the 3 data bytes.
			Assert.Equal(new byte[] { 0xEF, 0xBE, 0xAD, 0xDE, 1, 0, 0, 0, 3, 0, 0, 0, 1, 2, 3 }, file.Take(15));
			Assert.All(file.Skip(15), b => Assert.Equal(0, b));

			byte[] data;
			// Byte 0 lies in the magic; byte 4 is the low byte of the version, so zeroing it makes
			// version 0, older than 1.
			foreach (int at in new[] { 0, 4 })
			{
				byte[] damaged = (byte[])file.Clone();
				damaged[at] = 0;
				File.WriteAllBytes(SaveFile, damaged);
				Assert.False(SaveManager.Load("savegame0", out data));
			}
		}
	}
}
