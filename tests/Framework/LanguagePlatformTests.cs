/*
 * Tests for LanguageUtility, PlatformUtility, LanguageConfig and LocaString, which work from
 * static caches of the system language, the game language and the platform. The caches are read by
 * reflection when the test object is built and written back in Dispose, and tests also clear or
 * set them directly to force a fresh lookup. Changes are observed through the Message system, with
 * a receiver that records each language and platform message. Localized text comes from
 * LocaTextAsset objects whose per-language fields and substitute entries are filled by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Renvefen.Framework;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	// LanguageUtility and PlatformUtility keep their values in statics: each test puts them back as it found them
	public class LanguagePlatformTests : FrameworkTest, IDisposable
	{
		/// <summary>
		/// Indices used below: 0 is the system language, 1 the game language, 2 the platform.
		/// </summary>
		static readonly FieldInfo[] s_Caches =
		{
			typeof(LanguageUtility).GetField("s_CachedSystemLanguage", BindingFlags.Static | BindingFlags.NonPublic),
			typeof(LanguageUtility).GetField("s_CachedGameLanguage", BindingFlags.Static | BindingFlags.NonPublic),
			typeof(PlatformUtility).GetField("s_CachedPlatform", BindingFlags.Static | BindingFlags.NonPublic)
		};
		/// <summary>
		/// xUnit builds a new test object for each test and calls Dispose after it, so each test
		/// restores the values it started with.
		/// </summary>
		readonly object[] m_Saved = Array.ConvertAll(s_Caches, f => f.GetValue(null));

		public void Dispose()
		{
			for (int i = 0; i < s_Caches.Length; i++)
				s_Caches[i].SetValue(null, m_Saved[i]);
		}

		sealed class Receiver : IMessageReceiver<LanguageChangedMessage>, IMessageReceiver<PlatformChangedMessage>
		{
			public readonly List<string> got = new List<string>();

			public void OnReceiveMessage(LanguageChangedMessage _message)
			{
				got.Add("language");
			}

			public void OnReceiveMessage(PlatformChangedMessage _message)
			{
				// Records the change as previous>new, for example 'LinuxPlayer>Android'.
				got.Add(_message.previous + ">" + _message.platform);
			}
		}

		[Theory]
		[InlineData("de_DE.UTF-8", LanguageId.DE)]
		[InlineData("es_ES.UTF-8", LanguageId.ES)]
		public void GameLanguageDefaultsToTheSystemLanguage(string _locale, LanguageId _language)
		{
			string old = Environment.GetEnvironmentVariable("LC_ALL");
			// The system language is expected to follow the LC_ALL locale; the old value is put
			// back in finally.
			Environment.SetEnvironmentVariable("LC_ALL", _locale);
			try
			{
				// Both caches go back to Undefined, so gameLanguage is worked out again from the
				// system language.
				s_Caches[0].SetValue(null, LanguageId.Undefined);
				s_Caches[1].SetValue(null, LanguageId.Undefined);
				Assert.Equal(_language, LanguageUtility.gameLanguage);
			}
			finally
			{
				Environment.SetEnvironmentVariable("LC_ALL", old);
			}
		}

		// (the platform is first set before anything read it)
		[Fact]
		public void ChangingGameLanguageOrPlatformSendsOneMessageEach()
		{
			// The language starts at EN_US, so the change to DE is a real change; with the
			// platform cache at -1, the message still names LinuxPlayer as the previous platform.
			LanguageUtility.gameLanguage = LanguageId.EN_US;
			s_Caches[2].SetValue(null, -1);
			Receiver receiver = new Receiver();
			Message.Subscribe<LanguageChangedMessage>(receiver);
			Message.Subscribe<PlatformChangedMessage>(receiver);
			// The second pass sets the same values again and sends nothing, which leaves one
			// message of each kind.
			for (int i = 0; i < 2; i++)
			{
				LanguageUtility.gameLanguage = LanguageId.DE;
				PlatformUtility.platform = RuntimePlatform.Android;
			}
			Message.Unsubscribe<LanguageChangedMessage>(receiver);
			Message.Unsubscribe<PlatformChangedMessage>(receiver);
			Assert.Equal(new[] { "language", "LinuxPlayer>Android" }, receiver.got);
			Assert.Equal(LanguageId.DE, LanguageUtility.gameLanguage);
			Assert.Equal("android", PlatformUtility.platformString);
			Assert.Equal("android", PlatformUtility.platformGroupString);
			// WindowsPlayer falls in the desktop group, while Android's group string is android.
			Assert.Equal("desktop", PlatformUtility.GetPlatformGroupString(RuntimePlatform.WindowsPlayer));
		}

		[Fact]
		public void LanguageConfigFindsTheEntryOfALanguageOrFallsBackToTheFirst()
		{
			LanguageConfig.Entry english = new LanguageConfig.Entry { languages = new[] { LanguageId.EN_US, LanguageId.EN_GB } };
			LanguageConfig.Entry german = new LanguageConfig.Entry { languages = new[] { LanguageId.DE } };
			LanguageConfig.Entry french = new LanguageConfig.Entry { languages = new[] { LanguageId.FR }, available = false };
			LanguageConfig config = ScriptableObject.CreateInstance<LanguageConfig>();
			Set(config, "m_Languages", new[] { english, german, french });
			// An entry matches any language in its list, so EN_GB finds the English entry; JA is
			// in no list and falls back to the first entry.
			Assert.Same(english, config.FindLanguage(LanguageId.EN_GB));
			Assert.Same(german, config.FindLanguage(LanguageId.DE));
			Assert.Same(english, config.FindLanguage(LanguageId.JA));
			// languages leaves out French, which is marked unavailable.
			Assert.Equal(new[] { english, german }, config.languages);
		}

		static LocaTextAsset Text(string _name, string _en, string _de = null)
		{
			LocaTextAsset asset = ScriptableObject.CreateInstance<LocaTextAsset>();
			asset.name = _name;
			// Texts live in per-language fields named after LanguageId members; a null _de leaves
			// German unset, and no other language is filled.
			Set(asset, "EN_US", _en);
			Set(asset, "DE", _de);
			return asset;
		}

		// the game language's text, with $(this:xx), the substitutes, the platform's substitute and $(Platform)
		[Theory]
		[InlineData(LanguageId.EN_US, RuntimePlatform.LinuxPlayer, "Hi Mia (Hallo Mia), press linux")]
		[InlineData(LanguageId.EN_US, RuntimePlatform.Android, "Hi Mia (Hallo Mia), press tap")]
		[InlineData(LanguageId.DE, RuntimePlatform.LinuxPlayer, "Hallo Mia")]
		[InlineData(LanguageId.FR, RuntimePlatform.LinuxPlayer, "<FR: greeting>")]
		public void LocaStringGivesTheTextOfTheGameLanguage(LanguageId _language, RuntimePlatform _platform, string _text)
		{
			LanguageUtility.gameLanguage = _language;
			PlatformUtility.platform = _platform;
			// Rows: $(this:de) inserts this asset's German text with its substitution applied, and
			// $(Name) also matches $(NAME), so keys ignore case; $(Platform:android) applies only
			// on Android and gives 'tap', otherwise $(Platform) gives 'linux'; FR has no text and
			// gives the asset name in '<FR: greeting>'.
			LocaTextAsset greeting = Text("greeting", "Hi $(Name) ($(this:de)), press $(Platform)", "Hallo $(NAME)");
			// SubstituteEntry is a private nested type, so the array and its entries are built by
			// reflection.
			Type entryType = typeof(LocaTextAsset).GetNestedType("SubstituteEntry", BindingFlags.NonPublic);
			Array substitutes = Array.CreateInstance(entryType, 2);
			string[] keys = { "$(Name)", "$(Platform:android)" };
			LocaTextAsset[] texts = { Text("name", "Mia", "Mia"), Text("tap", "tap") };
			for (int i = 0; i < 2; i++)
			{
				object entry = Activator.CreateInstance(entryType);
				Set(entry, "key", keys[i]);
				Set(entry, "text", texts[i]);
				substitutes.SetValue(entry, i);
			}
			Set(greeting, "m_Substitutes", substitutes);
			// LocaString is a struct, so it is boxed once here: reflection writes m_Asset into
			// that box, and the cast below unboxes the filled value before it is converted to
			// string.
			object loca = new LocaString();
			Set(loca, "m_Asset", greeting);
			string text = (LocaString)loca;
			Assert.Equal(_text, text);
			// A LocaString without an asset prints '<null>'.
			Assert.Equal("<null>", default(LocaString).ToString());
		}
	}
}
