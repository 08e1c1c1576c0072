/*
 * Runs named states defined by enter, leave and update callbacks, each of them optional.
 * SwitchState only queues the target; the next Update performs the change by calling the old
 * state's leave callback, resetting the state timers and calling the new state's enter callback,
 * then runs the new state's update callback in that same call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renvefen.Framework
{
    public class StateHandler
    {
        private class Entry
        {
            public string stateName;
            public Action stateEnterCB;
            public Action stateLeaveCB;
            public Action stateUpdateCB;
        }
        
        private Entry m_ActiveState;
        private Entry m_NextState;

        private float m_StateTime;
        private float m_UnscaledStateTime;

        private List<Entry> m_States = new List<Entry>();

        public void AddState(string name, Action stateEnterCB, Action stateLeaveCB, Action stateUpdateCB)
        {
            // Names are compared case-insensitively, so adding "idle" after "Idle" is reported as
            // a duplicate.
            Dbg.AssertError(this, FindState(name) == null, "State '{0}' added already.", name);
            
            m_States.Add(new Entry()
            {
                stateName = name,
                stateEnterCB = stateEnterCB,
                stateLeaveCB = stateLeaveCB,
                stateUpdateCB = stateUpdateCB
            });
        }

        public void SwitchState(string name)
        {
            // An unknown name stores null, which also drops any switch queued earlier; switching
            // to the active state's own name reruns its leave and enter callbacks.
            m_NextState = FindState(name);    

            Dbg.AssertError(this, m_NextState != null, "SwitchState({0}), could not find state with name '{0}'.", name);
        }

        public void Update()
        {
            if (m_NextState != null)
            {
                if (m_ActiveState != null)
                {
                    if (m_ActiveState.stateLeaveCB != null)
                    {
                        m_ActiveState.stateLeaveCB();
                    }
                }

                m_StateTime = 0.0f;
                m_UnscaledStateTime = 0.0f;
                
                m_ActiveState = m_NextState;
                m_NextState = null;

                if (m_ActiveState.stateEnterCB != null)
                {
                    m_ActiveState.stateEnterCB();
                }
            }

            if (m_ActiveState != null)
            {
                if (m_ActiveState.stateUpdateCB != null)
                {
                    m_ActiveState.stateUpdateCB();
                
                    // Timers advance only for states with an update callback and only after it
                    // runs, so during the first update after a switch they still read zero.
                    m_StateTime += Time.deltaTime;
                    m_UnscaledStateTime += Time.unscaledDeltaTime;
                }
            }
        }
        
        private Entry FindState(string name)
        {
            for (int index = 0, max = m_States.Count; index < max; index++)
            {
                var state = m_States[index];
                if (string.Equals(name, state.stateName, StringComparison.OrdinalIgnoreCase))
                {
                    return state;
                }
            }
            return null;
        }
    }
}
