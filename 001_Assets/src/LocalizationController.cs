using UnityEngine;
using System;
using System.Collections.Generic;

// the game's texts: Resources/Localization.txt, one "KEY=text" a line ("\n" in a text is a line break)
public class LocalizationController
{
	static LocalizationController instance;

	public static LocalizationController Instance
	{
		get
		{
			if(instance == null)
				instance = new LocalizationController();

			return instance;
		}
	}

	public Language Language { get; private set; }

	Dictionary<string, string> texts = new Dictionary<string, string>();

	LocalizationController()
	{
		Language = Application.systemLanguage == SystemLanguage.German ? Language.German : Language.English;

		TextAsset asset = Resources.Load<TextAsset>("Localization");
		string[] lines = asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < lines.Length; i++)
		{
			int split = lines[i].IndexOf('=');
			if(split > 0)
				texts[lines[i].Substring(0, split)] = lines[i].Substring(split + 1).Replace("\\n", "\n");
		}
	}

	// before the first scene wakes: the FontManager picks the language's font set, labels take its fonts
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void Load()
	{
		FontManager.SetLocaChars(string.Concat(Instance.texts.Values), Instance.Language.ToString());
	}

	public string GetLocalizedValue(string _key)
	{
		bool found;
		return GetLocalizedValue(_key, out found);
	}

	// a key without text answers the key
	public string GetLocalizedValue(string _key, out bool _found)
	{
		string text;
		_found = texts.TryGetValue(_key, out text);
		return _found ? text : _key;
	}

	public bool Exists(string _key)
	{
		return texts.ContainsKey(_key);
	}
}
