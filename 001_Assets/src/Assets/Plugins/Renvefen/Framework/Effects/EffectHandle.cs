/*
 * A value-type handle to up to four pooled EffectRoot instances, tagged with an id. Every
 * operation loops over the filled slots and skips any slot whose root now carries a different id,
 * so a handle kept after its effect was reset or reused has no effect. isPlaying and isLoop are
 * true if any live instance is playing or looping. Because it is a struct, AddInstance changes
 * only the copy it is called on.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    public struct EffectHandle
    {
        /// <summary>
        /// A default handle has id 0, which TryGetInstance always rejects, so every call on it does
        /// nothing.
        /// </summary>
        public static EffectHandle invalid = new EffectHandle();

        /// <summary>
        /// Must equal EffectRoot.m_Id for an instance to count. ResetEffect sets the root's id to
        /// -1, which detaches it from every handle.
        /// </summary>
        internal int m_Id;
        /// <summary>
        /// Number of filled slots, from 0 to 4. It also counts slots that were filled with null.
        /// </summary>
        int m_Count;
        EffectRoot m_E0;
        EffectRoot m_E1;
        EffectRoot m_E2;
        EffectRoot m_E3;

        public bool isPlaying
        {
            get
            {
                for (int i = 0; i < m_Count; ++i)
                {
                    if (TryGetInstance(i, out var effect) == false)
                    {
                        continue;
                    }

                    if (effect.isPlaying == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool isLoop
        {
            get
            {
                for (int i = 0; i < m_Count; ++i)
                {
                    if (TryGetInstance(i, out var effect) == false)
                    {
                        continue;
                    }

                    if (effect.isLoop == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public void Play()
        {
            for (int i = 0; i < m_Count; ++i)
            {
                if (TryGetInstance(i, out var effect) == false)
                {
                    continue;
                }

                // An inactive object would never run its Update, which drives the effect's timers,
                // so it is activated before playing.
                if (effect.gameObject.activeSelf == false)
                {
                    effect.gameObject.SetActive(true);
                }
                effect.PlayEffect();
            }
        }

        public void Stop()
        {
            for (int i = 0; i < m_Count; ++i)
            {
                if (TryGetInstance(i, out var effect) == false)
                {
                    continue;
                }
                effect.StopEffect();
            }
        }

        public void SetPosition(Vector3 position)
        {
            for (int i = 0; i < m_Count; ++i)
            {
                if (TryGetInstance(i, out var effect) == false)
                {
                    continue;
                }
                effect.transform.position = position;
            }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            for (int i = 0; i < m_Count; ++i)
            {
                if (TryGetInstance(i, out var effect) == false)
                {
                    continue;
                }
                effect.transform.SetPositionAndRotation(position, rotation);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays = false)
        {
            for (int i = 0; i < m_Count; ++i)
            {
                if (TryGetInstance(i, out var effect) == false)
                {
                    continue;
                }
                effect.transform.SetParent(parent, worldPositionStays);
            }
        }

        /// <summary>
        /// Returns false for id 0, for an index above 3, for a null slot, and for a root that has
        /// been given another id.
        /// </summary>
        bool TryGetInstance(int index, out EffectRoot value)
        {
            value = null;

            // During static initialization the id of an empty handle can be 0. 
            // In that case there should never be a success when trying to retrieve an effect instance.
            if (m_Id == 0)
            {
                return false;
            }

            switch (index)
            {
                case 0:
                    value = m_E0;
                    break;

                case 1:
                    value = m_E1;
                    break;

                case 2:
                    value = m_E2;
                    break;

                case 3:
                    value = m_E3;
                    break;
            }

            // The 'EffectRoot' component inside the scene is re-used for further effect instances.
            // A 'EffectRoot' component can only be considered as the effect instance, if the ids are the same.
            if (value != null && value.m_Id != m_Id)
            {
                value = null;
            }

            return value != null;
        }

        /// <summary>
        /// Internal method that is called by the effect manager during acquire many instances.
        /// </summary>
        /// <returns><c>true</c>, if there are more open slots, <c>false</c> otherwise.</returns>
        internal bool AddInstance(EffectRoot instance)
        {
            // A full handle ignores the instance and reports that no slots remain.
            if (m_Count >= 4) return false;

            switch (m_Count)
            {
                case 0: m_E0 = instance; break;
                case 1: m_E1 = instance; break;
                case 2: m_E2 = instance; break;
                case 3: m_E3 = instance; break;
            }
            m_Count += 1;

            // A null instance still takes up a slot. Only real roots are stamped with the handle
            // id.
            if (instance != null)
            {
                instance.m_Id = m_Id;
            }

            // Reports whether another instance fits after this one, e.g. true after the first add
            // and false after the fourth.
            return m_Count < 4;
        }
    }
}
