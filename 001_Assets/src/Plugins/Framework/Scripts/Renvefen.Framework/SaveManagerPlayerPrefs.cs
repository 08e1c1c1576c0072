/*
 * Stores save data in PlayerPrefs, keyed by the file name, as an uppercase hex string with two
 * characters per byte, and parses it back on load.
 */
namespace Renvefen.Framework
{
    using System;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// Mid-layer between game scripts and platform specific save/load implementation.
    /// </summary>
    public sealed class SaveManagerPlayerPrefs : ISaveManager
    {
        public SaveManagerPlayerPrefs()
        {
        }

        public void Initialize()
        {
            // Nothing to do here;
        }

        public void Save(string fileName, byte[] bytes)
        {
            // The capacity is two characters per byte; for example, the bytes {0x0A, 0xFF} become
            // "0AFF".
            StringBuilder s = new StringBuilder(bytes.Length * 2);
            for(int i = 0; i < bytes.Length; ++i)
            {
                s.AppendFormat("{0:X2}", bytes[i]);
            }

            PlayerPrefs.SetString(fileName, s.ToString());
        }

        public byte[] Load(string fileName)
        {
            byte[] bytes = null;
            try
            {
                string sBytes = PlayerPrefs.GetString(fileName);
                // A key that was never saved yields an empty string, which leaves bytes null, so
                // SaveManager.Load reports no data.
                if(!string.IsNullOrEmpty(sBytes))
                {
                    // The length is halved by integer division; a non-hex pair makes byte.Parse
                    // throw, and the catch rethrows it to the caller.
                    bytes = new byte[sBytes.Length / 2];
                    int index = 0;
                    for(int i = 0; i < sBytes.Length; i += 2)
                    {
                        var s = sBytes.Substring(i, 2);
                        bytes[index++] = byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }
            catch(Exception e)
            {
                bytes = null;
                throw e;
            }

            return bytes;
        }
    }
}
