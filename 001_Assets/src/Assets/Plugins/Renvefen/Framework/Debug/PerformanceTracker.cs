/*
 * Once at least one real second has passed, regardless of time scale, counts the frames rendered
 * since the last sample into the static fps and derives cpuMs from it, e.g. 50 frames give 20 ms.
 */
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.Rendering;

namespace Renvefen.Framework
{
    public class PerformanceTracker : MonoBehaviour
    {
        public static float cpuMs = 16.667f;

        public static int fps = 60;

        int m_Frames;
        float m_ElapsedTime;

        void Update()
        {
            m_ElapsedTime += Time.unscaledDeltaTime;

            if (m_ElapsedTime >= 1.0f)
            {
                fps = Time.frameCount - m_Frames;
                cpuMs = 1.0f / fps * 1000.0f;
                m_Frames = Time.frameCount;
                m_ElapsedTime = 0f;
            }
        }
    }
}
