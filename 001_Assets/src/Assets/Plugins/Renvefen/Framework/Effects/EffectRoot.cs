/*
 * Runs one effect instance as a state machine: None, then an optional PlayDelay, then Playing,
 * Stopping and Done. On Awake it collects the modules below it, lets each one initialize and
 * choose call orders, and builds a sorted call array for play, stop, update and late-update.
 * Update advances the timers and forwards calls to those arrays. A Done root returns itself
 * through EffectManager. Disabling resets the root and clears its id, so any old handle stops
 * reaching it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renvefen.Framework
{
    [AddComponentMenu("Renvefen/Effects/Effect Root", -100)]
    public sealed class EffectRoot : MonoBehaviour
    {
        /// <summary>
        /// Pairs a module with its depth-and-order key. CompareTo sorts by that key in ascending
        /// order.
        /// </summary>
        struct ModuleEntry : IComparable<ModuleEntry>
        {
            public AbstractEffectModule module;
            public long sortingKey;

            public int CompareTo(ModuleEntry other)
            {
                return sortingKey.CompareTo(other.sortingKey);
            }
        }

        /// <summary>
        /// Scratch lists shared by all roots. InitializeEffect clears them before use, so their
        /// contents are only meaningful during a single initialization.
        /// </summary>
        static List<AbstractEffectModule> s_InitializeCache = new List<AbstractEffectModule>(16);
        static List<ModuleEntry> s_PlayOrderCache = new List<ModuleEntry>(16);
        static List<ModuleEntry> s_StopOrderCache = new List<ModuleEntry>(16);
        static List<ModuleEntry> s_UpdateOrderCache = new List<ModuleEntry>(16);
        static List<ModuleEntry> s_LateUpdateOrderCache = new List<ModuleEntry>(16);

        /// <summary>
        /// m_Duration is the length of the Playing state for a non-looping effect. m_StopDuration
        /// is the length of the Stopping state.
        /// </summary>
        [SerializeField] float m_Duration = 1.0f;
        [SerializeField] float m_StopDuration = 1.0f;
        [SerializeField] bool m_Loop = false;
        [SerializeField] FloatRange m_PlayDelay;

        /// <summary>
        /// 0 before the first acquire, the owning handle's id while the effect is out, and -1 after
        /// a reset.
        /// </summary>
        internal int m_Id = 0;

        /// <summary>
        /// Modules in initialization order, which is the reverse of discovery order. ResetEffect
        /// uses this order.
        /// </summary>
        List<AbstractEffectModule> m_Modules = new List<AbstractEffectModule>();
        /// <summary>
        /// Each of these arrays is null when no module asked for that phase. The callers check for
        /// null before looping.
        /// </summary>
        AbstractEffectModule[] m_PlayCalls;
        AbstractEffectModule[] m_StopCalls;
        AbstractEffectModule[] m_UpdateCalls;
        AbstractEffectModule[] m_LateUpdateCalls;

        /// <summary>
        /// Seconds left in the current state. It is infinite while a looping effect plays.
        /// </summary>
        float m_RemainingDuration = 0;
        EffectState m_State = EffectState.None;

        /// <summary>
        /// PlayDelay counts as playing, so handles report a delayed effect as playing before any
        /// module has started.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                return
                    m_State == EffectState.PlayDelay ||
                    m_State == EffectState.Playing;
            }
        }

        public bool isLoop
        {
            get
            {
                return m_Loop;
            }
        }

        void Awake()
        {
            InitializeEffect();
        }

        void OnDestroy()
        {
            ClearStaticCache();
        }

        void OnDisable()
        {
            ResetEffect();
        }

        static void ClearStaticCache()
        {
            s_InitializeCache.Clear();
            s_PlayOrderCache.Clear();
            s_StopOrderCache.Clear();
            s_UpdateOrderCache.Clear();
            s_LateUpdateOrderCache.Clear();
        }

        void InitializeEffect()
        {
            ClearStaticCache();

            // Collects modules on this object and its active children into the shared scratch
            // list.
            GetComponentsInChildren(s_InitializeCache);

            // Every module gets its root before any module initializes, so during InitializeEffect
            // a module can already read effectRoot on its siblings.
            for (int i = 0, n = s_InitializeCache.Count; i < n; i++)
            {
                var module = s_InitializeCache[i];
                module.effectRoot = this;
            }

            int iterationGuard = 0;
            while (s_InitializeCache.Count > 0)
            {
                if (iterationGuard > 100)
                {
                    Dbg.Error(this, "Effect module initialization failed, because more than 100 modules have been initialized already and this does not seem right.");
                    break;
                }
                // Takes modules from the end, so a module can remove not-yet-initialized entries
                // from remainingModules to take them over.
                var curr = s_InitializeCache[s_InitializeCache.Count - 1];
                s_InitializeCache.RemoveAt(s_InitializeCache.Count - 1);

                curr.effectRoot = this;
                m_Modules.Add(curr);

                // A fresh args value resets every order to None, so no choice carries over from
                // the previous module.
                AbstractEffectModule.InitializeArgs args = new AbstractEffectModule.InitializeArgs();
                args.remainingModules = s_InitializeCache;
                curr.InitializeEffect(ref args);

                int hierarchyDepth = GetHierarchyDepth(curr.transform);
                AddCacheEntry(s_PlayOrderCache, curr, hierarchyDepth, args.playOrder);
                AddCacheEntry(s_StopOrderCache, curr, hierarchyDepth, args.stopOrder);
                AddCacheEntry(s_UpdateOrderCache, curr, hierarchyDepth, args.updateOrder);
                AddCacheEntry(s_LateUpdateOrderCache, curr, hierarchyDepth, args.lateUpdateOrder);
            }

            CreateCallArray(ref m_PlayCalls, s_PlayOrderCache);
            CreateCallArray(ref m_StopCalls, s_StopOrderCache);
            CreateCallArray(ref m_UpdateCalls, s_UpdateOrderCache);
            CreateCallArray(ref m_LateUpdateCalls, s_LateUpdateOrderCache);
        }

        void AddCacheEntry(List<ModuleEntry> target, AbstractEffectModule module, int hierarchyDepth, AbstractEffectModule.CallOrder callOrder)
        {
            if (callOrder == AbstractEffectModule.CallOrder.None)
            {
                return;
            }

            ModuleEntry e = new ModuleEntry();
            e.module = module;

            // Example: a root-level module with VeryLate gets key 100, and a module two levels
            // down with Early gets 2400, so the root-level module is called first.
            e.sortingKey = hierarchyDepth * 1000 + (int)callOrder;

            target.Add(e);
        }

        void CreateCallArray(ref AbstractEffectModule[] target, List<ModuleEntry> source)
        {
            // No module asked for this phase, so the array is left null and the caller skips the
            // phase.
            if (source.Count == 0)
            {
                target = null;
                return;
            }

            // List.Sort is not stable, so modules with equal keys may be called in any order.
            source.Sort();

            target = new AbstractEffectModule[source.Count];
            for (int i = 0, n = source.Count; i < n; i++)
            {
                target[i] = source[i].module;
            }
        }

        /// <summary>
        /// Setting the state to None makes Update and LateUpdate idle. The id -1 detaches every
        /// handle that pointed at this root.
        /// </summary>
        internal void ResetEffect()
        {
            m_State = EffectState.None;
            m_RemainingDuration = default;
            m_Id = -1;

            for (int i = 0, n = m_Modules.Count; i < n; ++i)
            {
                m_Modules[i].ResetEffect();
            }
        }

        internal void PlayEffect()
        {
            // A root starts only from None. Once it is Playing, Stopping or Done it must be reset,
            // for example by being disabled, before it can play again.
            if (m_State != EffectState.None)
            {
                return;
            }

            // Example: a delay of 0.3 enters PlayDelay, and Update calls the modules' PlayEffect
            // after about 0.3 s. A delay of 0 or less starts right away.
            float delay = m_PlayDelay.Random();
            if (delay > 0)
            {
                m_RemainingDuration = delay;
                m_State = EffectState.PlayDelay;
            }
            else
            {
                // A looping effect never runs out of time and ends only through StopEffect.
                m_RemainingDuration = m_Loop ? (float.PositiveInfinity) : (m_Duration);
                m_State = EffectState.Playing;
                CallPlayEffect();
            }
        }

        void CallPlayEffect()
        {
            if (m_PlayCalls == null)
            {
                return;
            }
            for (int i = 0, n = m_PlayCalls.Length; i < n; i++)
            {
                m_PlayCalls[i].PlayEffect();
            }
        }

        internal void StopEffect()
        {
            // Stopping during the delay jumps straight to Done, and no module receives PlayEffect
            // or StopEffect.
            if (m_State == EffectState.PlayDelay)
            {
                m_State = EffectState.Done;
                return;
            }

            if (m_State != EffectState.Playing)
            {
                return;
            }

            // The Stopping state lasts m_StopDuration and then becomes Done.
            m_State = EffectState.Stopping;
            m_RemainingDuration = m_StopDuration;

            CallStopEffect();
        }

        void CallStopEffect()
        {
            if (m_StopCalls == null)
            {
                return;
            }
            for (int i = 0, n = m_StopCalls.Length; i < n; i++)
            {
                m_StopCalls[i].StopEffect();
            }
        }

        void Update()
        {
            if (m_State == EffectState.None)
            {
                return;
            }

            if (m_State == EffectState.Done)
            {
                // Being handed back happens on the Update after Done is reached, not on the frame
                // the state changes.
                EffectManager.Return(this);
                return;
            }

            float dt = Time.deltaTime;
            // Time.deltaTime is scaled, so every phase pauses while the time scale is 0.
            m_RemainingDuration -= dt;

            switch (m_State)
            {
                case EffectState.PlayDelay:
                    if (m_RemainingDuration <= 0.0f)
                    {
                        // Overshoot past the delay is discarded, so the play time starts at its
                        // full length.
                        m_RemainingDuration = m_Loop ? Mathf.Infinity : m_Duration;
                        m_State = EffectState.Playing;
                        CallPlayEffect();
                    }
                    break;

                case EffectState.Playing:
                    if (m_RemainingDuration <= 0.0f)
                    {
                        // StopEffect sets this same value again and switches to Stopping.
                        m_RemainingDuration = m_StopDuration;
                        StopEffect();
                    }
                    break;

                case EffectState.Stopping:
                    if (m_RemainingDuration <= 0.0f)
                    {
                        m_RemainingDuration = 0;
                        m_State = EffectState.Done;
                    }
                    break;
            }

            // Update calls happen after the state change. On the frame Playing becomes Stopping
            // the modules still update, and on the frame Stopping becomes Done they do not.
            if (m_State == EffectState.Playing || m_State == EffectState.Stopping)
            {
                if (m_UpdateCalls != null)
                {
                    for (int i = 0, n = m_UpdateCalls.Length; i < n; i++)
                    {
                        m_UpdateCalls[i].UpdateEffect();
                    }
                }
            }
        }

        void LateUpdate()
        {
            if (m_State == EffectState.None)
            {
                return;
            }

            // Modules get late updates only while Playing or Stopping. A root in PlayDelay or Done
            // skips them.
            if (m_State == EffectState.Playing || m_State == EffectState.Stopping)
            {
                if (m_LateUpdateCalls != null)
                {
                    for (int i = 0, n = m_LateUpdateCalls.Length; i < n; i++)
                    {
                        m_LateUpdateCalls[i].LateUpdateEffect();
                    }
                }
            }
        }

        /// <summary>
        /// Counts the parent steps from obj up to this root, so a module on the root has depth 0.
        /// The walk stops with an assertion after 33 steps.
        /// </summary>
        int GetHierarchyDepth(Transform obj)
        {
            int count = 0;

            for (var curr = obj; curr != transform; curr = curr.parent)
            {
                if (count > 32)
                {
                    Dbg.AssertError(obj, false, "Hierarchy depth too deep, loop guard kicked in.");
                    break;
                }
                count += 1;
            }

            return count;
        }
    }
}
