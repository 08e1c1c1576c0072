/*
 * Builds a 32x32 mipmapped texture when enabled and fills each mip level with its own solid,
 * partly transparent colour. On activation it binds that texture to the Texture0 global property,
 * so a replacement shader that samples it shows by colour which mip level the GPU picks. The
 * texture is destroyed when the module is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Renvefen.Framework
{
    /// <summary>
    /// Module to visualize mip-map levels.
    /// 
    /// Based on the article https://aras-p.info/blog/2011/05/03/a-way-to-visualize-mip-levels/
    /// </summary>
    [ClassComment(
        "Module to visualize mip-map levels.\n\n" + 
        "Based on the article https://aras-p.info/blog/2011/05/03/a-way-to-visualize-mip-levels/")]
    internal class DebugViewModeModuleMipmap : DebugViewModeModule
    {
        // the mipmap color visualization texture.
        private Texture2D m_MipmapTexture;

        // Mipmap properties.
        [Header("Mipmap Settings")]
        [SerializeField] private int m_AnisoLevel = 1;
        /// <summary>
        /// The sampling settings are copied to the texture on enable and again on every activation,
        /// so inspector edits apply the next time the module is activated.
        /// </summary>
        [SerializeField] private FilterMode m_FilterMode = FilterMode.Trilinear;
        [SerializeField] private TextureWrapMode m_WrapMode = TextureWrapMode.Clamp;

        protected override void OnEnable()
        {
            base.OnEnable();

            // some colors for visualizing mip map color levels.
            Color[] colors = new Color[]
            {
                new Color(0.0f, 0.0f, 1.0f, 0.8f),
                new Color(0.0f, 0.5f, 1.0f, 0.4f),
                new Color(1.0f, 1.0f, 1.0f, 0.0f),
                new Color(1.0f, 0.7f, 0.0f, 0.2f),
                new Color(1.0f, 0.3f, 0.0f, 0.6f),
                new Color(1.0f, 0.0f, 0.0f, 0.8f)
            };
            // create the mipmap texture.
            m_MipmapTexture = new Texture2D(32, 32, TextureFormat.RGBA32, true, false);
            m_MipmapTexture.filterMode = m_FilterMode;
            m_MipmapTexture.anisoLevel = m_AnisoLevel;
            m_MipmapTexture.wrapMode = m_WrapMode;

            // create the mip color level pattern.
            for (int iLevel = 0; iLevel < m_MipmapTexture.mipmapCount; iLevel++)
            {
                // GetPixels is used only to get an array of the right length for each level: 1024
                // pixels at level 0 and 1 pixel at level 5.
                Color[] colorBlock = m_MipmapTexture.GetPixels(iLevel);
                for (int i = 0; i < colorBlock.Length; i++)
                {
                    colorBlock[i] = colors[iLevel];
                }
                m_MipmapTexture.SetPixels(colorBlock, iLevel);
            }

            // apply mipmap texture.
            m_MipmapTexture.Apply(false, true);
        }

        protected override void OnDisable()
        {
            if (m_MipmapTexture != null)
            {
                // Destroy is not allowed outside play mode, so in the editor the texture is
                // destroyed immediately.
                if (Application.isPlaying == false)
                {
                    UnityEngine.Object.DestroyImmediate(m_MipmapTexture);
                }
                else
                {
                    UnityEngine.Object.Destroy(m_MipmapTexture);
                }
                // Clearing the reference stops a repeated OnDisable from destroying the texture a
                // second time.
                m_MipmapTexture = null;
            }

            base.OnDisable();
        }

        protected override void OnActivate(Camera camera)
        {
            base.OnActivate(camera);

            m_MipmapTexture.filterMode = m_FilterMode;
            m_MipmapTexture.anisoLevel = m_AnisoLevel;
            m_MipmapTexture.wrapMode = m_WrapMode;

            // This runs after base.OnActivate, so it overwrites the m_Texture0 value the base just
            // published. The m_Texture0 field therefore has no effect for this module.
            Shader.SetGlobalTexture(k_Texture0PropertyName, m_MipmapTexture);
        }
    }
}
