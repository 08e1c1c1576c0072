/*
 * Reads and writes four named volume parameters on every loaded AudioMixer, mapping linear 0..1
 * volumes to decibels and back.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Renvefen.Framework
{
    public static class SoundMixer
    {
        public static float masterVolume
        {
            get { return GetVolumeAll(k_MasterVolume); }
            set { SetVolumeAll(k_MasterVolume, value); }
        }

        public static float musicVolume
        {
            get { return GetVolumeAll(k_MusicVolume); }
            set { SetVolumeAll(k_MusicVolume, value); }
        }

        public static float soundVolume
        {
            get { return GetVolumeAll(k_SoundVolume); }
            set { SetVolumeAll(k_SoundVolume, value); }
        }

        public static float loadingVolume
        {
            get { return GetVolumeAll(k_LoadingVolume); }
            set { SetVolumeAll(k_LoadingVolume, value); }
        }


        //  PRIVATE
        //
        private const string k_MasterVolume = "Master Volume";
        private const string k_MusicVolume = "Music Volume";
        private const string k_SoundVolume = "Sound Volume";
        private const string k_LoadingVolume = "Loading Volume";


        //  PRIVATE
        //
        private static void SetVolumeAll(string paramName, float value)
        {
            // Sets the value on each mixer found, including mixer assets that are loaded but not
            // in a scene; a mixer lacking the parameter logs an error.
            foreach (var mixer in Resources.FindObjectsOfTypeAll<AudioMixer>())
            {
                SetVolume(mixer, paramName, value);
            }
        }

        private static void SetVolume(AudioMixer mixer, string paramName, float value)
        {
            // The lower clamp keeps Log10 finite: 0 becomes 0.0001, which is -80 dB, and 0.5
            // becomes about -6.02 dB. Values above 1 are capped at 0 dB.
            value = UnityEngine.Mathf.Clamp(value, 0.0001f, 1);
            var dBValue = 20 * UnityEngine.Mathf.Log10(value);
            var success = mixer.SetFloat(paramName, dBValue);
            if (success == false)
            {
                Dbg.Error(null, "AudioMixer: 'm_AudioMixer.SetFloat({0}, {1})' failed", paramName, dBValue);
            }
        }

        private static float GetVolumeAll(string paramName)
        {
            // The loudest mixer wins, and with no mixers loaded the result is 0.
            var value = 0.0f;

            foreach (var mixer in Resources.FindObjectsOfTypeAll<AudioMixer>())
            {
                value = UnityEngine.Mathf.Max(value, GetVolume(mixer, paramName));
            }

            return value;
        }

        private static float GetVolume(AudioMixer mixer, string paramName)
        {
            if (mixer == null)
            {
                // A null mixer or a missing parameter reads as full volume 1, so a single mixer
                // without the parameter makes the getter return 1.
                return 1;
            }

            var dBValue = 0.0f;
            if (mixer.GetFloat(paramName, out dBValue) == false)
            {
                return 1;
            }

            // Inverse of SetVolume: -6.02 dB gives about 0.5, and -80 dB gives 0.0001.
            var value = UnityEngine.Mathf.Clamp01(UnityEngine.Mathf.Pow(10f, dBValue / 20));
            return UnityEngine.Mathf.Clamp01(value);
        }
    }
}
