/*
 * In debug builds, rewrites a text label about once a second of real time. The label shows the
 * platform, a revision placeholder, frame time and FPS, and memory use. FPS and memory are colored
 * green, orange or red against thresholds. The object survives scene loads, and non-debug builds
 * destroy it in Awake. A single StringBuilder is cleared and reused for each refresh.
 */
using System.Text;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.Profiling;

namespace Renvefen.Game
{
	sealed class DevOverlay : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.UI.Text m_TextField; 

		private float m_RemainingTime;
		private StringBuilder m_StringBuilder = new StringBuilder(256);

		private const string k_ColorGood = "#70ff70ff";
		private const string k_ColorReallyBad = "#ff5050ff";
		private const string k_ColorNotGood = "#ffa070ff";

		void Awake()
		{
			DontDestroyOnLoad(this.gameObject);

			if (!Debug.isDebugBuild)
				Destroy(this.gameObject);
		}

		void Update()
		{
			// Unscaled time keeps the refresh going while Time.timeScale is 0. The timer starts at
			// 0, so the first frame refreshes at once.
			m_RemainingTime -= Time.unscaledDeltaTime;

			if (m_RemainingTime <= 0)
			{
				m_RemainingTime = 1f;

				m_StringBuilder.Length = 0;

				AppendPlatform(m_StringBuilder);
				AppendRevision(m_StringBuilder);
				AppendPerformance(m_StringBuilder);
				AppendMemoryUsage(m_StringBuilder);

				m_TextField.text = m_StringBuilder.ToString();
			}
		}

		private void AppendPlatform(StringBuilder stringBuilder)
		{
			stringBuilder.AppendFormat("{0}, ", Application.platform);
		}

		private void AppendRevision(StringBuilder stringBuilder)
		{
			stringBuilder.AppendFormat("Rev: {0}, ", "?");
		}

		private void AppendPerformance(StringBuilder stringBuilder)
		{
			var fpsColor = k_ColorGood;

			// Below 30 FPS is red, 30 up to under 59 is orange, and 59 or more is green.
			if (PerformanceTracker.fps < 30)
				fpsColor = k_ColorReallyBad;
			else if (PerformanceTracker.fps < 59)
				fpsColor = k_ColorNotGood;

			stringBuilder.AppendFormat(
				"<color={2}>{0:F2}ms ({1} FPS)</color>, ",
				PerformanceTracker.cpuMs,
				PerformanceTracker.fps,
				fpsColor);
		}

		private void AppendMemoryUsage(StringBuilder stringBuilder)
		{
			// Reserved memory plus the Mono heap, in bytes.
			var usage = Profiler.GetTotalReservedMemoryLong() + Profiler.GetMonoHeapSizeLong();

			var memoryColor = k_ColorGood;

			// Red at 90% of the available size and orange at 75%. For example, 4096 MB of system
			// memory turns red at about 3686 MB of usage.
			if (usage >= GetTotalAvailableMemorySize() * 0.9f)
				memoryColor = k_ColorReallyBad;
			else if (usage >= GetTotalAvailableMemorySize() * 0.75f)
				memoryColor = k_ColorNotGood;

			stringBuilder.AppendFormat(
				"Mem: <color={2}>{0:F2}mb ({1:F0}%)</color>, ",
				usage / 1024 / 1024f,
				(usage / (double)GetTotalAvailableMemorySize()) * 100.0,
				memoryColor);
		}

		long GetTotalAvailableMemorySize()
		{
			int bytes_in_mb = 1024 * 1024;

            switch(Application.platform)
            {
                case RuntimePlatform.Switch:
                    // On Switch the size is fixed at 2500 MB. Other platforms use
                    // systemMemorySize, which is in megabytes, converted to bytes.
                    return 2500L * bytes_in_mb;
                default:
                    return (long)SystemInfo.systemMemorySize * bytes_in_mb;
            }
		}
	}
}
