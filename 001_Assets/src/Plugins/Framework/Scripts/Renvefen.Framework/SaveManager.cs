namespace Renvefen.Framework
{
    using UnityEngine;

    /// <summary>
    /// Mid-layer between game scripts and platform specific save/load implementation.
    /// </summary>
    public sealed class SaveManager : MonoBehaviour
    {
        static ISaveManager s_Instance;

        /// <summary>
        /// Selects one ISaveManager for the whole process. Save and Load use the static field and
        /// need this Awake to have run first.
        /// </summary>
        void Awake()
        {
            //
            // Evaluate if the save manager should be initialized at all.
            // 
            if(!Commandline.GetBool("-SaveManagerEnabled", true))
            {
                // When -SaveManagerEnabled is false, saves are ignored and every load reports
                // nothing found.
                s_Instance = new SaveManagerNull();
            }
            else
            {
                switch (PlatformUtility.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.LinuxPlayer: s_Instance = new SaveManagerStandalone(); break;
                    case RuntimePlatform.Android:
                    case RuntimePlatform.IPhonePlayer: s_Instance = new SaveManagerPlayerPrefs(); break;
                    case RuntimePlatform.Switch: s_Instance = new SaveManagerNintendoSwitch(); break;
                }
            }

            // In all cases where we were _unable_ to select a manager,
            // we will get rid of handling this from the calling functions,
            // and instead expect this class to do that work, so that
            // the rest of the application can retain the current workflow.
            //
            // Our fallback is the Dummy manager, which should _never_ actually
            // end up being called.
            if(s_Instance == null)
            {
                Dbg.Error(this, "SaveManager not implemented for platform '{0}', creating dummy one.", PlatformUtility.platform);
                s_Instance = new SaveManagerNull();
            }

            // Kept across scene loads so the selected manager stays with a live component.
            DontDestroyOnLoad(gameObject);
            s_Instance.Initialize();
        }

        /// <summary>
        /// Perform the platform specific save.
        /// </summary>
        public static void Save(string fileName, byte[] bytes)
        {
            // s_Instance is null until a SaveManager has awoken, so calling earlier throws
            // NullReferenceException.
            s_Instance.Save(fileName, bytes);
        }

        public static bool Load(string fileName, out byte[] data)
        {
            // A null from the platform manager means nothing could be loaded, and the method then
            // returns false.
            data = s_Instance.Load(fileName);
            return data != null;
        }
    }
}
