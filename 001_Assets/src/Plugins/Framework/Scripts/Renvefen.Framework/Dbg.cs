namespace Renvefen.Framework
{
    using UnityEngine;

    /// <summary>
    /// Framework logging: errors go to the log and never throw, the caller goes on.
    /// </summary>
    public static class Dbg
    {
        public static void Error(object context, string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }

        public static void AssertError(object context, bool condition, string format, params object[] args)
        {
            if (condition == false)
            {
                Error(context, format, args);
            }
        }
    }
}
