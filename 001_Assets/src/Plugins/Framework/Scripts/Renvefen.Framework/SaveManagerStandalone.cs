namespace Renvefen.Framework
{
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Mid-layer between game scripts and platform specific save/load implementation.
    /// </summary>
    public sealed class SaveManagerStandalone : ISaveManager
    {
        /// <summary>
        /// Every save file is padded to exactly this size.
        /// </summary>
        const int k_SaveDataSize = 65536; // 1024 * 64 = 64KB,
        const uint k_SaveDataMagic = 0xdeadbeef; // Verify that the save file corresponds to the desired data structure.
        const uint k_SaveDataVersion = 1;

        public SaveManagerStandalone()
        {
        }

        public void Initialize()
        {
            // Nothing to do here, right now.
        }

        /// <summary>
        /// Perform the platform specific save.
        /// </summary>
        public void Save(string fileName, byte[] bytes)
        {
            Dbg.AssertError(this, bytes.Length < k_SaveDataSize, "'bytes' buffer size too large, can't save.");

            byte[] bytesToSave;
            using(MemoryStream stream = new MemoryStream(k_SaveDataSize))
            {
                using(BinaryWriter writer = new BinaryWriter(stream))
                {
                    // Layout is uint magic, uint version, int payload length, the payload, then
                    // zero padding. BinaryWriter writes little-endian. For example, 100 payload
                    // bytes give 12 header bytes, the payload, then 65424 zero bytes.
                    writer.Write(k_SaveDataMagic);
                    writer.Write(k_SaveDataVersion);
                    writer.Write(bytes.Length);  // Write the amount of data 
                    writer.Write(bytes); // Write the actual data
                    while(writer.BaseStream.Length < k_SaveDataSize)
                    {
                        writer.Write((byte)0);
                    }

                    // MemoryStream.ToArray still returns the contents after Close.
                    stream.Close();
                    bytesToSave = stream.ToArray();
                    Dbg.AssertError(this, bytesToSave.Length == k_SaveDataSize, "Savegame size and buffer size does not match.");
                }
            }

            string filePath = GetFilePath(fileName);
            File.WriteAllBytes(filePath, bytesToSave);
        }

        /// <summary>
        /// Perform the platform specific load.
        /// </summary>
        public byte[] Load(string fileName)
        {
            string filePath = GetFilePath(fileName);
            // A missing file loads as null, not as an error.
            if(!File.Exists(filePath))
            {
                return null;
            }

            var bytes = File.ReadAllBytes(filePath);
            using(MemoryStream stream = new MemoryStream(bytes))
            {
                using(BinaryReader reader = new BinaryReader(stream))
                {
                    // A file shorter than 4 bytes makes ReadUInt32 throw EndOfStreamException.
                    uint header = reader.ReadUInt32();
                    if(header != k_SaveDataMagic)
                    {
                        // Invalid file header
                        return null;
                    }

                    // Files with a version below k_SaveDataVersion load as null. The zero padding
                    // after the payload is never read.
                    uint version = reader.ReadUInt32();
                    if(version >= k_SaveDataVersion)
                    {
                        int savedDataSize = reader.ReadInt32();
                        // ReadBytes returns fewer bytes if the file ends before the stored length.
                        return reader.ReadBytes(savedDataSize);
                    }
                }
            }

            // Can't load savegame data.
            return null;
        }

        /// <summary>
        /// One file per name under persistentDataPath. For example, "slot1" maps to
        /// "&lt;persistentDataPath&gt;/slot1.save".
        /// </summary>
        string GetFilePath(string fileName)
        {
            return string.Format("{0}/{1}.save", Application.persistentDataPath, fileName);
        }
    }
}
