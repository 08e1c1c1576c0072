/*
 * Holds the list of bundle manifests read from a JSON file in the streaming assets bundle folder
 * and answers lookups on it. The static members all go through a lazily created instance, so the
 * file is read on first use and kept for the rest of the run. A missing file yields an empty
 * library. Lookups compare bundle names without regard to case and scan the list in order, so the
 * first matching manifest wins.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security;
using System.Runtime;

using UnityEngine;
using UnityEngine.Networking;

using Encoding = System.Text.Encoding;

namespace Renvefen.Framework
{
    //  AssetBundleLibrary
    //
    [Serializable]
    public sealed class AssetBundleLibrary
    {
        [Serializable]
        public class Manifest
        {
            public string bundleName = string.Empty;
            public string[] directDependencies = new string[0];
            public string[] dependencyChain = new string[0];
            public long bundleSize;
            public uint bundleCRC;
            public bool isPersistent;
            public bool isScene;

            /// <summary>
            /// True when the bundle's own name appears in its dependency chain, compared without
            /// regard to case; an empty chain gives false.
            /// </summary>
            public bool hasCircularDependency
            {
                get
                {
                    for (int i = 0; i < dependencyChain.Length; i++)
                    {
                        if (string.Equals(bundleName, dependencyChain[i], StringComparison.OrdinalIgnoreCase) == true)
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }

            public override string ToString()
            {
                return string.Format("bundleName: {0}, directDependencies: {1}, dependencyChain: {2}", bundleName, directDependencies.Length, dependencyChain.Length);
            }
        }

        //  PUBLIC
        //
        public const string k_FileName = "bundle_library.json";

        public int count
        {
            get { return m_List.Count; }
        }

        public Manifest this[int index]
        {
            get { return m_List[index]; }
        }

        public static int GetManifestCount()
        {
            return instance.count;
        }

        public static Manifest GetManifest(int index)
        {
            return instance[index];
        }

        /// <summary>
        /// Returns null when no manifest matches; with duplicate names the first in list order is
        /// returned.
        /// </summary>
        public static Manifest FindManifest(string bundleName)
        {
            var mf = (Manifest)null;
            for(int i = 0; i < instance.count; i++)
            {
                if (!string.Equals(bundleName, instance[i].bundleName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                mf = instance[i];
                break;
            }

            return mf;
        }

        public static bool IsPersistent(string bundleName)
        {
            var mf = instance.FindManifestByBundleName(bundleName);
            return mf.isPersistent;
        }

        public static string[] GetDependencyChain(string bundleName)
        {
            var mf = instance.FindManifestByBundleName(bundleName);
            return mf.dependencyChain;
        }

        /// <summary>
        /// Returns 0 for an empty library, and also when every size is zero or negative, since the
        /// scan starts from zero.
        /// </summary>
        public static long GetLargestBundleSize()
        {
            var size = 0L;
            for (int i = 0; i < instance.count; i++)
            {
                if (instance[i].bundleSize > size)
                {
                    size = instance[i].bundleSize;
                }
            }

            return size;
        }


        //  PRIVATE
        //
        private static AssetBundleLibrary s_Instance;

        /// <summary>
        /// The only serialized field of the library, so it is what JsonUtility fills from the
        /// file's JSON.
        /// </summary>
        [SerializeField]
        private List<Manifest> m_List = new List<Manifest>();

        private static AssetBundleLibrary instance
        {
            get
            {
                if (s_Instance != null)
                {
                    return s_Instance;
                }

                // The file name is lowercased and placed under the bundles folder of the streaming
                // assets path before loading.
                var path = ApplicationUtility.CombineBundlePath(k_FileName);
                s_Instance = LoadFromFile(path);

                return s_Instance;
            }
        }

        public static AssetBundleLibrary LoadFromFile(string path)
        {
            if (File.Exists(path) == false)
            {
                // The instance getter caches this empty library, so the file is not looked for
                // again later in the run.
                return new AssetBundleLibrary();
            }

            var json = File.ReadAllText(path, Encoding.UTF8);
            return JsonUtility.FromJson<AssetBundleLibrary>(json);
        }

        /// <summary>
        /// Instance counterpart of FindManifest; returns null when nothing matches.
        /// </summary>
        public Manifest FindManifestByBundleName(string bundleName)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                var manifest = m_List[i];
                if (string.Equals(manifest.bundleName, bundleName, StringComparison.OrdinalIgnoreCase))
                {
                    return manifest;
                }
            }

            return null;
        }

        /// <summary>
        /// Appends without checking for an existing manifest of the same name, so lookups keep
        /// returning the earlier one.
        /// </summary>
        public void AddManifest(Manifest e)
        {
            m_List.Add(e);
        }
    }
}
