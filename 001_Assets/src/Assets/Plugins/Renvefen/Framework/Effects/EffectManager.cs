/*
 * A static front end to a single pooled effect manager, found in the scene or created on first
 * use. Acquire takes a pooled object, checks that it has an EffectRoot, gives it a new handle id
 * and positions it. PlayOneShot does the same, plays the effect and keeps no handle. An EffectRoot
 * calls Return on itself once it reaches Done.
 */
using System;
using UnityEngine;

namespace Renvefen.Framework
{
    public static class EffectManager
    {
        static EffectManagerInternal s_Instance;

        /// <summary>
        /// Lookup order is the cached reference, then a search of the scene, then a new GameObject
        /// with the component.
        /// </summary>
        static EffectManagerInternal instance
        {
            get
            {
                if (s_Instance != null)
                {
                    return s_Instance;
                }

                s_Instance = UnityEngine.Object.FindObjectOfType<EffectManagerInternal>();
                if (s_Instance != null)
                {
                    return s_Instance;
                }

                s_Instance = new GameObject("Zzz_EffectManager").AddComponent<EffectManagerInternal>();

                return s_Instance;
            }
        }

        public static EffectHandle Acquire(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                return EffectHandle.invalid;
            }

            return instance.AcquireEffect(prefab, position, rotation);
        }

        public static void PlayOneShot(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                return;
            }

            instance.PlayOneShot(prefab, position, rotation);
        }

        /// <summary>
        /// This checks s_Instance instead of the instance property, so returning an effect never
        /// searches for or creates a manager.
        /// </summary>
        internal static void Return(EffectRoot effect)
        {
            if (effect == null || s_Instance == null)
            {
                return;
            }
            instance.Return(effect.gameObject);
        }

        class EffectManagerInternal : AbstractGameObjectPool
        {
            /// <summary>
            /// Starts at 1 because EffectHandle treats id 0 as invalid. Each acquired effect takes
            /// the next id.
            /// </summary>
            int m_HandleId = 1;

            public EffectHandle AcquireEffect(GameObject prefab, Vector3 position, Quaternion rotation)
            {
                var go = Acquire(prefab);
                if (go == null)
                {
                    return EffectHandle.invalid;
                }

                var root = go.GetComponent<EffectRoot>();
                if (root == null)
                {
                    Dbg.Error(prefab, "You are trying to play an effect, but it has no 'EffectRoot' Component. " +
                        "Every effect must have exactly one 'EffectRoot' Component on the top-most prefab level. " +
                        "Please ask a programmer to implement a verifier that makes sure the used prefab has an EffectRoot added.");
                    // The object without an EffectRoot is handed back to the pool instead of
                    // staying out.
                    Return(go);
                    return EffectHandle.invalid;
                }

                EffectHandle handle = new EffectHandle();
                handle.m_Id = m_HandleId++;
                // AddInstance stamps the root with the handle id. Without that, TryGetInstance
                // would reject the root and the positioning on the next line would do nothing.
                handle.AddInstance(root);
                handle.SetPositionAndRotation(position, rotation);

                return handle;
            }

            public void PlayOneShot(GameObject prefab, Vector3 position, Quaternion rotation)
            {
                var go = Acquire(prefab);
                if (go == null)
                {
                    return;
                }

                var root = go.GetComponent<EffectRoot>();
                if (root == null)
                {
                    Dbg.Error(prefab, "You are trying to play an effect, but it has no 'EffectRoot' Component. " +
                        "Every effect must have exactly one 'EffectRoot' Component on the top-most prefab level. " +
                        "Please ask a programmer to implement a verifier that makes sure the used prefab has an EffectRoot added.");
                    Return(go);
                    return;
                }

                EffectHandle handle = new EffectHandle();
                handle.m_Id = m_HandleId++;
                handle.AddInstance(root);
                handle.SetPositionAndRotation(position, rotation);
                handle.Play();

                // isLoop is checked after Play, so a looping one-shot starts and is then stopped
                // at once. It then runs its stop phase (or goes straight to Done if it was still
                // in its play delay) and returns itself to the pool.
                if (handle.isLoop == true)
                {
                    Dbg.Error(prefab, "You are playing an effect as one-shot, but it is configured to be a looping effect. " +
                        "This is very likely to cause a never-ending effect, if no game-logic stops it. " +
                        "Either don't use EffectManager.PlayOneShot in code, or untick the 'Loop' option in the effect.");
                    handle.Stop();
                }
            }
        }
    }
}
