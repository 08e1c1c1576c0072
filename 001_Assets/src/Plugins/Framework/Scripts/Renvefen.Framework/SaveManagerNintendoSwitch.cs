namespace Renvefen.Framework
{
    using UnityEngine;

    /// <summary>
    /// Mid-layer between game scripts and platform specific save/load implementation.
    /// </summary>
    public sealed class SaveManagerNintendoSwitch : ISaveManager
    {
        /// <summary>
        /// Payloads must be strictly smaller than this.
        /// </summary>
        public const int k_SaveDataSize = 65536; // 1024 * 64 = 64KB,
        const uint k_SaveDataVersion = 1;

        const string k_MountName = "MySave"; // Mount point, which will be added to the top of the file path...
        const uint k_SaveDataMagic = 0xdeadbeef; // Verify that the save file corresponds to the desired data structure.

        public SaveManagerNintendoSwitch()
        {
        }

        public void Initialize()
        {
        }

        public void Save(string fileName, byte[] bytes)
        {
            // Exactly 65536 bytes already fails this assert.
            Dbg.AssertError(this, bytes.Length < k_SaveDataSize, "'bytes' buffer size too large, can't save.");
        }

        public byte[] Load(string fileName)
        {
            return null;
        }

        string GetFilePath(string fileName)
        {
            // Produces paths such as "MySave:/save.dat".
            return string.Format("{0}:/{1}", k_MountName, fileName);
        }
    }
}
