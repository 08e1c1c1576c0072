/*
 * Caches the runtime platform and turns it into lowercase strings for single platforms and for
 * platform groups. The platform setter can replace the value read from Application.platform, and
 * it broadcasts a PlatformChangedMessage with the old and new values only when the value actually
 * changes. The strings come from GetPlatformString, which throws for platforms it does not list,
 * and GetPlatformGroupString, which folds all desktop platforms into one group.
 */
using System;
using UnityEngine;

namespace Renvefen.Framework
{
    public static class PlatformUtility
    {
        /// <summary>
        /// Stored as int so that -1 can mean "not read yet"; the getter then fills it from
        /// GetPlatform.
        /// </summary>
        private static int s_CachedPlatform = -1;

        public static RuntimePlatform platform
        {
            get
            {
                if (s_CachedPlatform == -1)
                {
                    s_CachedPlatform = (int)GetPlatform();
                }

                return (RuntimePlatform)s_CachedPlatform;
            }
            set
            {
                if (s_CachedPlatform == (int)value)
                {
                    return;
                }

                // previous reads the platform getter before the cache is overwritten below, so it
                // holds the old value, and it triggers the lazy read if the platform had not been
                // read yet.
                var msg = new PlatformChangedMessage()
                {
                    previous = platform,
                    platform = value
                };
                
                s_CachedPlatform = (int)value;
                
                // Sent after the cache update, so receivers that read platform get the new value.
                Message.Send(msg);
            }
        }

        public static string platformString
        {
            get
            {
                return GetPlatformString(platform);
            }
        }
        
        public static string platformGroupString
        {
            get
            {
                return GetPlatformGroupString(platform);
            }
        }

        /// <summary>
        /// Editor and player variants share one string, for example WindowsEditor and WindowsPlayer
        /// both give "windows".
        /// </summary>
        public static string GetPlatformString(RuntimePlatform value)
        {
            switch(value)
            {
                case RuntimePlatform.Switch:
                    return "switch";
                case RuntimePlatform.XboxOne:
                    return "xboxone";
                case RuntimePlatform.PS4:
                    return "ps4";
                case RuntimePlatform.Android:
                    return "android";
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                case RuntimePlatform.tvOS:
                    return "tvos";
                case RuntimePlatform.WebGLPlayer:
                    return "webgl";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                    return "windows";
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    return "osx";
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.LinuxPlayer:
                    return "linux";
                default:
                    // Any other platform throws here, and so do platformString and
                    // platformGroupString whenever the current platform is not listed.
                    throw new NotImplementedException(String.Format("Code for platform '{0}' is not implemented yet.", value));
            }
        }
        
        public static string GetPlatformGroupString(RuntimePlatform value)
        {
            switch(value)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.LinuxPlayer:
                    // Desktop platforms share "desktop"; all others reuse the per-platform string,
                    // so an unlisted platform still throws through GetPlatformString.
                    return "desktop";
                default:
                    return GetPlatformString(value);
            }
        }
        
        /// <summary>
        /// Reverses GetPlatformString but always picks the player variant: "windows" gives
        /// WindowsPlayer, so WindowsEditor does not round-trip. "desktop" and any unknown string
        /// give defaultValue.
        /// </summary>
        private static RuntimePlatform StringToPlatform(string value, RuntimePlatform defaultValue)
        {
            switch (value)
            {
                case "switch": return RuntimePlatform.Switch;
                case "xboxone": return RuntimePlatform.XboxOne;
                case "ps4": return RuntimePlatform.PS4;
                case "android": return RuntimePlatform.Android;
                case "ios": return RuntimePlatform.IPhonePlayer;
                case "tvos": return RuntimePlatform.tvOS;
                case "webgl": return RuntimePlatform.WebGLPlayer;
                case "windows": return RuntimePlatform.WindowsPlayer;
                case "osx": return RuntimePlatform.OSXPlayer;
                case "linux": return RuntimePlatform.LinuxPlayer;
            }
            
            return defaultValue;
        }

        /// <summary>
        /// Called by the platform getter only while the cache still holds -1.
        /// </summary>
        private static RuntimePlatform GetPlatform()
        {
            // Default result
            return Application.platform;
        }
    }
}
