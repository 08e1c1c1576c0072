/*
 * Samples the target's position every LateUpdate and adds up the path length and the scaled time.
 * Once at least one second has accumulated, it publishes the distance as avgSpeed and starts a new
 * window. Distance is the sum of per-frame segments, so circling back to the start still counts.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// The 'TrackVelocity' Component allows to see how fast an object moves per second.
    /// </summary>
    [ClassComment("The 'TrackVelocity' Component allows to see how fast an object moves per second.")]
    public class TrackVelocity : MonoBehaviour, IVerify, IRuntimeInspector
    {
        [SerializeField] private Transform m_Target = null;

        public Transform target
        {
            get
            {
                return m_Target;
            }
            set
            {
                m_Target = value;
            }
        }

        public float avgSpeed
        {
            get
            {
                return m_AvgSpeed;
            }
        }


        Vector3 m_PrevPosition;
        float m_MovedMeters;
        float m_ElapsedTime;

        float m_AvgSpeed;

        /// <summary>
        /// m_Target must be assigned before Start. Otherwise this line and every LateUpdate throw.
        /// </summary>
        void Start()
        {
            m_PrevPosition = m_Target.position;
        }

        void LateUpdate()
        {
            Vector3 currPosition = m_Target.position;
            Vector3 posDiff = currPosition - m_PrevPosition;
            float dist = posDiff.magnitude;

            // Time.deltaTime is scaled, so a time scale of 0 stops the window from ever
            // completing.
            m_ElapsedTime += Time.deltaTime;
            m_MovedMeters += dist;

            // avgSpeed receives the raw distance of a window that can run slightly past one
            // second, e.g. 3.1 m moved over 1.02 s gives 3.1.
            if (m_ElapsedTime >= 1.0f)
            {
                m_AvgSpeed = m_MovedMeters;
                m_ElapsedTime = 0;
                m_MovedMeters = 0;
            }

            m_PrevPosition = currPosition;
        }

        public void Verify(VerifyArgs args)
        {
           
        }

        public void OnRuntimeInspectorGUI(RuntimeInspectorArgs args)
        {
           
        }
    }
}
