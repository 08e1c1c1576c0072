using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// A fallback camera will enable itself if the scene has no other camera that renders to the screen
    /// </summary>
    internal sealed class FallbackCamera : MonoBehaviour, IVerify
    {
        /// <summary>
        /// This must be assigned, because Awake and Update use it without a check.
        /// </summary>
        [SerializeField] private Camera m_Camera;
        private Camera[] m_CamerasCache = new Camera[8];
		
        private void Awake()
        {
            // Make sure the fallback camera is off in the beginning
            m_Camera.enabled = false;            
        }
		
        private void Update()
        {
            // Check if another camera is active
            bool foundOtherCamera = false;
			
            // The buffer grows so GetAllCameras can return every camera, since it fills at most
            // the array's length.
            if (m_CamerasCache.Length < Camera.allCamerasCount)
            {
                m_CamerasCache = new Camera[Camera.allCamerasCount];
            }
            int camerasCount = Camera.GetAllCameras(m_CamerasCache);
            for(int index = 0; index < camerasCount; index++)
            {
                Camera camera = m_CamerasCache[index];
                if (camera == m_Camera)
                {
                    continue;
                }
				
                if (camera.targetTexture != null)
                {
                    continue;
                }
				
                // Cameras that clear only depth or nothing leave earlier content visible, so they
                // do not count as covering the screen.
                if (camera.clearFlags != CameraClearFlags.Skybox && camera.clearFlags != CameraClearFlags.Color)
                {
                    continue;
                }
				
                // We found a camera that renders to screen
                foundOtherCamera = true;
                break;
            }
			
            // Empty the cache, so cameras my be garbage collected
            for(int index = 0, max = m_CamerasCache.Length; index < max; index++)
            {
                m_CamerasCache[index] = null;
            }
			
			
            // Make sure the camera is in the state we expect
            if (foundOtherCamera && m_Camera.enabled)
            {
                m_Camera.enabled = false;
            }
				
            if (!foundOtherCamera && !m_Camera.enabled)
            {
                m_Camera.enabled = true;
            }
        }

        public void Verify(VerifyArgs args)
        {
        }
    }
}
