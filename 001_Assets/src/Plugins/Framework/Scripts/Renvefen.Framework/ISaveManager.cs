namespace Renvefen.Framework
{
    /// <summary>
    /// Platform specific save/load implementation, used by SaveManager.
    /// </summary>
    public interface ISaveManager
    {
        void Initialize();
        /// <summary>
        /// fileName names the slot that Load later reads with the same name.
        /// </summary>
        void Save(string fileName, byte[] bytes);
        byte[] Load(string fileName);
    }
}
