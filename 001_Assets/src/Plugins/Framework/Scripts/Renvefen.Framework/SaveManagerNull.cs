/*
 * A save backend that does nothing: Initialize and Save are empty, and Load returns null, which
 * SaveManager.Load reports as no data.
 */
namespace Renvefen.Framework
{
    sealed class SaveManagerNull : ISaveManager
    {
        public SaveManagerNull()
        {
        }

        public void Initialize()
        {
        }

        public void Save(string fileName, byte[] bytes)
        {
        }

        public byte[] Load(string fileName)
        {
            return null;
        }
    }
}
