/*
 * Maps SceneReference values to scene names using a list loaded from scene_library.json in the
 * streaming assets folder. The first GetSceneName call triggers the load and later calls reuse the
 * cached instance; a missing file gives an empty library, so every lookup then returns an empty
 * string. Instances built with EditorCreateSceneLibrary and filled with AddScene are separate from
 * that shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// A container to emulate acces to scene by their GUIDs. Use this class to load and access scenes.
    /// </summary>
    [Serializable]
    public sealed class SceneLibrary
    {
        public const string k_FileName = "scene_library.json";

        private static SceneLibrary s_Instance;

        private static SceneLibrary instance
        {
            get
            {
                if (s_Instance != null)
                {
                    return s_Instance;
                }
                
                string path = ApplicationUtility.CombineStreamingAssetsPath(k_FileName);
                
                // Cached after the first load, so changes made to the file later in the run are
                // not seen.
                s_Instance = LoadFromFile(path);

                return s_Instance;
            }
        }

        public static string GetSceneName(SceneReference sceneRef)
        {
            SceneLibrary library = instance;
            // Linear search; with duplicate references the first added entry wins, and no match
            // gives String.Empty.
            for (int index = 0; index < library.m_List.Count; index++)
            {
                if (library.m_List[index].sceneRef == sceneRef)
                {
                    return library.m_List[index].sceneName;
                }
            }
            
            return String.Empty;
        }
        
        public static SceneLibrary EditorCreateSceneLibrary()
        {
            return new SceneLibrary();
        }

        [Serializable]
        private struct Entry
        {
            public SceneReference sceneRef;
            public string sceneName;
        }
        
        [SerializeField] private List<Entry> m_List = new List<Entry>();

        public void AddScene(string sceneName, SceneReference sceneRef)
        {
            var entry = new SceneLibrary.Entry();
            entry.sceneName = sceneName;
            entry.sceneRef = sceneRef;
            
            // Appended without any duplicate check.
            m_List.Add(entry);
        }
        
        private static SceneLibrary LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                // Return an empty config file, probably a new project
                return new SceneLibrary();
            }
            
            string data = File.ReadAllText(path, Encoding.UTF8);
            
            // JsonUtility fills the serialized m_List field, so the list in the file is keyed by
            // that field name.
            return JsonUtility.FromJson<SceneLibrary>(data);
        }
    }
}
