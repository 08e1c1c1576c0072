using UnityEngine;

namespace Renvefen.Framework
{
    public static class ScreenCaptureUtility
    {
        /// <summary>
        /// Renders the camera view into the target texture and optionally blurs it with the given material
        /// </summary>
        public static void CaptureCamera(Camera camera, Material blurMaterial, RenderTexture targetTexture)
        {
            // A missing camera or target logs an assertion for each null argument and leaves
            // everything untouched.
            if (camera == null || targetTexture == null)
            {
                Dbg.AssertError(null, camera != null, "'camera' must not be null.");
                Dbg.AssertError(null, targetTexture != null, "'targetTexture' must not be null.");
                return;
            }
            
            // Backup the camera target texture
            RenderTexture tmp = camera.targetTexture;
            float tmpAspect = camera.aspect;
            
            // Render the camera's view.
            camera.targetTexture = targetTexture;
            // The aspect follows the screen, not the target. For example, 1920x1080 gives 1.778,
            // so a target with another ratio receives a stretched image.
            camera.aspect = 1.0f / ((float)Screen.height / (float)Screen.width);
            camera.Render();
            // The aspect and target are put back right away, so the camera's normal screen
            // rendering is unchanged.
            camera.aspect = tmpAspect;
            
            // Restore the camera target texture
            camera.targetTexture = tmp;
            
            if (blurMaterial != null)
            {
                // Apply blur to texture
                RenderTexture temporary = RenderTexture.GetTemporary(targetTexture.width, targetTexture.height, 0);
                Material blurMat = UnityEngine.Object.Instantiate(blurMaterial);

                int count = 2;
                // Each pass blits there and back, so 2 passes make four blits and the result
                // always ends in targetTexture.
                for (int index = 0; index < count; index++)
                {
                    Graphics.Blit(targetTexture, temporary, blurMaterial);
                    Graphics.Blit(temporary, targetTexture, blurMaterial);
                }

                UnityEngine.Object.Destroy(blurMat);
                RenderTexture.ReleaseTemporary(temporary);
            }
        }
    }
}
