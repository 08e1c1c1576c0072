/*
 * Plays sound cues through a pool of SoundInstance objects owned by a single manager component,
 * which is found or created on first use. Acquire turns a cue into its sound configs and sets up
 * one free instance per config that passes distance culling and the config's own allocation check.
 * The instances are collected in a handle. Instances come back through Return when they
 * deactivate, and the manager moves them back under itself in its next Update.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;

using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

namespace Renvefen.Framework
{
    public static class SoundManager
    {
        public static SoundHandle Acquire(SoundCue cue, Vector3 position)
        {
            return instance.Acquire(cue, position, false);
        }

        public static void PlayOneShot(SoundCue cue, Vector3 position)
        {
            PlayOneShot(cue, position, Quaternion.identity);
        }

        public static void PlayOneShot(SoundCue cue, Vector3 position, Quaternion rotation)
        {
            // Acquired as a one-shot, so spatial configs far from the listener are skipped and the
            // handle may hold no instances.
            var handle = instance.Acquire(cue, position, true);
            handle.SetPositionAndRotation(position, rotation);
            handle.Play();
        }

        //  INTERNAL
        //
        internal static void Return(SoundInstance sound)
        {
            // Without an existing manager there is no pool to return to, so the instance is
            // dropped rather than creating a manager.
            if (s_Instance == null)
            {
                return;
            }

            instance.Return(sound);
        }

        //  PRIVATE
        //
        private static AudioManagerInternal s_Instance;

        private static AudioManagerInternal instance
        {
            get
            {
                // The null checks use Unity's object equality, so a destroyed manager counts as
                // missing and is replaced.
                if (s_Instance != null)
                {
                    return s_Instance;
                }

                s_Instance = Object.FindObjectOfType<AudioManagerInternal>();

                if (s_Instance == null)
                {
                    var go = new GameObject("Zzz_SoundManager");
                    // AddComponent runs Awake before s_Instance is assigned, so instances disabled
                    // while the pool is first filled are not returned through Return.
                    s_Instance = go.AddComponent<AudioManagerInternal>();
                    s_Instance.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
                }

                return s_Instance;
            }
        }

        //  PRIVATE
        //
        private class AudioManagerInternal : MonoBehaviour
        {
            private void Awake()
            {
                // Creation is capped at 10 per call, so this leaves 10 free instances rather than
                // 16.
                RequireInstanceCount(16);
            }

            private void Start()
            {
                m_AudioListener = Object.FindObjectOfType<AudioListener>();
            }

            private void OnDestroy()
            {
                m_Free.Clear();
                m_ConfigCache.Clear();
            }

            private void Update()
            {
                // The listener position is cached each frame and used by Acquire for distance
                // culling and allocation.
                if (m_AudioListener == null) m_AudioListener = Object.FindObjectOfType<AudioListener>();
                if (m_AudioListener != null) m_AudioListenerPosition = m_AudioListener.transform.position;

                for (var i = m_Reparent.Count - 1; i >= 0; i--)
                {
                    var sound = m_Reparent[i];
                    if (sound == null)
                    {
                        continue;
                    }

                    // Instances already under the manager are left alone; any other is deactivated
                    // and reparented without keeping its world position.
                    if (sound.transform.parent != transform)
                    {
                        sound.gameObject.SetActive(false);
                        sound.transform.SetParent(transform, false);
                    }
                }

                // Cleared after the pass; destroyed entries were skipped, since they need no
                // reparenting.
                m_Reparent.Clear();
            }

            private void RequireInstanceCount(int requiredCount)
            {
                var remainingIterations = 0;
                while (m_Free.Count < requiredCount)
                {
                    remainingIterations += 1;
                    // Stops after 10 new objects per call, whatever requiredCount is.
                    if (remainingIterations > 10)
                    {
                        break;
                    }

                    var go = new GameObject("SoundInstance");
                    var sound = go.AddComponent<SoundInstance>();
                    sound.gameObject.SetActive(false);
                    sound.transform.SetParent(transform);
                    if (m_Free.Contains(sound) == false) m_Free.Add(sound); // OnDisable returned it already, once s_Instance is set
                }
            }

            public SoundHandle Acquire(SoundCue cue, Vector3 position, bool asOneShot)
            {
                if (cue == null)
                {
                    return new SoundHandle();
                }

                var handle = new SoundHandle();
                // Handle ids start at 1 and rise by one per acquire of a non-null cue; a null cue
                // gets a default handle.
                handle.m_Id = m_HandleId++;

                // The cache is shared scratch space reused on every call.
                m_ConfigCache.Clear();
                cue.GetSoundConfigs(m_ConfigCache);
                // Next is called once per acquire, even when no config ends up playing.
                cue.Next();

                RequireInstanceCount(m_ConfigCache.Count);

                for (int cfgIdx = 0, cfgCount = m_ConfigCache.Count; cfgIdx < cfgCount; cfgIdx += 1)
                {
                    var sound_cfg = m_ConfigCache[cfgIdx];

                    if (asOneShot && sound_cfg.spatialBlend > 0)
                    {
                        const float Multiplier = 1.5f; // To avoid popping sounds
                        // One-shot spatial sounds beyond 1.5 times maxDistance are skipped. With
                        // maxDistance 20 the limit is 30, so a sound 31 units from the listener
                        // (961 > 900) is dropped; comparing squared distances avoids a square
                        // root.
                        float sqrDist = (position - m_AudioListenerPosition).sqrMagnitude;
                        float maxDist = sound_cfg.maxDistance * Multiplier;
                        if (sqrDist > maxDist * maxDist)
                        {
                            continue;
                        }
                    }

                    if (sound_cfg.TryAlloc(m_AudioListenerPosition) == false)
                    {
                        continue;
                    }

                    //  Setup SoundInstance
                    // 
                    var sound_idx = m_Free.Count - 1;
                    var sound = m_Free[sound_idx];
                    m_Free.RemoveAt(sound_idx);

                    if (m_Reparent.Count > 0)
                    {
                        // An instance reused before the manager's Update ran is taken off the
                        // reparent list and reparented now. Otherwise that Update would deactivate
                        // it while it plays.
                        if (m_Reparent.Remove(sound)) sound.transform.SetParent(transform, false);
                    }

                    sound.Setup(sound_cfg, position);

                    handle.AddInstance(sound);
                }

                return handle;
            }

            public void Return(SoundInstance instance)
            {
                if (instance == null)
                {
                    return;
                }

                // The instance is both freed and queued; the reparenting itself waits for the next
                // Update.
                m_Free.Add(instance);
                m_Reparent.Add(instance);
            }


            //  PRIVATE
            //
            private AudioListener m_AudioListener;
            private Vector3 m_AudioListenerPosition;
            private List<SoundInstance> m_Reparent = new List<SoundInstance>();
            private List<SoundInstance> m_Free = new List<SoundInstance>();
            private List<SoundConfig> m_ConfigCache = new List<SoundConfig>();
            private int m_HandleId = 1;
        }
    }
}
