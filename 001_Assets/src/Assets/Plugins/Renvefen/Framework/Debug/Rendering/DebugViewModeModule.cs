/*
 * A debug view that renders a camera through a replacement shader. On activation it saves the
 * camera's clear flags and background colour, applies its own clear mode, publishes two textures
 * as global shader properties and installs the replacement shader. On deactivation it restores
 * only the saved clear flags and background colour. The replacement shader stays on the camera
 * until something resets it, such as the None module.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// The 'DebugViewModeModule' is a general purpose module to debug rendering. 
    /// </summary>
    [ClassComment("The 'DebugViewModeModule' is a general purpose module to debug rendering.")]
    public class DebugViewModeModule : AbstractDebugViewModeModule
    {
        [Tooltip("The replacement shader that is used to render the module.")]
        [SerializeField] protected Shader m_Shader = null;

        [Tooltip("The replacement tag that is used when assigning the replacement shader to the camera.")]
        [SerializeField] protected string m_ReplacementTag = "RenderType";

        [Tooltip("How the camera gets cleared. Set to 'Nothing' to keep the camera setting of the camera prior activating the debug view mode.")]
        [SerializeField] protected CameraClearFlags m_ClearFlags = CameraClearFlags.SolidColor;

        [Tooltip("The background color of the camera.")]
        [SerializeField] protected Color m_BackgroundColor = new Color(0.5f, 0.5f, 0.5f, 0f);

        [Tooltip("The Texture0 texture is assigned to the '_Renvefen_Debug_Texture0' shader property and can be used by your shader implementation.")]
        [SerializeField] protected Texture m_Texture0 = null;

        [Tooltip("The Texture1 texture is assigned to the '_Renvefen_Debug_Texture1' shader property and can be used by your shader implementation.")]
        [SerializeField] protected Texture m_Texture1 = null;

        protected const string k_Texture0PropertyName = "_Renvefen_Debug_Texture0";
        protected const string k_Texture1PropertyName = "_Renvefen_Debug_Texture1";

        /// <summary>
        /// These are written by OnActivate and read by OnDeactivate, so they hold meaningful values
        /// only after at least one activation.
        /// </summary>
        private CameraClearFlags m_PrevClearFlags;
        private Color m_PrevBackgroundColor;

        protected override void OnActivate(Camera camera)
        {
            m_PrevClearFlags = camera.clearFlags;
            m_PrevBackgroundColor = camera.backgroundColor;

            // With Nothing, the saved values are written back, leaving the camera unchanged. With
            // SolidColor, the configured background colour is also applied. Any other mode, such
            // as Skybox or Depth, changes only the flags and keeps the camera's own background
            // colour.
            switch (m_ClearFlags)
            {
                case CameraClearFlags.Nothing:
                    camera.clearFlags = m_PrevClearFlags;
                    camera.backgroundColor = m_PrevBackgroundColor;
                    break;

                case CameraClearFlags.SolidColor:
                    camera.clearFlags = m_ClearFlags;
                    camera.backgroundColor = m_BackgroundColor;
                    break;

                default:
                    camera.clearFlags = m_ClearFlags;
                    break;
            }

            // These are global properties, so every shader in the scene sees the textures, not
            // only shaders on this camera.
            Shader.SetGlobalTexture(k_Texture0PropertyName, m_Texture0);
            Shader.SetGlobalTexture(k_Texture1PropertyName, m_Texture1);

            // Objects whose shader has a tag value for m_ReplacementTag, e.g. RenderType=Opaque,
            // are drawn with the subshader of m_Shader that has the same tag value. Objects with
            // no matching subshader are not drawn.
            camera.SetReplacementShader(m_Shader, m_ReplacementTag);
        }

        protected override void OnDeactivate(Camera camera)
        {
            camera.clearFlags = m_PrevClearFlags;
            camera.backgroundColor = m_PrevBackgroundColor;
        }

        protected override void OnVerify(VerifyArgs args)
        {
           
        }
    }
}
