using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renvefen.Framework
{
    public static class ApplicationUtility
    {
        private static string s_GitRevision;
        private static string s_GitHash;

        private static string internalRevision
        {
            get { return "654"; }
        }

        private static string internalHash
        {
            get { return "96ee099"; }
        }

        public static string versionControlRevision
        {
            get
            {
                if (s_GitRevision != null)
                {
                    return s_GitRevision;
                }

                var flags = BindingFlags.Static | BindingFlags.NonPublic;
                var property = typeof(ApplicationUtility).GetProperty("internalRevision", flags);
                if (property != null)
                {
                    s_GitRevision = (string)property.GetValue(null, null);
                }

                return s_GitRevision;
            }
        }

        public static string versionControlHash
        {
            get
            {
                if (s_GitHash != null)
                {
                    return s_GitHash;
                }

                var flags = BindingFlags.Static | BindingFlags.NonPublic;
                var property = typeof(ApplicationUtility).GetProperty("internalHash", flags);
                if (property != null)
                {
                    s_GitHash = (string)property.GetValue(null, null);
                }

                return s_GitHash;
            }
        }

        public static int targetFrameRate
        {
        	get { return Application.targetFrameRate; }
        	set
            {
                var platform = PlatformUtility.platform;
                switch (platform)
                {
                    case RuntimePlatform.WebGLPlayer:
                    {

                    }
                    break;

                    default:
                    {
                        Application.targetFrameRate = value;
                    }
                    break;
                }
            }
        }

        public static bool isDebug
        {
        #if DEBUG
            get { return true; }
		#else
            get { return false; }
		#endif
        }

        public static bool isProfile
        {
            get { return false; }
        }

        public static bool assetBundleEnabled
        {
            get { return false; }
        }

        public static bool assetBundleFromMemoryEnabled
        {
            get
            {
                if (assetBundleEnabled == false)
                {
                    return false;
                }

                return false;
            }
        }

        public static bool assetBundleThreadEnabled
        {
            get
            {
                if (assetBundleEnabled == false)
                {
                    return false;
                }

                return false;
            }
        }

        public static string assetBundleUsageString
        {
            get
            {
                var usage = string.Format("assetBundleEnabled={0}", assetBundleEnabled);
                if (assetBundleFromMemoryEnabled) usage += ", LoadFromMemory";
                return usage;
            }
        }

        public static bool supportsQuit
        {
            get
            {
                var supported = false;

                if (isDebug == true)
                {
                    supported = true;
                }

                switch (PlatformUtility.platform)
                {
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.LinuxPlayer:
                    {
                        supported = true;
                    }
                    break;
                }

                return supported;
            }
        }

        public static void Quit()
        {
            if (supportsQuit == false)
            {
                return;
            }

            Application.Quit();
        }
        
        public static string CombineStreamingAssetsPath(string fileName)
        {
            fileName = fileName.ToLower();
            return Path.Combine(Application.streamingAssetsPath, fileName);
        }

        public static string CombineBundlePath(string fileName)
        {
            fileName = fileName.ToLower();
            return Path.Combine(Application.streamingAssetsPath, "bundles/" + fileName);
        }

        /// <summary>
        /// Return the names of the game scenes.
        /// </summary>
        public static void GetGameSceneNames(List<string> sceneNames, bool includeAddonScenes)
        {
            var sceneCount = sceneNames.Count;

            GetSceneNames(sceneNames, includeAddonScenes);

            for (int i = sceneNames.Count - 1; i >= sceneCount; i--)
            {
                var record = false;

                if (sceneNames[i].StartsWith("game_", StringComparison.OrdinalIgnoreCase))
                {
                    record = true;
                }

                if (!record)
                {
                    sceneNames.RemoveAt(i);
                }
            }
        }

        public static void GetSceneNames(List<string> sceneNames, bool includeAddonScenes)
        {
            if (assetBundleEnabled)
            {
                for (int i = 0; i < AssetBundleLibrary.GetManifestCount(); i++)
                {
                    var mf = AssetBundleLibrary.GetManifest(i);
                    if (mf.isScene)
                    {
                        sceneNames.Add(mf.bundleName);
                    }
                }
            }

            if (!assetBundleEnabled)
            {
                for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
                {
                    var path = SceneUtility.GetScenePathByBuildIndex(i);
                    sceneNames.Add(Path.GetFileNameWithoutExtension(path));
                }
            }

            if (!includeAddonScenes)
            {
                for (int i = 0; i < sceneNames.Count; i++)
                {
                    var sceneName = sceneNames[i];

                    for (int j = sceneNames.Count - 1; j >= i; j--)
                    {
                        if (i == j)
                        {
                            continue;
                        }

                        var addonSceneName = sceneNames[j];
                        if (addonSceneName.StartsWith(sceneName + "_", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            sceneNames.RemoveAt(j);
                        }
                    }
                }
            }
        }
    }
}
