using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// Base of the modules of a 'DebugViewModeConfig': each renders the camera in its own way while it is active.
    /// </summary>
    public abstract class AbstractDebugViewModeModule : ScriptableObject, IVerify
    {
        public void Activate(Camera camera)
        {
            OnActivate(camera);
        }

        public void Deactivate(Camera camera)
        {
            OnDeactivate(camera);
        }

        protected abstract void OnActivate(Camera camera);

        protected abstract void OnDeactivate(Camera camera);

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void OnVerify(VerifyArgs args) { }

        public void Verify(VerifyArgs args)
        {
            OnVerify(args);
        }
    }
}
