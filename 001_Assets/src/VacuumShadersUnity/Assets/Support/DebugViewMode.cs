/*
 * Pressing Q switches between the main camera and a debug camera. The debug camera copies the main
 * camera, clears to black and renders with a replacement shader chosen by each shader's RenderType
 * tag.
 */
using UnityEngine;

public class DebugViewMode : MonoBehaviour
{
    [SerializeField]
    private Camera m_DebugCamera;

    [SerializeField]
    private Shader m_DebugShader;

    private Camera m_MainCamera;
    private bool m_Enabled;

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (!m_Enabled)
            {
                // The main camera is kept in a field because Camera.main stops returning it once
                // it is disabled, and switching back needs that same camera.
                m_MainCamera = Camera.main;
                m_MainCamera.enabled = false;

                // The copy runs first, so the clear flags, background color and shader set after
                // it override the copied values.
                m_DebugCamera.CopyFrom(m_MainCamera);
                m_DebugCamera.enabled = true;
                m_DebugCamera.clearFlags = CameraClearFlags.SolidColor;
                m_DebugCamera.backgroundColor = Color.black;
                m_DebugCamera.SetReplacementShader(m_DebugShader, "RenderType");
            }
            else
            {
                m_MainCamera.enabled = true;
                m_DebugCamera.enabled = false;
            }

            m_Enabled = !m_Enabled;
        }
    }
}
