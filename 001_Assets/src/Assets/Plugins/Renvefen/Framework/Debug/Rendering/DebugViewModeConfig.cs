/*
 * A ScriptableObject asset that holds a serialized list of debug view modules and tracks which one
 * is active on a camera. Switching modules deactivates the current module on the camera and then
 * activates the new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// The 'DebugViewModeConfig' is a collection of debug view mode modules that are used to render the camera in a specific way, to debug a certain part of rendering. 
    /// </summary>
    [ClassComment("The 'DebugViewModeConfig' is a collection of debug view mode modules that are used to render the camera in a specific way, to debug a certain part of rendering.")]
    [CreateAssetMenu(menuName = "Renvefen/Framework/Debug/Rendering/Debug ViewMode Config")]
    public sealed class DebugViewModeConfig : ScriptableObject, IVerify
    {
        [SerializeField] private List<AbstractDebugViewModeModule> m_Modules = new List<AbstractDebugViewModeModule>();

        /// <summary>
        /// Private and not serialized, so no module is active after the asset loads until SetModule
        /// is called.
        /// </summary>
        private AbstractDebugViewModeModule m_ActiveModule = null;

        public AbstractDebugViewModeModule activeModule
        {
            get
            {
                return m_ActiveModule;
            }
        }

        public List<AbstractDebugViewModeModule> modules
        {
            get
            {
                return m_Modules;
            }
        }

        /// <summary>
        /// The index goes straight to the list indexer, so a value outside 0..Count-1 throws.
        /// </summary>
        public void SetModule(int moduleIndex, Camera camera)
        {
            SetModule(m_Modules[moduleIndex], camera);
        }

        /// <summary>
        /// Passing null deactivates the current module and leaves none active. The old module is
        /// deactivated on the same camera before the new one is activated, so two modules are never
        /// active at once. Selecting the already active module deactivates it and activates it
        /// again.
        /// </summary>
        public void SetModule(AbstractDebugViewModeModule module, Camera camera)
        {
            if (m_ActiveModule != null)
            {
                m_ActiveModule.Deactivate(camera);
            }

            m_ActiveModule = module;

            if (m_ActiveModule != null)
            {
                m_ActiveModule.Activate(camera);
            }
        }

        public void Verify(VerifyArgs args)
        {
           
        }
    }
}
