/*
 * Activating this module removes any replacement shader from the camera so it renders normally
 * again. Deactivating it does nothing.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    internal class DebugViewModeModuleNone : AbstractDebugViewModeModule
    {
        protected override void OnActivate(Camera camera)
        {
            camera.ResetReplacementShader();
        }

        protected override void OnDeactivate(Camera camera)
        {
        }
    }
}
