using System.Collections.Generic;

using UnityEngine;

namespace Renvefen.Framework
{
    //  SoundHandle
    //
    /// <summary>
    /// The sound instances acquired for one SoundCue. An instance is reused once it has finished,
    /// so the handle acts only on the instances that still carry its id.
    /// </summary>
    public struct SoundHandle
    {
        internal int m_Id;
        List<SoundInstance> m_Instances;

        public bool isLoop
        {
            get
            {
                for (int i = 0; i < count; ++i)
                {
                    if (TryGetInstance(i, out var sound) && sound.isLoop)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public void Play()
        {
            for (int i = 0; i < count; ++i)
            {
                if (TryGetInstance(i, out var sound) == false)
                {
                    continue;
                }

                if (sound.gameObject.activeSelf == false)
                {
                    sound.gameObject.SetActive(true);
                }
                sound.Play();
            }
        }

        public void Stop(SoundStopMode mode)
        {
            for (int i = 0; i < count; ++i)
            {
                if (TryGetInstance(i, out var sound))
                {
                    sound.Stop(mode);
                }
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (int i = 0; i < count; ++i)
            {
                if (TryGetInstance(i, out var sound))
                {
                    sound.transform.SetParent(parent, worldPositionStays);
                }
            }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            for (int i = 0; i < count; ++i)
            {
                if (TryGetInstance(i, out var sound))
                {
                    sound.transform.SetPositionAndRotation(position, rotation);
                }
            }
        }

        int count
        {
            get { return m_Instances == null ? 0 : m_Instances.Count; }
        }

        bool TryGetInstance(int index, out SoundInstance value)
        {
            value = m_Instances[index];

            // A returned instance gets a new id when it is acquired again.
            if (m_Id == 0 || value == null || value.m_Id != m_Id)
            {
                value = null;
            }

            return value != null;
        }

        /// <summary>
        /// Called by the sound manager for each instance it acquires for this handle.
        /// </summary>
        internal void AddInstance(SoundInstance instance)
        {
            if (m_Instances == null)
            {
                m_Instances = new List<SoundInstance>();
            }

            m_Instances.Add(instance);
            instance.m_Id = m_Id;
        }
    }
}
